/*
 * Drives a site index calculator form: input boxes and range lists feed the shared
 * modColumns.cInteractive results object, CalcCalcuTable fills its headers and either a single
 * answer or a table, and InteractiveToReport turns those results into report rows that ReportToPic
 * draws into picReport. Input changes go through RefreshReport, which restarts timRefresh so that
 * one tick runs UpdateCalcuTable and then ShowCalcuTable once the edits pause. Batch files are
 * read into modColumns.cBatch, and CalcBatch reruns the single-value calculator for each row,
 * reading its answer back from txtOut1, into a separate results object per file. The print,
 * clipboard and save handlers all work from the report rows and bitmap that these steps leave in
 * modReport.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace SiteTools4
{
    public partial class frmSiteTools : Form
    {
        /// <summary>
        /// Reads the chosen calculator, species and curves from the combo boxes and writes the
        /// report headers into cInteractive. In Simple view it then computes one answer into
        /// txtOut1 to txtOut3; in Table view it fills cInteractive.Cols and Data instead. The
        /// inputs must already be in cInteractive, so UpdateCalcuTable has to run first, and the
        /// table path also needs the sFormatInOut that UpdateCalcuTable builds.
        /// </summary>
        private void CalcCalcuTable()
        {
            // This local is an alias of the shared results object, so the modColumns.cInteractive
            // references further down point at the same object.
            modSiteTools.clsInteractiveResults cInteractive = modColumns.cInteractive;
            // Integer arithmetic inside this block throws OverflowException instead of wrapping.
            checked
            {
                // Emptying Header and Data first means the AddHeader calls below build the header
                // list afresh on every run.
                cInteractive.Header = new string[0, 0];
                cInteractive.Data = new double[0, 0];
                // The calculator's eICalc picks the formula, eInputX, eInputY and eInputZ pick the
                // input fields, and eOutput picks the result field.
                modSiteTools.clsCalc calc = (modSiteTools.clsCalc)this.cmbMethod.SelectedItem;
                modSINDEXspecies.clsAllSpecies allSpecies;
                modSINDEXspecies.clsSiteSpecies siteSpecies;
                modSINDEXspecies.clsCurve curve = null;
                // curveGI stays null unless a growth-intercept curve applies, and that null is
                // what turns the GI substitution off further down.
                modSINDEXspecies.clsCurve curveGI = null;
                modSINDEXspecies.clsSeedlings seedlings = null;
                modSINDEXspecies.clsSeedlings siteSeedlings = null;
                // Advanced mode takes species and curves straight from the combo boxes; otherwise
                // the all-species entry supplies them through cSpecCurve, indexed by the preferred
                // region and location.
                if (modColumns.cPref.SpeciesMode == modSiteTools.eSpecies.Advanced)
                {
                    allSpecies = null;
                    siteSpecies = (modSINDEXspecies.clsSiteSpecies)this.cmbSpecies.SelectedItem;
                    curve = (modSINDEXspecies.clsCurve)this.cmbCurve.SelectedItem;
                    // A growth-intercept curve is taken only for the site-from-age-and-height
                    // calculator and only with the SiteIndexUseGI preference on; & on two bools
                    // evaluates both sides but gives the same result as &&.
                    if (calc.eICalc == modSiteTools.eICalc.SiteAgeHeight & modColumns.cPref.SiteIndexUseGI)
                    {
                        curveGI = ((modSINDEXspecies.clsGICurve)this.cmbCurveGI.SelectedItem).cCurve;
                    }
                    seedlings = siteSpecies.cSeedling;
                }
                else
                {
                    allSpecies = (modSINDEXspecies.clsAllSpecies)this.cmbAllSpecies.SelectedItem;
                    siteSpecies = allSpecies.cSpecCurve[modColumns.cPref.Rgn.iValue, modColumns.cPref.Loc.iValue].cSpec;
                    curve = allSpecies.cSpecCurve[modColumns.cPref.Rgn.iValue, modColumns.cPref.Loc.iValue].cCurv;
                    // Besides the same two tests, a species marked isDifferent gets a GI curve
                    // only when the SurrogatesShareGI preference allows it.
                    if (calc.eICalc == modSiteTools.eICalc.SiteAgeHeight & modColumns.cPref.SiteIndexUseGI && (!allSpecies.isDifferent || modColumns.cPref.SurrogatesShareGI))
                    {
                        curveGI = allSpecies.cSpecCurve[modColumns.cPref.Rgn.iValue, modColumns.cPref.Loc.iValue].cGI;
                    }
                    // seedlings comes from the all-species entry and siteSeedlings from the
                    // species the curves belong to; the fallbacks below try them in that order.
                    seedlings = allSpecies.cSeedling;
                    // The lookup may have no site species, which the header reports as not specified.
                    siteSeedlings = siteSpecies?.cSeedling;
                }
                // Seedling age and height stay 0 unless the regeneration choice has iValue 1, and
                // they are passed only to calcHeightSmooth.
                double height = 0.0;
                double age = 0.0;
                if (modColumns.cPref.Rgn.iValue == 1)
                {
                    // A preference of -1 means use the species default: seedlings first, then
                    // siteSeedlings, else 0. Any other value is used as given.
                    if (modColumns.cPref.SeedlingAge == -1)
                    {
                        if (seedlings is object)
                        {
                            age = seedlings.age;
                        }
                        else if (siteSeedlings is object)
                        {
                            age = siteSeedlings.age;
                        }
                        else
                        {
                            age = 0.0;
                        }
                    }
                    else
                    {
                        age = modColumns.cPref.SeedlingAge;
                    }
                    // Height follows the same -1 rule as age but independently, so one can be
                    // preset while the other uses the species default.
                    if (modColumns.cPref.SeedlingHeight == -1)
                    {
                        if (seedlings is object)
                        {
                            height = seedlings.height;
                        }
                        else if (siteSeedlings is object)
                        {
                            height = siteSeedlings.height;
                        }
                        else
                        {
                            height = 0.0;
                        }
                    }
                    else
                    {
                        height = modColumns.cPref.SeedlingHeight;
                    }
                }

                // Set up the table header information and what curve we are solving for
                cInteractive.eICalc = calc.eICalc;
                // SpanHeader reads as output name and units, with a second line giving the Y field
                // and its units when the calculator has a Y input.
                cInteractive.SpanHeader = modSiteTools.sFields[(int)calc.eOutput] + " (" + modSiteTools.sFieldUnits[(int)calc.eOutput] + ")";
                if (calc.eInputY != modSiteTools.eFieldsIn.none)
                {
                    cInteractive.SpanHeader += "\r\nby " + modSiteTools.sFields[(int)calc.eInputY] + " (" + modSiteTools.sFieldUnits[(int)calc.eInputY] + ")";
                }

                // Set up the plot header for this report.
                cInteractive.PlotsyColumn = modSiteTools.sFields[(int)calc.eOutput];
                if (calc.eInputY != modSiteTools.eFieldsIn.none)
                {
                    // The plot column title keeps the literal %val% placeholder after the Y field
                    // name.
                    cInteractive.PlotsyColumn += " @ " + modSiteTools.sFields[(int)calc.eInputY] + " = %val%";
                }
                cInteractive.Title1 = modSiteTools.ProgName;
                cInteractive.Title2 = "Contoso Resource Office";
                // The date header uses the current local time, formatted as abbreviated month, day
                // and four-digit year.
                DateTime now = DateAndTime.Now;
                cInteractive.AddHeader("Date:", now.ToString("MMM d, yyyy"));
                cInteractive.AddHeader("Sindex Version:", modSINDEX.SIndexVersionNumber);
                // Location only selects the cSpecCurve entry outside Advanced mode, so only then
                // is it shown.
                if (modColumns.cPref.SpeciesMode != modSiteTools.eSpecies.Advanced)
                {
                    cInteractive.AddHeader("Location:", modColumns.cPref.Loc.sName);
                }
                cInteractive.AddHeader("Regeneration:", modColumns.cPref.Rgn.sName);
                // allSpecies is null only in Advanced mode. Desc collects a dash-joined key: the
                // species code, then the code of the species the curves were built for when known,
                // the SI curve name, and any GI curve name.
                if (allSpecies is null)
                {
                    cInteractive.AddHeader("Species:", siteSpecies.name);
                    cInteractive.Desc = siteSpecies.code;
                }
                else
                {
                    cInteractive.AddHeader("Species:", allSpecies.name);
                    cInteractive.Desc = allSpecies.code;
                    // siteSpecies can be null here because the cSpecCurve lookup may have no
                    // species; the header then reports it as not specified.
                    if (siteSpecies is null)
                    {
                        cInteractive.AddHeader("Curves Developed For:", "not specified");
                    }
                    else
                    {
                        cInteractive.AddHeader("Curves Developed For:", siteSpecies.name);
                        cInteractive.Desc = cInteractive.Desc + "-" + siteSpecies.code;
                    }
                }
                string curveName = "n/a";
                if (curve is object)
                {
                    curveName = curve.CurveName;
                }
                // For site index calculations the estimate method from sEstimate is appended to
                // the curve name, so the header states which method produced the result.
                if (calc.eICalc == modSiteTools.eICalc.SiteAgeHeight)
                {
                    curveName = curveName + " (" + modSINDEX.sEstimate[(int)modColumns.cPref.SiteIndexEstMeth] + ")";
                }
                cInteractive.AddHeader("SI Curve:", curveName);
                cInteractive.Desc = cInteractive.Desc + "-" + curveName;
                // The GI lines appear only when a GI curve is in use, and they state the 1 to 50
                // breast-height-age window that the substitution code below applies.
                if (curveGI is object)
                {
                    string giCurveName = "n/a";
                    if (curveGI is object)
                    {
                        giCurveName = curveGI.CurveName;
                    }
                    cInteractive.AddHeader("GI Curve:", giCurveName + " (Growth Intercept) (Direct)");
                    cInteractive.AddHeader("", "Substituting growth intercept for site index, for bh ages 1 to 50 years.");
                    cInteractive.Desc = cInteractive.Desc + "-GI " + giCurveName;
                }

                // calculate the table values
                if (eView == eViewMode.Simple)
                {
                    // update the simple interactive window values
                    cInteractive.Data = new double[0, 0];
                    // An empty Cols makes InteractiveToReport stop after the header lines, so the
                    // Simple report consists of headers only.
                    cInteractive.Cols = new modReport.clsCol[0];
                    double y2bh = 0.0;
                    string result = "";
                    // Site index path: years to breast height come from the override box when
                    // bOverrideY2BH is set, otherwise from a first site estimate on the main
                    // curve. They are needed to turn a total age into a breast-height age for the
                    // GI window test.
                    if (calc.eICalc == modSiteTools.eICalc.SiteAgeHeight)
                    {
                        modSINDEX.eAgeType ageType = (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue;
                        double ageValue = cInteractive.calcAG[(int)ageType];
                        if (modColumns.cPref.bOverrideY2BH)
                        {
                            y2bh = cInteractive.calcY2BH;
                        }
                        else
                        {
                            double siteIndex = modSINDEX.calcSite(curve.cidx, cInteractive.calcHT, ageValue, ageType, modColumns.cPref.SiteIndexEstMeth);
                            y2bh = modSINDEX.calcY2BH(curve.cidx, siteIndex);
                        }
                        double agebh;
                        // Worked case: a total age of 30 with y2bh 6 gives agebh 24, which is
                        // inside 1 to 50, so the GI curve supplies site index directly. A
                        // breast-height age input is used unchanged.
                        if (ageType == modSINDEX.eAgeType.Total)
                        {
                            agebh = ageValue - y2bh;
                        }
                        else
                        {
                            agebh = ageValue;
                        }
                        if (curveGI is object && agebh >= 1.0 & agebh <= 50.0)
                        {
                            cInteractive.calcSI = modSINDEX.calcSite(curveGI.cidx, cInteractive.calcHT, agebh, modSINDEX.eAgeType.Breast, modSINDEX.eEstimate.Direct);
                        }
                        else
                        {
                            // Outside the window, or with no GI curve, site index comes from the
                            // main curve with the preferred age type and estimate method.
                            cInteractive.calcSI = modSINDEX.calcSite(curve.cidx, cInteractive.calcHT, cInteractive.calcAG[(int)ageType], ageType, modColumns.cPref.SiteIndexEstMeth);
                        }
                        result = cInteractive.calcSI.ToString(modColumns.cPref.sFormatSite);
                    }
                    else if (modColumns.cPref.bOverrideY2BH)
                    {
                        y2bh = cInteractive.calcY2BH;
                    }
                    else
                    {
                        y2bh = modSINDEX.calcY2BH(curve.cidx, cInteractive.calcSI);
                    }
                    // Each of these branches matches one calculator; YearsToBH matches none of
                    // them, and its result is y2bh itself further down.
                    if (calc.eICalc == modSiteTools.eICalc.HeightSmoothAgeSite)
                    {
                        cInteractive.calcHT = modSINDEX.calcHeightSmooth(curve.cidx, cInteractive.calcSI, cInteractive.calcAG[modColumns.cPref.AgeType.iValue], y2bh, (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue, age, height);
                        result = cInteractive.calcHT.ToString(modColumns.cPref.sFormatHeight);
                    }
                    if (calc.eICalc == modSiteTools.eICalc.HeightoldAgeSite)
                    {
                        cInteractive.calcHT = modSINDEX.calcHeight(curve.cidx, cInteractive.calcSI, cInteractive.calcAG[modColumns.cPref.AgeType.iValue], y2bh, (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue);
                        result = cInteractive.calcHT.ToString(modColumns.cPref.sFormatHeight);
                    }
                    if (calc.eICalc == modSiteTools.eICalc.AgeHeightSite)
                    {
                        // The computed age is stored in the slot of the chosen age type: calcAG[1]
                        // is breast-height age and calcAG[0] is total age, matching the BH test on
                        // AgeType.iValue == 1.
                        cInteractive.calcAG[modColumns.cPref.AgeType.iValue] = modSINDEX.calcAge(curve.cidx, cInteractive.calcSI, cInteractive.calcHT, y2bh, (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue, false, false);
                        result = cInteractive.calcAG[modColumns.cPref.AgeType.iValue].ToString(modColumns.cPref.sFormatAge);
                    }
                    if (calc.eICalc == modSiteTools.eICalc.YearsToBH)
                    {
                        result = y2bh.ToString(modColumns.cPref.sFormatAge);
                    }
                    else if (modColumns.cPref.AgeType.iValue == 1)
                    {
                        cInteractive.calcAG[0] = modSINDEX.calcAgeTotal(curve.cidx, cInteractive.calcAG[1], y2bh);
                    }
                    else
                    {
                        cInteractive.calcAG[1] = modSINDEX.calcAgeBreastHeight(curve.cidx, cInteractive.calcAG[0], y2bh);
                    }
                    txtOut1.Text = result;
                    txtOut2.Text = y2bh.ToString(modColumns.cPref.sFormatAge);
                    if (modColumns.cPref.AgeType.iValue == 1)
                    {
                        txtOut3.Text = cInteractive.calcAG[0].ToString(modColumns.cPref.sFormatAge);
                    }
                    else
                    {
                        txtOut3.Text = cInteractive.calcAG[1].ToString(modColumns.cPref.sFormatAge);
                    }
                    // The calculator name, inputs and outputs are copied into the header list from
                    // the visible labels and boxes, with blank pairs as spacer rows; hidden boxes
                    // are left out.
                    cInteractive.AddHeader("Calculator:", calc.ToString());
                    cInteractive.AddHeader("", "");
                    cInteractive.AddHeader(lblVar2.Text, txtVar2.Text);
                    if (txtVar1.Visible)
                    {
                        cInteractive.AddHeader(lblVar1.Text, txtVar1.Text);
                    }
                    cInteractive.AddHeader("", "");
                    cInteractive.AddHeader(lblOut1.Text, result);
                    if (txtOut2.Visible)
                    {
                        cInteractive.AddHeader(lblOut2.Text, txtOut2.Text);
                    }
                    if (txtOut3.Visible)
                    {
                        cInteractive.AddHeader(lblOut3.Text, txtOut3.Text);
                    }
                    this.lstConversions.Items.Clear();
                    // Conversions need a site species, and that species' list of convertible
                    // species is built once and then cached through the Scanned flag.
                    if (cInteractive.calcConvert && siteSpecies is object)
                    {
                        if (!siteSpecies.Scanned)
                        {
                            ScanSpeciesConversions(siteSpecies);
                        }
                        // Both arrays get one slot per convertible species. ConvertToSpeciesIdx
                        // holds positions in cSiteSpecies, while calcConvertSite takes each
                        // species' idx.
                        cInteractive.ConvSpec = new string[siteSpecies.ConvertToSpeciesIdx.GetUpperBound(0) + 1];
                        cInteractive.ConvSI = new double[siteSpecies.ConvertToSpeciesIdx.GetUpperBound(0) + 1];
                        int lastConversion = siteSpecies.ConvertToSpeciesIdx.GetUpperBound(0);
                        for (int i = 0; i <= lastConversion; i++)
                        {
                            cInteractive.ConvSpec[i] = modSINDEXspecies.cSiteSpecies[siteSpecies.ConvertToSpeciesIdx[i]].name;
                            cInteractive.ConvSI[i] = modSINDEX.calcConvertSite(siteSpecies.idx, cInteractive.calcSI, modSINDEXspecies.cSiteSpecies[siteSpecies.ConvertToSpeciesIdx[i]].idx);
                        }
                        int lastSpec = modColumns.cInteractive.ConvSpec.GetUpperBound(0);
                        for (int j = 0; j <= lastSpec; j++)
                        {
                            this.lstConversions.Items.Add(modColumns.cInteractive.ConvSpec[j] + " " + modColumns.cInteractive.ConvSI[j].ToString(modColumns.cPref.sFormatSite));
                        }
                    }
                    else
                    {
                        // Without a site species, or with conversion off, the arrays are emptied
                        // so that old conversions do not linger in the header or list.
                        cInteractive.ConvSpec = new string[0];
                        cInteractive.ConvSI = new double[0];
                    }
                    // When conversion is on but the arrays are empty, only the spacer row and the
                    // column title row are added.
                    if (cInteractive.calcConvert)
                    {
                        cInteractive.AddHeader("", "");
                        cInteractive.AddHeader("Convert to Species", "Converted Site Index");
                        int lastHeader = cInteractive.ConvSpec.GetUpperBound(0);
                        for (int k = 0; k <= lastHeader; k++)
                        {
                            cInteractive.AddHeader(cInteractive.ConvSpec[k], cInteractive.ConvSI[k].ToString(modColumns.cPref.sFormatSite));
                        }
                    }
                }
                else
                {
                    // Table view: column 0 holds the X input values and each further column holds
                    // the output for one Y value, so each row corresponds to one X value.
                    cInteractive.AddHeader("Table:", calc.ToString());
                    int addY2BHColumn = 0;
                    int addY2BHRow = 0;
                    cInteractive.Cols = new modReport.clsCol[1];
                    if (calc.eInputX != modSiteTools.eFieldsIn.none)
                    {
                        cInteractive.Cols[0] = new modReport.clsCol(modSiteTools.sFields[(int)calc.eInputX], modSiteTools.sFieldUnits[(int)calc.eInputX], this.sFormatInOut[(int)calc.eInputX], 600);
                        // An age axis is labelled BH or Total by comparing the preferred age type
                        // with cAge[1] by reference.
                        if (calc.eInputX == modSiteTools.eFieldsIn.Age)
                        {
                            if (modColumns.cPref.AgeType == modSiteTools.cAge[1])
                            {
                                cInteractive.Cols[0].Name = "BH\r\n" + cInteractive.Cols[0].Name;
                            }
                            else
                            {
                                cInteractive.Cols[0].Name = "Total\r\n" + cInteractive.Cols[0].Name;
                            }
                        }
                    }
                    else
                    {
                        cInteractive.Cols[0] = new modReport.clsCol("", "", "", 600);
                    }
                    if (calc.eInputY != modSiteTools.eFieldsIn.none)
                    {
                        double[] values = cInteractive.cRange[(int)calc.eInputY].Values;
                        // Each checked Y value adds a column titled with that value in the Y
                        // field's format and carrying the output's units and format. For example,
                        // Y values 10 and 20 give two output columns after the X column, three
                        // columns in all.
                        foreach (double yValue in values)
                        {
                            cInteractive.Cols = (modReport.clsCol[])Utils.CopyArray(cInteractive.Cols, new modReport.clsCol[cInteractive.Cols.Length + 1]);
                            cInteractive.Cols[cInteractive.Cols.GetUpperBound(0)] = new modReport.clsCol(yValue.ToString(this.sFormatInOut[(int)calc.eInputY]), modSiteTools.sFieldUnits[(int)calc.eOutput], this.sFormatInOut[(int)calc.eOutput], 600);
                        }
                    }
                    else
                    {
                        // With no Y input there is a single untitled output column, labelled in
                        // years and using the age format.
                        cInteractive.Cols = (modReport.clsCol[])Utils.CopyArray(cInteractive.Cols, new modReport.clsCol[cInteractive.Cols.Length + 1]);
                        cInteractive.Cols[1] = new modReport.clsCol("", "yrs", modColumns.cPref.sFormatAge, 600);
                    }
                    double[] vals = new double[4];
                    // An extra Y2BH column is added when rows run over site index for the height
                    // calculator; an extra Y2BH row is added when columns run over site index for
                    // height or years to breast height. At most one of the two is set.
                    if (calc.eInputX == modSiteTools.eFieldsIn.SiteIndex)
                    {
                        if (calc.eICalc == modSiteTools.eICalc.HeightoldAgeSite)
                        {
                            addY2BHColumn = 1;
                            // The upper bound plus addY2BHColumn plus one equals the current
                            // length plus one.
                            cInteractive.Cols = (modReport.clsCol[])Utils.CopyArray(cInteractive.Cols, new modReport.clsCol[addY2BHColumn + cInteractive.Cols.GetUpperBound(0) + 1]);
                            cInteractive.Cols[cInteractive.Cols.GetUpperBound(0)] = new modReport.clsCol("Y2BH", modSiteTools.sFieldUnits[(int)modSiteTools.eFieldsIn.Y2BH], this.sFormatInOut[(int)modSiteTools.eFieldsIn.Y2BH], 600);
                        }
                    }
                    else if (calc.eInputY == modSiteTools.eFieldsIn.SiteIndex && (calc.eICalc == modSiteTools.eICalc.YearsToBH | calc.eICalc == modSiteTools.eICalc.HeightoldAgeSite))
                    {
                        addY2BHRow = 1;
                    }
                    // y2bhBySite[i] holds the years to breast height for the i-th site index range
                    // value. The Y2BH row and column index it by column or row position, and these
                    // line up because that axis is the same site index range.
                    double[] y2bhBySite = new double[cInteractive.cRange[(int)modSiteTools.eFieldsIn.SiteIndex].Values.GetUpperBound(0) + 1];
                    int lastSite = cInteractive.cRange[(int)modSiteTools.eFieldsIn.SiteIndex].Values.GetUpperBound(0);
                    // With no curve nothing is calculated, as the curve test below decides.
                    if (curve is object)
                    {
                        for (int i = 0; i <= lastSite; i++)
                        {
                            y2bhBySite[i] = modSINDEX.calcY2BH(curve.cidx, cInteractive.cRange[(int)modSiteTools.eFieldsIn.SiteIndex].Values[i]);
                        }
                    }

                    // Begin calculating the table
                    int col = 0;
                    int row = -1;
                    // row starts at -1 so that the first X value becomes row 0. Data starts with
                    // addY2BHRow rows and grows by one row per X value; CopyArray keeps the
                    // existing cells because only the last dimension grows.
                    cInteractive.Data = new double[cInteractive.Cols.GetUpperBound(0) + 1, row + addY2BHRow + 1];
                    if (curve is object)
                    {
                        // Any of the five listed calculators runs the fill loop.
                        if (calc.eICalc == modSiteTools.eICalc.AgeHeightSite | calc.eICalc == modSiteTools.eICalc.SiteAgeHeight | calc.eICalc == modSiteTools.eICalc.HeightSmoothAgeSite | calc.eICalc == modSiteTools.eICalc.HeightoldAgeSite | calc.eICalc == modSiteTools.eICalc.YearsToBH)
                        {
                            // vals is indexed by eFieldsIn, and the formulas below read vals[0] as
                            // height, vals[1] as age and vals[2] as site index, matching the
                            // calcHT, calcAG and calcSI arguments in the Simple path. The Z input,
                            // when present, is a single fixed value taken from its range.
                            if (calc.eInputZ != modSiteTools.eFieldsIn.none)
                            {
                                vals[(int)calc.eInputZ] = cInteractive.cRange[(int)calc.eInputZ].SelectedValue;
                            }
                            // With no X input, xValues stays empty and the loop adds no rows. With
                            // no Y input, one pass with a dummy 0 still gives each row one output
                            // cell.
                            double[] xValues = new double[0];
                            if (calc.eInputX != modSiteTools.eFieldsIn.none)
                            {
                                xValues = cInteractive.cRange[(int)calc.eInputX].Values;
                            }
                            double[] yValues = new double[0];
                            if (calc.eInputY == modSiteTools.eFieldsIn.none)
                            {
                                yValues = new double[1];
                                yValues[0] = 0.0;
                            }
                            else
                            {
                                yValues = cInteractive.cRange[(int)calc.eInputY].Values;
                            }
                            foreach (double xValue in xValues)
                            {
                                if (calc.eInputX != modSiteTools.eFieldsIn.none)
                                {
                                    vals[(int)calc.eInputX] = xValue;
                                }
                                row++;
                                col = 0;
                                int cidx = curve.cidx;
                                cInteractive.Data = (double[,])Utils.CopyArray(cInteractive.Data, new double[cInteractive.Cols.GetUpperBound(0) + 1, row + 1]);
                                cInteractive.Data[col, row] = xValue;
                                foreach (double valueYtoSolveFor in yValues)
                                {
                                    if (calc.eInputY != modSiteTools.eFieldsIn.none)
                                    {
                                        vals[(int)calc.eInputY] = valueYtoSolveFor;
                                    }
                                    // y2bh starts as NaN, which the SiteAgeHeight case takes as
                                    // the signal to estimate it. The Y2BH row and column cases
                                    // reuse the precomputed value for the site index of this
                                    // column or row, and other calculators compute it from the
                                    // current site index in vals[2].
                                    double y2bh = double.NaN;
                                    if (addY2BHRow == 1)
                                    {
                                        y2bh = y2bhBySite[col];
                                    }
                                    else if (addY2BHColumn == 1)
                                    {
                                        y2bh = y2bhBySite[row];
                                    }
                                    else if (calc.eICalc != modSiteTools.eICalc.SiteAgeHeight)
                                    {
                                        y2bh = modSINDEX.calcY2BH(curve.cidx, vals[2]);
                                    }
                                    // col is advanced before the switch so that outputs start at
                                    // column 1, after the X value in column 0.
                                    col++;
                                    switch (calc.eICalc)
                                    {
                                        case modSiteTools.eICalc.HeightSmoothAgeSite:
                                            {
                                                cInteractive.Data[col, row] = modSINDEX.calcHeightSmooth(cidx, vals[2], vals[1], y2bh, (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue, age, height);
                                                break;
                                            }

                                        case modSiteTools.eICalc.HeightoldAgeSite:
                                            {
                                                cInteractive.Data[col, row] = modSINDEX.calcHeight(cidx, vals[2], vals[1], y2bh, (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue);
                                                break;
                                            }

                                        case modSiteTools.eICalc.AgeHeightSite:
                                            {
                                                cInteractive.Data[col, row] = modSINDEX.calcAge(cidx, vals[2], vals[0], y2bh, (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue, false, false);
                                                break;
                                            }

                                        case modSiteTools.eICalc.SiteAgeHeight:
                                            {
                                                modSINDEX.eAgeType ageType = (modSINDEX.eAgeType)modColumns.cPref.AgeType.iValue;
                                                double ageIn = vals[1];
                                                double ageBH;
                                                // With total ages, a y2bh that is not already known
                                                // comes from a first site estimate at this height
                                                // and age. A negative-infinity y2bh gives a
                                                // negative-infinity breast-height age, which fails
                                                // the GI window test, so the main curve is used.
                                                if (ageType == modSINDEX.eAgeType.Total)
                                                {
                                                    if (double.IsNaN(y2bh))
                                                    {
                                                        double siteEstimate = modSINDEX.calcSite(curve.cidx, vals[0], ageIn, modSINDEX.eAgeType.Total, modColumns.cPref.SiteIndexEstMeth);
                                                        y2bh = modSINDEX.calcY2BH(curve.cidx, siteEstimate);
                                                    }
                                                    if (double.IsNegativeInfinity(y2bh))
                                                    {
                                                        ageBH = double.NegativeInfinity;
                                                    }
                                                    else
                                                    {
                                                        ageBH = ageIn - y2bh;
                                                    }
                                                }
                                                else
                                                {
                                                    ageBH = ageIn;
                                                }
                                                // This is the same GI window as in the Simple path:
                                                // breast-height ages from 1 to 50 use the GI curve
                                                // directly with the Direct estimate.
                                                if (curveGI is object && ageBH >= 1.0 & ageBH <= 50.0)
                                                {
                                                    cInteractive.Data[col, row] = modSINDEX.calcSite(curveGI.cidx, vals[0], ageBH, modSINDEX.eAgeType.Breast, modSINDEX.eEstimate.Direct);
                                                }
                                                else
                                                {
                                                    cInteractive.Data[col, row] = modSINDEX.calcSite(curve.cidx, vals[0], ageIn, ageType, modColumns.cPref.SiteIndexEstMeth);
                                                }
                                                if (ageType == modSINDEX.eAgeType.Breast)
                                                {
                                                    y2bh = modSINDEX.calcY2BH(curve.cidx, cInteractive.Data[col, row]);
                                                }
                                                break;
                                            }

                                        case modSiteTools.eICalc.YearsToBH:
                                            {
                                                cInteractive.Data[col, row] = y2bh;
                                                break;
                                            }

                                        // A calculator not handled above leaves NaN in the cell.
                                        default:
                                            {
                                                cInteractive.Data[col, row] = double.NaN;
                                                break;
                                            }
                                    }
                                }
                                // The Y2BH column comes after all Y columns and holds the value
                                // for this row's site index.
                                if (addY2BHColumn == 1)
                                {
                                    col++;
                                    cInteractive.Data[col, row] = y2bhBySite[row];
                                }
                            }
                            // The extra row is marked by -99999 in column 0, which
                            // InteractiveToReport prints as Y2BH. Columns 1 to n hold the y2bh for
                            // each site index column.
                            if (addY2BHRow == 1)
                            {
                                row++;
                                cInteractive.Data = (double[,])Utils.CopyArray(cInteractive.Data, new double[cInteractive.Cols.GetUpperBound(0) + 1, row + 1]);
                                cInteractive.Data[0, row] = -99999.0;
                                int lastY2BH = y2bhBySite.GetUpperBound(0);
                                for (int n = 0; n <= lastY2BH; n++)
                                {
                                    cInteractive.Data[1 + n, row] = y2bhBySite[n];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Batch view gets its report from DrawBatch, so the calculator report is rebuilt and drawn
        /// only in the other two views. ReportToPic takes the picture box by ref, so the box goes
        /// through a local and is stored back afterwards.
        /// </summary>
        private void ShowCalcuTable()
        {
            if (this.tabsMain.SelectedIndex != (int)eViewMode.Batch)
            {
                this.CalcCalcuTable();
                this.InteractiveToReport();
                PictureBox picture = this.picReport;
                modSiteTools.ReportToPic(ref modReport.reptB, ref modReport.reptG, ref picture, ref modReport.cColor[modReport.GetColorID("ScreenColour")].C, this.hlMain);
                this.picReport = picture;
            }
        }

        private void Print_Click(object sender, EventArgs e)
        {
            // Nothing prints if the dialog is cancelled. Landscape is reset to portrait before
            // printing because the page handler measures its page height from it.
            this.prnTable.DocumentName = "Report";
            if (this.diaPrint.ShowDialog() == DialogResult.OK)
            {
                this.prnTable.DefaultPageSettings.Landscape = false;
                this.prnTable.Print();
            }
        }

        private void PrintPreview_Click(object sender, EventArgs e)
        {
            // A new dialog is created for each preview, handed to cWindowPP before it is shown and
            // again after it closes, and then disposed.
            var frmPreview = new PrintPreviewDialog();
            frmPreview.Icon = this.Icon;
            this.prnTable.DefaultPageSettings.Landscape = false;
            this.prnTable.DocumentName = "Report";
            frmPreview.Document = this.prnTable;
            this.cWindowPP.Load(ref frmPreview);
            frmPreview.Text = "Print Preview";
            frmPreview.ShowDialog();
            this.cWindowPP.Save(ref frmPreview);
            frmPreview.Dispose();
        }

        /// <summary>
        /// Runs once per printed page. PrinterRow, PrinterPage and PrinterAreaTop in modPrint carry
        /// the position from one page to the next and are reset after the last page, so the next
        /// job starts at the top.
        /// </summary>
        private void prnTable_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            checked
            {
                int dxLot = 0;
                int dyLot = 0;
                // PaperSize is given in hundredths of an inch. Multiplying by 10, together with
                // PageScale 0.1 on the default hundredth-inch unit, puts report coordinates in
                // thousandths of an inch; for example, a paper height of 1100 gives (1100 - 150) *
                // 10 = 9500 usable units.
                int heightLot = (this.prnTable.PrinterSettings.DefaultPageSettings.PaperSize.Height - 150) * 10;
                if (this.prnTable.DefaultPageSettings.Landscape)
                {
                    heightLot = (this.prnTable.PrinterSettings.DefaultPageSettings.PaperSize.Width - 150) * 10;
                }

                // The page count is the bottom of the last report row divided by the usable
                // height, plus one. For example, a bottom of 20000 with 9500 per page gives 20000
                // / 9500 + 1 = 3 under integer division.
                modPrint.PrinterPageCount = (modReport.repRows[modReport.repRows.GetUpperBound(0)].Top + modReport.repRows[modReport.repRows.GetUpperBound(0)].Height) / heightLot + 1;
                modPrint.PrinterPage++;
                ev.Graphics.ResetTransform();
                ev.Graphics.PageScale = 0.1f;
                // On a real printer the origin sits at the hard margin, so the drawing is shifted
                // back by that margin in thousandths of an inch; the preview is not shifted.
                if (!this.prnTable.PrintController.IsPreview)
                {
                    dxLot = Convert.ToInt32(ev.PageSettings.HardMarginX * -10.0);
                    dyLot = Convert.ToInt32(ev.PageSettings.HardMarginY * -10.0);
                }
                // PrintReport returns the row to continue from, and a return of 0 ends the job.
                modPrint.PrinterRow = modPrint.PrintReport(ev.Graphics, heightLot, dxLot, dyLot, modPrint.PrinterRow, this.prnTable.DocumentName);
                modPrint.PrinterAreaTop += heightLot;
                ev.HasMorePages = modPrint.PrinterRow != 0;
                if (!ev.HasMorePages)
                {
                    modPrint.PrinterAreaTop = 0;
                    modPrint.PrinterPage = 0;
                }
            }
        }

        private void tsmCopyAsImage_Click(object sender, EventArgs e)
        {
            // The report bitmap goes on the clipboard with autoconversion allowed, and passing
            // true as the copy argument keeps it there after the program closes.
            var dataBmp = new DataObject();
            dataBmp.SetData(DataFormats.Bitmap, true, modReport.reptB);
            Clipboard.SetDataObject(dataBmp, true);
        }

        private void SelectAll_Click(object sender, EventArgs e)
        {
            // Highlights the whole report, then shows the highlighted bitmap in place of the plain
            // one.
            modReport.HighlightReport(this.hlMain, modReport.reptB, modReport.eHighLight.SelectAll);
            this.picReport.Image = this.hlMain.bSel;
        }

        private void mncCopy_Click(object sender, EventArgs e)
        {
            // Copies the highlighted text, or all of the report text when nothing is highlighted.
            // If both are empty, a message is shown and the clipboard is left unchanged.
            string stext = this.hlMain.SelectedToText();
            if (Operators.CompareString(stext, "", true) == 0)
            {
                stext = this.hlMain.AllText();
            }
            if (Operators.CompareString(stext, "", true) == 0)
            {
                MessageBox.Show("Nothing to put in clipboard");
                return;
            }
            Clipboard.SetText(stext);
        }

        private void mncReportSaveCSV_Click(object sender, EventArgs e)
        {
            // A partial batch report is recalculated in full before saving, so the saved file
            // holds every row.
            this.MakeFullReport();
            modReport.SaveReport("csv");
        }

        private void MakeFullReport()
        {
            // This acts only on the Batch tab, and only when the current file's results were cut
            // to the first rows. CalcBatch with partial set to false clears OutputPartial, so a
            // second save does not recalculate.
            if (this.tabsMain.SelectedIndex == (int)eViewMode.Batch)
            {
                checked
                {
                    int curFileID = modColumns.cBatch.curFileID;
                    if (modColumns.cBatch.cFiles[curFileID].OutputPartial)
                    {
                        this.CalcBatch(modColumns.cPref, false, curFileID);
                        this.DrawBatch();
                    }
                }
            }
        }

        private void mncReportSave_Click(object sender, EventArgs e)
        {
            this.MakeFullReport();
            modReport.SaveReport("txt");
        }

        private void mncReportPDF_Click(object sender, EventArgs e)
        {
            this.MakeFullReport();
            modReport.SaveReport("pdf");
        }

        private void RefreshReport()
        {
            checked
            {
                // Counts the change, then switches the timer off and on again, which restarts its
                // interval; a burst of edits therefore gives a single tick after the last one.
                modColumns.cProject.tmpNumChanges++;
                this.timRefresh.Enabled = false;
                this.timRefresh.Enabled = true;
            }
        }

        private void timRefresh_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so that it fires only once per RefreshReport.
            this.timRefresh.Enabled = false;
            this.UpdateCalcuTable();
            this.ShowCalcuTable();
        }

        private void lstAxis_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Only check changes made through lstAxis_MouseClick, or while the constructor fills
            // the lists, are kept. Any other change is undone by restoring the current value.
            if (this.AllowCheck)
            {
                var lstAxis = (CheckedListBox)sender;
                // The list's Tag holds the eFieldsIn index of the axis it edits. The range item's
                // flag is updated, and UpdateValues recomputes that range's values before the
                // refresh.
                modSiteTools.eFieldsIn eFieldsIn = (modSiteTools.eFieldsIn)Conversions.ToInteger(lstAxis.Tag);
                ((modSiteTools.clsRangeItem)lstAxis.Items[e.Index]).@checked = e.NewValue == CheckState.Checked;
                modColumns.cInteractive.cRange[(int)eFieldsIn].UpdateValues();
                this.RefreshReport();
            }
            else
            {
                e.NewValue = e.CurrentValue;
            }
        }

        private void lstAxis_MouseClick(object sender, MouseEventArgs e)
        {
            var lstAxis = (CheckedListBox)sender;
            // Only clicks within the leftmost 15 pixels toggle an item. The item is the one whose
            // rectangle contains the click's Y position.
            if (e.X < 15)
            {
                checked
                {
                    int lastIndex = lstAxis.Items.Count - 1;
                    int i = 0;
                    while (i <= lastIndex)
                    {
                        if (e.Y >= lstAxis.GetItemRectangle(i).Top && e.Y <= lstAxis.GetItemRectangle(i).Bottom)
                        {
                            // AllowCheck is raised just for this toggle so that lstAxis_ItemCheck
                            // accepts it, and is lowered again right after.
                            this.AllowCheck = true;
                            if (lstAxis.GetItemChecked(i))
                            {
                                lstAxis.SetItemCheckState(i, CheckState.Unchecked);
                            }
                            else
                            {
                                lstAxis.SetItemCheckState(i, CheckState.Checked);
                            }
                            this.AllowCheck = false;
                            break;
                        }
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// The order matches the tab pages, because tab indices are cast to and from this enum.
        /// </summary>
        private enum eViewMode { Simple, Table, Batch }

        private eViewMode eView = eViewMode.Simple;
        // Set only while lstAxis_MouseClick changes a check.
        private bool AllowCheck;
        // The preference formats, by eFieldsIn.
        private string[] sFormatInOut;
        /// <summary>
        /// Holds the report highlight state used by select-all, copy and the picture drawing.
        /// </summary>
        private modReport.clsHighLight hlMain = new modReport.clsHighLight();
        /// <summary>
        /// Receives the print preview dialog before it opens and again after it closes.
        /// </summary>
        private modPrint.clsWindowPP cWindowPP = new modPrint.clsWindowPP();

        public frmSiteTools()
        {
            this.InitializeComponent();
            // Preferences are read from SiteTools4.ini in the program folder before the controls
            // are filled, because the species mode and the axis ranges depend on them.
            modColumns.cPref.ReadIni(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SiteTools4.ini"));
            this.cmbMethod.Items.AddRange(modSiteTools.cCalcs);
            this.cmbAllSpecies.Items.AddRange(modSINDEXspecies.cAllSpecies);
            this.cmbSpecies.Items.AddRange(modSINDEXspecies.cSiteSpecies);
            // Advanced mode shows the species and curve combos; the other modes show only the
            // all-species combo.
            bool advanced = modColumns.cPref.SpeciesMode == modSiteTools.eSpecies.Advanced;
            this.cmbAllSpecies.Visible = !advanced;
            this.cmbSpecies.Visible = advanced;
            this.cmbCurve.Visible = advanced;
            this.cmbCurveGI.Visible = advanced;
            this.AllowCheck = true;
            // Each axis list is filled from the range whose eFieldsIn index is in its Tag, and
            // each item keeps its checked state.
            foreach (CheckedListBox lstAxis in new[] { this.lstHeight, this.lstAge, this.lstSite })
            {
                foreach (modSiteTools.clsRangeItem item in modColumns.cInteractive.cRange[Conversions.ToInteger(lstAxis.Tag)].items)
                {
                    lstAxis.Items.Add(item, item.@checked);
                }
            }
            this.AllowCheck = false;
            // Setting SelectedIndex to 0 requires at least one item in each combo, so these lines
            // must come after the lists are filled.
            this.cmbMethod.SelectedIndex = 0;
            this.cmbAllSpecies.SelectedIndex = 0;
            this.cmbSpecies.SelectedIndex = 0;
        }

        private void Input_Changed(object sender, EventArgs e)
        {
            this.RefreshReport();
        }

        private void cmbSpecies_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills both curve lists for the new species and selects the first entry of each,
            // which requires the species to list at least one curve and one GI curve.
            var siteSpecies = (modSINDEXspecies.clsSiteSpecies)this.cmbSpecies.SelectedItem;
            this.cmbCurve.Items.Clear();
            this.cmbCurve.Items.AddRange(siteSpecies.cCurves);
            this.cmbCurve.SelectedIndex = 0;
            this.cmbCurveGI.Items.Clear();
            this.cmbCurveGI.Items.AddRange(siteSpecies.cGICurves);
            this.cmbCurveGI.SelectedIndex = 0;
        }

        private void tabsMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The view follows the tab. An opened batch file (curFileID above -1) is drawn right
            // away; the refresh that follows still updates the inputs, but ShowCalcuTable skips
            // drawing in Batch view.
            this.eView = (eViewMode)this.tabsMain.SelectedIndex;
            if (this.eView == eViewMode.Batch && modColumns.cBatch.curFileID > -1)
            {
                this.DrawBatch();
            }
            this.RefreshReport();
        }

        private static string FieldLabel(modSiteTools.eFieldsIn field)
        {
            // Builds a field label as the name followed by the units in brackets; the age field is
            // named after the preferred age type plus the word age.
            string name = modSiteTools.sFields[(int)field];
            if (field == modSiteTools.eFieldsIn.Age)
            {
                name = modColumns.cPref.AgeType.sName + " age";
            }
            return name + " (" + modSiteTools.sFieldUnits[(int)field] + ")";
        }

        // An empty or non-numeric input is NaN.
        private static double ReadValue(string text)
        {
            double value;
            // Parses with the current culture, unlike batch cells, which are parsed with the
            // invariant culture.
            return double.TryParse(text, out value) ? value : double.NaN;
        }

        private void SetInput(modSiteTools.eFieldsIn field, double value)
        {
            // An age is stored in the calcAG slot of the preferred age type. Fields other than
            // height, age and site index are ignored.
            switch (field)
            {
                case modSiteTools.eFieldsIn.Height:
                    modColumns.cInteractive.calcHT = value;
                    break;
                case modSiteTools.eFieldsIn.Age:
                    modColumns.cInteractive.calcAG[modColumns.cPref.AgeType.iValue] = value;
                    break;
                case modSiteTools.eFieldsIn.SiteIndex:
                    modColumns.cInteractive.calcSI = value;
                    break;
            }
        }

        /// <summary>
        /// Sets the calculator's labels and shown boxes and copies its inputs into cInteractive.
        /// </summary>
        private void UpdateCalcuTable()
        {
            var calc = (modSiteTools.clsCalc)this.cmbMethod.SelectedItem;
            modColumns.clsPref pref = modColumns.cPref;
            // Formats are listed in eFieldsIn order (height, age, site index, Y2BH) and rebuilt on
            // every call so that preference changes take effect; the table and batch code index
            // this array by field.
            this.sFormatInOut = new[] { pref.sFormatHeight, pref.sFormatAge, pref.sFormatSite, pref.sFormatAge };
            bool hasY = calc.eInputY != modSiteTools.eFieldsIn.none;
            // YearsToBH hides the Y2BH and other-age outputs, since its single result already is
            // the Y2BH.
            bool hasAges = calc.eICalc != modSiteTools.eICalc.YearsToBH;
            this.lblVar2.Text = FieldLabel(calc.eInputX);
            this.lblVar1.Text = hasY ? FieldLabel(calc.eInputY) : "";
            this.lblVar1.Visible = hasY;
            this.txtVar1.Visible = hasY;
            this.lblY2BH.Visible = pref.bOverrideY2BH;
            this.txtY2BH.Visible = pref.bOverrideY2BH;
            this.lblOut1.Text = FieldLabel(calc.eOutput);
            this.lblOut2.Text = FieldLabel(modSiteTools.eFieldsIn.Y2BH);
            // Output 3 shows the age type that was not chosen, because 1 - iValue swaps 0 and 1.
            this.lblOut3.Text = modSiteTools.cAge[1 - pref.AgeType.iValue].sName + " age (yrs)";
            this.lblOut2.Visible = hasAges;
            this.txtOut2.Visible = hasAges;
            this.lblOut3.Visible = hasAges;
            this.txtOut3.Visible = hasAges;
            modColumns.cInteractive.calcConvert = this.chkConvert.Checked;
            // The override box is read even when hidden, and an empty or non-numeric entry becomes
            // NaN; CalcCalcuTable uses this value only when bOverrideY2BH is set.
            modColumns.cInteractive.calcY2BH = ReadValue(this.txtY2BH.Text);
            this.SetInput(calc.eInputX, ReadValue(this.txtVar2.Text));
            if (hasY)
            {
                this.SetInput(calc.eInputY, ReadValue(this.txtVar1.Text));
            }
        }

        /// <summary>
        /// Turns results (cInteractive unless given) into report rows: titles, header lines, the
        /// span header, column headers and data.
        /// </summary>
        private void InteractiveToReport(modSiteTools.clsInteractiveResults results = null)
        {
            results = results ?? modColumns.cInteractive;
            // Report rows are rebuilt from scratch on each call.
            modReport.repRows = new modReport.clsRepRow[0];
            // Each header line has two cells: the label at 500 with width 2000 and the value at
            // 2500 with width 5500.
            int[] left = { 500, 2500 };
            int[] width = { 2000, 5500 };
            modReport.AddRow(new[] { results.Title1 }, new[] { 500 }, new[] { 7500 }, true);
            modReport.AddRow(new[] { results.Title2 }, new[] { 500 }, new[] { 7500 });
            for (int k = 0; k <= results.Header.GetUpperBound(1); k++)
            {
                modReport.AddRow(new[] { results.Header[0, k], results.Header[1, k] }, left, width);
            }
            int cols = results.Cols.Length;
            if (cols == 0)
            {
                return;
            }
            left = new int[cols];
            width = new int[cols];
            string[] names = new string[cols];
            for (int c = 0; c < cols; c++)
            {
                modReport.clsCol col = results.Cols[c];
                // Columns are placed left to right starting at 500, each beginning where the
                // previous one ends; three columns of width 600 start at 500, 1100 and 1700.
                left[c] = c == 0 ? 500 : left[c - 1] + width[c - 1];
                width[c] = col.Width;
                // The units, when present, go on a second line of the column title.
                names[c] = col.Units == "" ? col.Name : col.Name + "\r\n(" + col.Units + ")";
            }
            modReport.AddRow(new[] { "" }, new[] { 500 }, new[] { 7500 });
            modReport.AddRow(new[] { results.SpanHeader ?? "" }, new[] { 500 }, new[] { 7500 }, true);
            modReport.AddRow(names, left, width, true);
            for (int r = 0; r <= results.Data.GetUpperBound(1); r++)
            {
                string[] text = new string[cols];
                for (int c = 0; c < cols; c++)
                {
                    // A -99999 in column 0 marks the Y2BH row, so that cell prints as Y2BH; every
                    // other cell uses its column's format.
                    text[c] = c == 0 && results.Data[0, r] == -99999.0 ? "Y2BH" : results.Data[c, r].ToString(results.Cols[c].Format);
                }
                modReport.AddRow(text, left, width);
            }
        }

        /// <summary>
        /// Lists the site species that the site index library converts this species to.
        /// </summary>
        private void ScanSpeciesConversions(modSINDEXspecies.clsSiteSpecies sp)
        {
            // Tries converting a site index of 20 from this species to every other site species
            // and keeps the positions in cSiteSpecies where the result is not NaN. Scanned lets
            // CalcCalcuTable run this once per species.
            sp.ConvertToSpeciesIdx = new int[0];
            for (int i = 0; i < modSINDEXspecies.cSiteSpecies.Length; i++)
            {
                if (i != sp.idx && !double.IsNaN(modSINDEX.calcConvertSite(sp.idx, 20.0, modSINDEXspecies.cSiteSpecies[i].idx)))
                {
                    sp.ConvertToSpeciesIdx = (int[])Utils.CopyArray(sp.ConvertToSpeciesIdx, new int[sp.ConvertToSpeciesIdx.Length + 1]);
                    sp.ConvertToSpeciesIdx[sp.ConvertToSpeciesIdx.Length - 1] = i;
                }
            }
            sp.Scanned = true;
        }

        private void OpenBatch_Click(object sender, EventArgs e)
        {
            // Only .csv files are offered, and the dialog is disposed after use.
            using (var dia = new OpenFileDialog { Filter = "Batch files (*.csv)|*.csv" })
            {
                if (dia.ShowDialog() == DialogResult.OK)
                {
                    this.OpenBatchFile(dia.FileName);
                }
            }
        }

        /// <summary>
        /// Reads a comma-separated batch file whose header names the calculator's input fields,
        /// makes it the current batch file and shows its first results.
        /// </summary>
        private void OpenBatchFile(string fileName)
        {
            var calc = (modSiteTools.clsCalc)this.cmbMethod.SelectedItem;
            // Blank lines are dropped. The first remaining line gives the column names, trimmed,
            // and each later line is split at every comma into one row.
            string[] lines = Array.FindAll(System.IO.File.ReadAllLines(fileName), l => l.Trim() != "");
            var file = new modColumns.clsBatchFile { Name = System.IO.Path.GetFileName(fileName) };
            file.Fields = lines.Length > 0 ? Array.ConvertAll(lines[0].Split(','), f => f.Trim()) : new string[0];
            file.Rows = new string[Math.Max(lines.Length - 1, 0)][];
            for (int r = 0; r < file.Rows.Length; r++)
            {
                file.Rows[r] = lines[r + 1].Split(',');
            }
            foreach (modSiteTools.eFieldsIn field in new[] { calc.eInputX, calc.eInputY })
            {
                // The calculator's X and Y inputs must appear as columns named as in sFields, in
                // any letter case; otherwise a message is shown and the file is not added.
                if (field != modSiteTools.eFieldsIn.none && Array.FindIndex(file.Fields, f => string.Equals(f, modSiteTools.sFields[(int)field], StringComparison.OrdinalIgnoreCase)) < 0)
                {
                    MessageBox.Show("The batch file needs a column named " + modSiteTools.sFields[(int)field] + ".");
                    return;
                }
            }
            // The file is appended to cBatch.cFiles and becomes the current file. A first partial
            // run fills its results, and then the Batch tab and its report are shown.
            modColumns.cBatch.cFiles = (modColumns.clsBatchFile[])Utils.CopyArray(modColumns.cBatch.cFiles, new modColumns.clsBatchFile[modColumns.cBatch.cFiles.Length + 1]);
            modColumns.cBatch.curFileID = modColumns.cBatch.cFiles.Length - 1;
            modColumns.cBatch.cFiles[modColumns.cBatch.curFileID] = file;
            this.CalcBatch(modColumns.cPref, true, modColumns.cBatch.curFileID);
            this.tabsMain.SelectedIndex = (int)eViewMode.Batch;
            this.DrawBatch();
        }

        /// <summary>
        /// Runs the calculator on each row of a batch file (the first 20 when partial), with the
        /// current species and curves, into the file's results.
        /// </summary>
        private void CalcBatch(modColumns.clsPref pref, bool partial, int id)
        {
            // UpdateCalcuTable builds sFormatInOut, which the column formats below rely on.
            this.UpdateCalcuTable();
            modColumns.clsBatchFile file = modColumns.cBatch.cFiles[id];
            var calc = (modSiteTools.clsCalc)this.cmbMethod.SelectedItem;
            modSiteTools.clsInteractiveResults cInteractive = modColumns.cInteractive;
            var results = new modSiteTools.clsInteractiveResults();
            int rows = file.Rows.Length;
            // A partial run stops after 20 rows, and only when the file has more than 20;
            // OutputPartial records this for MakeFullReport. For example, 57 rows give 20
            // calculated rows and a Rows header of 20 of 57.
            file.OutputPartial = partial && rows > 20;
            if (file.OutputPartial)
            {
                rows = 20;
            }
            int outCol = file.Fields.Length;
            // fieldOf maps each file column to its eFieldsIn index by name, or to -1. Unmatched
            // columns are still shown, with no units and the 0.### format.
            int[] fieldOf = Array.ConvertAll(file.Fields, f => Array.FindIndex(modSiteTools.sFields, n => string.Equals(n, f, StringComparison.OrdinalIgnoreCase)));
            results.Cols = new modReport.clsCol[outCol + 1];
            for (int c = 0; c < outCol; c++)
            {
                results.Cols[c] = fieldOf[c] < 0 ? new modReport.clsCol(file.Fields[c], "", "0.###", 900) : new modReport.clsCol(file.Fields[c], modSiteTools.sFieldUnits[fieldOf[c]], this.sFormatInOut[fieldOf[c]], 900);
            }
            // One extra column at the end holds the calculator's output.
            results.Cols[outCol] = new modReport.clsCol(modSiteTools.sFields[(int)calc.eOutput], modSiteTools.sFieldUnits[(int)calc.eOutput], this.sFormatInOut[(int)calc.eOutput], 900);
            results.Data = new double[outCol + 1, rows];
            eViewMode view = this.eView;
            // The view is set to Simple during the loop so that CalcCalcuTable takes the
            // single-value path and writes txtOut1; the saved view is restored afterwards.
            this.eView = eViewMode.Simple;
            for (int r = 0; r < rows; r++)
            {
                // Inputs are reset to NaN for each row so that a missing cell does not reuse the
                // previous row's value.
                cInteractive.calcHT = double.NaN;
                cInteractive.calcSI = double.NaN;
                cInteractive.calcAG = new[] { double.NaN, double.NaN };
                for (int c = 0; c < outCol; c++)
                {
                    double value;
                    // Cells past the end of the row, or not numeric in the invariant culture,
                    // become NaN. Recognised fields are also copied into cInteractive as inputs.
                    results.Data[c, r] = c < file.Rows[r].Length && double.TryParse(file.Rows[r][c].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : double.NaN;
                    if (fieldOf[c] >= 0)
                    {
                        this.SetInput((modSiteTools.eFieldsIn)fieldOf[c], results.Data[c, r]);
                    }
                }
                // The calculator's own run gives the result that txtOut1 shows.
                this.CalcCalcuTable();
                // The result is parsed back from the formatted text, so it carries the rounding of
                // the output format.
                results.Data[outCol, r] = ReadValue(this.txtOut1.Text);
            }
            this.eView = view;
            results.Title1 = cInteractive.Title1;
            results.Title2 = cInteractive.Title2;
            results.SpanHeader = modSiteTools.sFields[(int)calc.eOutput] + " by batch row";
            // Header lines from the last calculator run are copied up to the Calculator line, so
            // the species and curve details are kept but the single-value inputs and outputs are
            // not.
            for (int k = 0; k <= cInteractive.Header.GetUpperBound(1) && cInteractive.Header[0, k] != "Calculator:"; k++)
            {
                results.AddHeader(cInteractive.Header[0, k], cInteractive.Header[1, k]);
            }
            results.AddHeader("Calculator:", calc.ToString());
            results.AddHeader("Batch file:", file.Name);
            results.AddHeader("Rows:", file.OutputPartial ? rows + " of " + file.Rows.Length + " (all rows are saved)" : rows.ToString());
            file.Results = results;
        }

        private void DrawBatch()
        {
            // Draws the current batch file's results into picReport; curFileID must point at a
            // file whose Results are set.
            this.InteractiveToReport(modColumns.cBatch.cFiles[modColumns.cBatch.curFileID].Results);
            PictureBox picture = this.picReport;
            modSiteTools.ReportToPic(ref modReport.reptB, ref modReport.reptG, ref picture, ref modReport.cColor[modReport.GetColorID("ScreenColour")].C, this.hlMain);
        }

        internal void CopyFolder(string FromPath, string ToPath, string Pattern = "*.*")
        {
            // Copies only when the source exists and the target does not. Only the top-level files
            // that match Pattern are copied, overwriting any existing copies.
            if (!System.IO.Directory.Exists(ToPath) & System.IO.Directory.Exists(FromPath))
            {
                System.IO.Directory.CreateDirectory(ToPath);
                string[] files = System.IO.Directory.GetFiles(FromPath, Pattern);
                int lastFile = files.Length - 1;
                for (int index = 0; index <= lastFile; ++index)
                {
                    string sourceFileName = files[index];
                    // Each target name is ToPath plus the part of the source path after FromPath;
                    // for example, FromPath src, file src\a.txt and ToPath dst give dst\a.txt.
                    System.IO.File.Copy(sourceFileName, ToPath + sourceFileName.Substring(FromPath.Length), true);
                }
            }
        }
    }
}
