/*
 * Lets tests read, write and call fields, properties and methods of any access level, by name,
 * through reflection.
 */
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Reaches the forms' private members as the program's own code does.
static class Priv
{
    public static object Get(object o, string name)
    {
        var t = o.GetType();
        var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        // Falls back to a property of that name when no field matches; if neither exists, the
        // property lookup gives null and GetValue throws.
        return f != null ? f.GetValue(o) : t.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    public static T Get<T>(object o, string name) => (T)Get(o, name);

    public static void Set(object o, string name, object value) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

    public static object Call(object o, string name, params object[] args) =>
        o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
}
