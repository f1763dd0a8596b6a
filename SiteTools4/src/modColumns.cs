using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace SiteTools4
{
    public static class modColumns
    {
        public class clsPref
        {
            public modSiteTools.eSpecies SpeciesMode = modSiteTools.eSpecies.Normal;
            public modSiteTools.clsOption AgeType = modSiteTools.cAge[0];
            public modSiteTools.clsOption Rgn = modSiteTools.cRgn[0];
            public modSiteTools.clsOption Loc = modSiteTools.cLoc[0];
            public bool SiteIndexUseGI = true;
            public bool SurrogatesShareGI = false;
            // -1 takes the species' planting default.
            public double SeedlingAge = -1;
            public double SeedlingHeight = -1;
            public modSINDEX.eEstimate SiteIndexEstMeth = modSINDEX.eEstimate.Iterate;
            public bool bOverrideY2BH = false;
            public string sFormatHeight = "0.00";
            public string sFormatAge = "0.0";
            public string sFormatSite = "0.00";

            /// <summary>
            /// Reads key=value lines, one a field. An option is given by its number in its list
            /// (cAge, cRgn, cLoc), an enum by name.
            /// </summary>
            public void ReadIni(string fileName)
            {
                if (!File.Exists(fileName))
                {
                    return;
                }
                foreach (string line in File.ReadAllLines(fileName))
                {
                    int eq = line.IndexOf('=');
                    FieldInfo field = eq > 0 ? typeof(clsPref).GetField(line.Substring(0, eq).Trim()) : null;
                    if (field == null)
                    {
                        continue;
                    }
                    string value = line.Substring(eq + 1).Trim();
                    if (field.FieldType == typeof(modSiteTools.clsOption))
                    {
                        modSiteTools.clsOption[] list = field.Name == "AgeType" ? modSiteTools.cAge : field.Name == "Rgn" ? modSiteTools.cRgn : modSiteTools.cLoc;
                        field.SetValue(this, list[int.Parse(value)]);
                    }
                    else if (field.FieldType.IsEnum)
                    {
                        field.SetValue(this, Enum.Parse(field.FieldType, value, true));
                    }
                    else
                    {
                        field.SetValue(this, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        public class clsBatchFile
        {
            public string Name;
            // The header's field names, and each row's values as read.
            public string[] Fields;
            public string[][] Rows;
            // True when the results hold only the first rows.
            public bool OutputPartial;
            public modSiteTools.clsInteractiveResults Results;
        }

        public class clsBatch
        {
            public int curFileID = -1;
            public clsBatchFile[] cFiles = new clsBatchFile[0];
        }

        public class clsProject
        {
            public int tmpNumChanges;
        }

        public static modSiteTools.clsInteractiveResults cInteractive = new modSiteTools.clsInteractiveResults();
        public static clsPref cPref = new clsPref();
        public static clsBatch cBatch = new clsBatch();
        public static clsProject cProject = new clsProject();
    }
}
