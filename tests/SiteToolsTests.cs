/*
 * Tests the frmSiteTools calculators by driving its private controls. Each test shows a form, sets
 * calculator, species and inputs through Calc, and runs the timer's tick handler. It then reads
 * the output text boxes and the rows of modReport.repRows. Expected values are recomputed with the
 * modSINDEX functions, so the tests check that the form passes the right curve index, age type,
 * estimate method and years to breast height. The preferences in modColumns.cPref and the species
 * tables in modSINDEXspecies are static and shared across tests. Lookup entries that a test
 * replaces are put back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SiteTools4;
using Xunit;
using AgeType = SiteTools4.modSINDEX.eAgeType;

public class SiteToolsTests
{
    /// <summary>
    /// Pref is the shared static preference object, so a value set here stays set for any later
    /// test in the same process.
    /// </summary>
    static modColumns.clsPref Pref => modColumns.cPref;

    // The form as the program starts it, shown so that Visible holds as on screen.
    static frmSiteTools NewForm()
    {
        var frm = new frmSiteTools();
        frm.Show();
        return frm;
    }

    // Chooses a calculator, species and inputs, then runs the refresh the timer runs.
    static void Calc(frmSiteTools frm, int method, string var2, string var1 = "", int species = 0)
    {
        Priv.Get<ComboBox>(frm, "cmbMethod").SelectedIndex = method;
        Priv.Get<ComboBox>(frm, "cmbAllSpecies").SelectedIndex = species;
        Priv.Get<TextBox>(frm, "txtVar2").Text = var2;
        Priv.Get<TextBox>(frm, "txtVar1").Text = var1;
        Priv.Call(frm, "timRefresh_Tick", null, EventArgs.Empty);
    }

    /// <summary>
    /// Out reads txtOut1, txtOut2 and so on by number, as shown text.
    /// </summary>
    static string Out(frmSiteTools frm, int n) => Priv.Get<TextBox>(frm, "txtOut" + n).Text;

    // The value beside a label in the report shown.
    static string Report(string label) => modReport.repRows.FirstOrDefault(r => r.Text[0] == label)?.Text[1];

    [Fact]
    public void StartFillsCalculatorsSpeciesAxesAndPreferences()
    {
        using (var frm = NewForm())
        {
            // The six entries are calculator indices 0 to 5, the values Calc passes as method.
            Assert.Equal(6, Priv.Get<ComboBox>(frm, "cmbMethod").Items.Count);
            Assert.Equal(modSINDEXspecies.cAllSpecies.Length, Priv.Get<ComboBox>(frm, "cmbAllSpecies").Items.Count);
            var lstAge = Priv.Get<CheckedListBox>(frm, "lstAge");
            Assert.Equal(modColumns.cInteractive.cRange[1].items.Length, lstAge.Items.Count);
            // The checked items of range 1 are exactly its Values, so the counts match.
            Assert.Equal(modColumns.cInteractive.cRange[1].Values.Length, lstAge.CheckedItems.Count);
            // Advanced mode: the curve lists follow the site species chosen.
            var cmbSpecies = Priv.Get<ComboBox>(frm, "cmbSpecies");
            cmbSpecies.SelectedIndex = 1;
            Assert.Equal("Pl stand-in", Priv.Get<ComboBox>(frm, "cmbCurve").Text);
            Assert.Equal(new[] { "(none)", "Pl GI stand-in" }, Priv.Get<ComboBox>(frm, "cmbCurveGI").Items.Cast<object>().Select(o => o.ToString()));
        }
        // ReadIni turns AgeType=1 and Loc=1 into the shared entries cAge[1] and cLoc[1], which is
        // why Assert.Same is used. It parses the other keys into an enum, a double, a bool and a
        // format string.
        string ini = Path.GetTempFileName();
        File.WriteAllLines(ini, new[] { "AgeType=1", "Loc=1", "SpeciesMode=Advanced", "SeedlingAge=2.5", "bOverrideY2BH=True", "sFormatSite=0.0" });
        Pref.ReadIni(ini);
        Assert.Same(modSiteTools.cAge[1], Pref.AgeType);
        Assert.Same(modSiteTools.cLoc[1], Pref.Loc);
        Assert.Equal(modSiteTools.eSpecies.Advanced, Pref.SpeciesMode);
        Assert.Equal(2.5, Pref.SeedlingAge);
        Assert.True(Pref.bOverrideY2BH);
        Assert.Equal("0.0", Pref.sFormatSite);
    }

    [Fact]
    public void SiteIndexFromAgeAndHeightShowsResultAndReport()
    {
        using (var frm = NewForm())
        {
            // With growth intercept off, the site index comes from species 0's curve with the
            // Iterate estimate. Height 25 at total age 60 gives si, and from si comes y2bh.
            Pref.SiteIndexUseGI = false;
            Calc(frm, 0, "60", "25");
            double si = modSINDEX.calcSite(0, 25, 60, AgeType.Total, modSINDEX.eEstimate.Iterate);
            double y2bh = modSINDEX.calcY2BH(0, si);
            Assert.Equal(si.ToString("0.00"), Out(frm, 1));
            Assert.Equal(y2bh.ToString("0.0"), Out(frm, 2));
            // Output 3 is the breast-height age, total age 60 minus y2bh.
            Assert.Equal((60 - y2bh).ToString("0.0"), Out(frm, 3));
            Assert.Equal("Douglas-fir", Report("Species:"));
            Assert.Equal("Fd stand-in (Iterate)", Report("SI Curve:"));
            Assert.Equal(si.ToString("0.00"), Report("Site Index (m)"));
            // With growth intercept off, no "GI Curve:" row is written, so Report returns null.
            Assert.Null(Report("GI Curve:"));
            Assert.NotNull(Priv.Get<PictureBox>(frm, "picReport").Image);
        }
    }

    [Fact]
    public void EachCalculatorAgreesWithTheOthers()
    {
        using (var frm = NewForm())
        {
            Pref.SiteIndexUseGI = false;
            // Height 25 at age 60 gives a height from calculator 1. Calculators 2 and 3 must show
            // the same height for the same pair, with calculator 2 taking the pair in swapped
            // boxes. Calculator 0 must then recover site 25 from that height, and calculator 4
            // must recover age 60.
            Calc(frm, 1, "60", "25");
            string height = Out(frm, 1);
            Calc(frm, 2, "25", "60");
            Assert.Equal(height, Out(frm, 1));
            Calc(frm, 3, "60", "25");
            Assert.Equal(height, Out(frm, 1));
            Calc(frm, 0, "60", height);
            Assert.Equal("25.0", double.Parse(Out(frm, 1)).ToString("0.0"));
            Calc(frm, 4, height, "25");
            Assert.Equal("60", double.Parse(Out(frm, 1)).ToString("0"));
            // Calculator 5 takes only a site index and shows its years to breast height. Its
            // second input box and second output box are hidden.
            Calc(frm, 5, "25");
            Assert.Equal(modSINDEX.calcY2BH(0, 25).ToString("0.0"), Out(frm, 1));
            Assert.False(Priv.Get<TextBox>(frm, "txtVar1").Visible);
            Assert.False(Priv.Get<TextBox>(frm, "txtOut2").Visible);
        }
    }

    [Fact]
    public void GrowthInterceptOnlyForBreastHeightAgesOneToFifty()
    {
        using (var frm = NewForm())
        {
            // At total age 30, minus y2bh, the breast-height age falls within 1 to 50. The
            // growth-intercept curve 1 is then used with the Direct estimate on the breast-height
            // age.
            Calc(frm, 0, "30", "12");
            double y2bh = modSINDEX.calcY2BH(0, modSINDEX.calcSite(0, 12, 30, AgeType.Total, modSINDEX.eEstimate.Iterate));
            Assert.Equal(modSINDEX.calcSite(1, 12, 30 - y2bh, AgeType.Breast, modSINDEX.eEstimate.Direct).ToString("0.00"), Out(frm, 1));
            Assert.StartsWith("Fd GI stand-in", Report("GI Curve:"));
            // At age 150 the breast-height age is past 50, so the ordinary curve with Iterate
            // gives the result.
            Calc(frm, 0, "150", "35");
            Assert.Equal(modSINDEX.calcSite(0, 35, 150, AgeType.Total, modSINDEX.eEstimate.Iterate).ToString("0.00"), Out(frm, 1));
            // A surrogate species shares its site species' growth intercept only when allowed.
            Calc(frm, 0, "30", "12", 5);
            Assert.Null(Report("GI Curve:"));
            // Once SurrogatesShareGI is on, species 5 gets its site species' growth-intercept
            // curve.
            Pref.SurrogatesShareGI = true;
            Calc(frm, 0, "30", "12", 5);
            Assert.StartsWith("Pl GI stand-in", Report("GI Curve:"));
        }
    }

    [Fact]
    public void ConversionsListConvertedSiteIndex()
    {
        using (var frm = NewForm())
        {
            // With conversion on, species 0's site species is scanned and converts only to species
            // index 3. The list shows one item: the species name and the converted site index to
            // two decimals.
            Priv.Get<CheckBox>(frm, "chkConvert").Checked = true;
            Calc(frm, 1, "60", "25");
            var fd = modSINDEXspecies.cSiteSpecies[0];
            Assert.True(fd.Scanned);
            Assert.Equal(new[] { 3 }, fd.ConvertToSpeciesIdx);
            string item = "Western hemlock " + modSINDEX.calcConvertSite(0, 25, 3).ToString("0.00");
            Assert.Equal(new object[] { item }, Priv.Get<ListBox>(frm, "lstConversions").Items.Cast<object>());
            Assert.Equal("Converted Site Index", Report("Convert to Species"));
        }
    }

    [Fact]
    public void TableHasRowPerXColumnPerYAndYearsToBreastHeight()
    {
        using (var frm = NewForm())
        {
            // On the table tab with an empty input, calculator 1 builds a grid. The first
            // dimension holds one column per ranges[2] value plus one. The second holds one row
            // per ranges[1] value plus a trailing Y2BH row.
            Priv.Get<TabControl>(frm, "tabsMain").SelectedIndex = 1;
            var ranges = modColumns.cInteractive.cRange;
            Calc(frm, 1, "");
            var data = modColumns.cInteractive.Data;
            Assert.Equal(1 + ranges[2].Values.Length, data.GetLength(0));
            Assert.Equal(ranges[1].Values.Length + 1, data.GetLength(1));
            // data[1, 0] is the height for the first site value at the first age.
            Assert.Equal(modSINDEX.calcHeight(0, ranges[2].Values[0], ranges[1].Values[0], modSINDEX.calcY2BH(0, ranges[2].Values[0]), AgeType.Total), data[1, 0]);
            Assert.Equal("Y2BH", modReport.repRows.Last().Text[0]);
            // In the Y2BH report row, Text[2] belongs to the second site value, because Text[0] is
            // the label.
            Assert.Equal(modSINDEX.calcY2BH(0, ranges[2].Values[1]).ToString("0.00"), modReport.repRows.Last().Text[2]);
            // Calculator 2 puts Y2BH in the last column, and its data has one row per ranges[2]
            // value. Calculator 5 gives a two-column table.
            Calc(frm, 2, "");
            Assert.Equal("Y2BH", modColumns.cInteractive.Cols.Last().Name);
            Assert.Equal(ranges[2].Values.Length, modColumns.cInteractive.Data.GetLength(1));
            Calc(frm, 5, "");
            Assert.Equal(2, modColumns.cInteractive.Cols.Length);
            // A lookup that yields no curve still builds the table, with no values.
            var lookups = modSINDEXspecies.cAllSpecies[0].cSpecCurve;
            var lookup = lookups[0, 0];
            // This lookup keeps its site species but has no curve. The finally block restores the
            // shared table even if Calc throws.
            lookups[0, 0] = new modSINDEXspecies.clsSpecCurve { cSpec = lookup.cSpec };
            try
            {
                Calc(frm, 1, "");
            }
            finally
            {
                lookups[0, 0] = lookup;
            }
            Assert.Equal("n/a", Report("SI Curve:"));
        }
    }

    [Fact]
    public void AxisClickTogglesValueAndOtherChecksAreRefused()
    {
        using (var frm = NewForm())
        {
            // Item 0 starts unchecked, and checking it in code is refused. A left click inside its
            // rectangle, 2 pixels below its top, toggles it and adds 5.0 as the first range value.
            var lstAge = Priv.Get<CheckedListBox>(frm, "lstAge");
            var range = modColumns.cInteractive.cRange[1];
            Assert.False(lstAge.GetItemChecked(0));
            lstAge.SetItemChecked(0, true);
            Assert.False(lstAge.GetItemChecked(0));
            var click = new MouseEventArgs(MouseButtons.Left, 1, 5, lstAge.GetItemRectangle(0).Top + 2, 0);
            Priv.Call(frm, "lstAxis_MouseClick", lstAge, click);
            Assert.True(lstAge.GetItemChecked(0));
            Assert.Equal(5.0, range.Values[0]);
            Priv.Get<TabControl>(frm, "tabsMain").SelectedIndex = 1;
            Calc(frm, 1, "");
            // The new value adds a row to the table. The second click unchecks the item again.
            Assert.Equal(range.Values.Length + 1, modColumns.cInteractive.Data.GetLength(1));
            Priv.Call(frm, "lstAxis_MouseClick", lstAge, click);
            Assert.False(range.items[0].@checked);
        }
    }

    [Fact]
    public void PlantedRegenerationTakesSeedlingValues()
    {
        using (var frm = NewForm())
        {
            // Planted regeneration with default seedling values expects a seedling age of 2 and a
            // height of 0.3 for species 0. Setting the preferences to 1 and 0.1 makes those values
            // the ones used.
            Pref.Rgn = modSiteTools.cRgn[1];
            double y2bh = modSINDEX.calcY2BH(0, 25);
            Calc(frm, 3, "4", "25");
            Assert.Equal(modSINDEX.calcHeightSmooth(0, 25, 4, y2bh, AgeType.Total, 2, 0.3).ToString("0.00"), Out(frm, 1));
            Pref.SeedlingAge = 1;
            Pref.SeedlingHeight = 0.1;
            Calc(frm, 3, "4", "25");
            Assert.Equal(modSINDEX.calcHeightSmooth(0, 25, 4, y2bh, AgeType.Total, 1, 0.1).ToString("0.00"), Out(frm, 1));
            // Whitebark pine has no seedling values: its site species' are taken.
            Pref.SeedlingAge = -1;
            Pref.SeedlingHeight = -1;
            Calc(frm, 3, "4", "25", 5);
            Assert.Equal(modSINDEX.calcHeightSmooth(2, 25, 4, modSINDEX.calcY2BH(2, 25), AgeType.Total, 1, 0.15).ToString("0.00"), Out(frm, 1));
            Assert.Equal("Planted", Report("Regeneration:"));
        }
    }

    [Fact]
    public void LocationModeEstimateOverrideAndFormatsReachTheirBranches()
    {
        using (var frm = NewForm())
        {
            // For species 6, the default location gives curves developed for Western hemlock, and
            // location 1, Interior, gives White spruce.
            Calc(frm, 1, "60", "25", 6);
            Assert.Equal("Western hemlock", Report("Curves Developed For:"));
            Pref.Loc = modSiteTools.cLoc[1];
            Calc(frm, 1, "60", "25", 6);
            Assert.Equal("White spruce", Report("Curves Developed For:"));
            Assert.Equal("Interior", Report("Location:"));
            // A lookup with a curve but no site species, converting as well.
            var lookups = modSINDEXspecies.cAllSpecies[6].cSpecCurve;
            var lookup = lookups[0, 1];
            // This lookup has a curve but no site species. The report then says "not specified",
            // and the height comes from that lookup's curve index.
            lookups[0, 1] = new modSINDEXspecies.clsSpecCurve { cCurv = lookup.cCurv };
            Priv.Get<CheckBox>(frm, "chkConvert").Checked = true;
            try
            {
                Calc(frm, 1, "60", "25", 6);
            }
            finally
            {
                lookups[0, 1] = lookup;
            }
            Assert.Equal("not specified", Report("Curves Developed For:"));
            Assert.Equal(modSINDEX.calcHeight(lookup.cCurv.cidx, 25, 60, modSINDEX.calcY2BH(lookup.cCurv.cidx, 25), AgeType.Total).ToString("0.00"), Out(frm, 1));

            // Breast-height age, the Direct estimate and a one-decimal format must all show in the
            // site index output and the curve label.
            Pref.AgeType = modSiteTools.cAge[1];
            Pref.SiteIndexEstMeth = modSINDEX.eEstimate.Direct;
            Pref.SiteIndexUseGI = false;
            Pref.sFormatSite = "0.0";
            Calc(frm, 0, "40", "20");
            Assert.Equal(modSINDEX.calcSite(0, 20, 40, AgeType.Breast, modSINDEX.eEstimate.Direct).ToString("0.0"), Out(frm, 1));
            Assert.Equal("Fd stand-in (Direct)", Report("SI Curve:"));

            // With the override on, txtY2BH is shown, and its value 7 replaces the computed years
            // to breast height in both output 2 and the height.
            Pref.bOverrideY2BH = true;
            Priv.Get<TextBox>(frm, "txtY2BH").Text = "7";
            Calc(frm, 1, "40", "25");
            Assert.True(Priv.Get<TextBox>(frm, "txtY2BH").Visible);
            Assert.Equal("7.0", Out(frm, 2));
            Assert.Equal(modSINDEX.calcHeight(0, 25, 40, 7, AgeType.Breast).ToString("0.00"), Out(frm, 1));

            // In Advanced mode, cmbSpecies index 2 chooses the species directly, and no
            // "Location:" row is written.
            Pref.SpeciesMode = modSiteTools.eSpecies.Advanced;
            Priv.Get<ComboBox>(frm, "cmbSpecies").SelectedIndex = 2;
            Calc(frm, 1, "40", "25");
            Assert.Equal("White spruce", Report("Species:"));
            Assert.Null(Report("Location:"));
        }
    }

    [Fact]
    public void EmptyOrTextInputGivesNaN()
    {
        using (var frm = NewForm())
        {
            // Every calculator, 0 to 5, shows "NaN" when its first input is empty, and "abc" fills
            // the second input where one is used.
            for (int method = 0; method < 6; method++)
            {
                Calc(frm, method, "", "abc");
                Assert.Equal("NaN", Out(frm, 1));
            }
        }
    }
}
