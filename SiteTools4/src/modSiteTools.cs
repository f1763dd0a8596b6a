/*
 * Holds the shared tables and types of the site calculator: the fields and options it shows, the
 * list of calculations with their output and input fields, ranges of values that can be checked,
 * and a holder for one set of results. The eFieldsIn numbers 0 to 3 index sFields, sFieldUnits and
 * the cRange of clsInteractiveResults in parallel, so all of these must keep the same order.
 * ReportToPic draws the rows held in modReport onto a bitmap sized to fit them and puts that
 * bitmap in a picture box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SiteTools4
{
    public static class modSiteTools
    {
        public const string ProgName = "SiteTools 4";

        /// <summary>
        /// none is -1 so that the other members run 0 to 3 and can index the parallel arrays; it
        /// marks an input that a calculation does not use.
        /// </summary>
        public enum eFieldsIn { none = -1, Height, Age, SiteIndex, Y2BH }

        public static string[] sFields = { "Height", "Age", "Site Index", "Years to BH" };
        public static string[] sFieldUnits = { "m", "yrs", "m", "yrs" };

        public enum eICalc { SiteAgeHeight, HeightSmoothAgeSite, HeightoldAgeSite, AgeHeightSite, YearsToBH }

        public enum eSpecies { Normal, Advanced }

        public class clsOption
        {
            public int iValue;
            public string sName;

            public clsOption(int iValue, string sName)
            {
                this.iValue = iValue;
                this.sName = sName;
            }

            public override string ToString()
            {
                return this.sName;
            }
        }

        /// <summary>
        /// In each option list, iValue equals the item's position in its array.
        /// </summary>
        public static clsOption[] cAge = { new clsOption(0, "Total"), new clsOption(1, "Breast height") };
        public static clsOption[] cRgn = { new clsOption(0, "Natural"), new clsOption(1, "Planted") };
        public static clsOption[] cLoc = { new clsOption(0, "Coast"), new clsOption(1, "Interior") };

        public class clsCalc
        {
            public string name;
            public eICalc eICalc;
            public eFieldsIn eOutput;
            public eFieldsIn eInputX;
            public eFieldsIn eInputY;
            /// <summary>
            /// The constructor sets only two inputs, so the third stays none unless it is set
            /// afterwards.
            /// </summary>
            public eFieldsIn eInputZ = eFieldsIn.none;

            public clsCalc(string name, eICalc calc, eFieldsIn output, eFieldsIn x, eFieldsIn y)
            {
                this.name = name;
                this.eICalc = calc;
                this.eOutput = output;
                this.eInputX = x;
                this.eInputY = y;
            }

            public override string ToString()
            {
                return this.name;
            }
        }

        /// <summary>
        /// Two entries share HeightoldAgeSite and differ only in the order of their inputs. The
        /// years to breast height entry has no second input.
        /// </summary>
        public static clsCalc[] cCalcs =
        {
            new clsCalc("Site index from age and height", eICalc.SiteAgeHeight, eFieldsIn.SiteIndex, eFieldsIn.Age, eFieldsIn.Height),
            new clsCalc("Height from age and site index", eICalc.HeightoldAgeSite, eFieldsIn.Height, eFieldsIn.Age, eFieldsIn.SiteIndex),
            new clsCalc("Height from site index and age", eICalc.HeightoldAgeSite, eFieldsIn.Height, eFieldsIn.SiteIndex, eFieldsIn.Age),
            new clsCalc("Smoothed height from age and site index", eICalc.HeightSmoothAgeSite, eFieldsIn.Height, eFieldsIn.Age, eFieldsIn.SiteIndex),
            new clsCalc("Age from height and site index", eICalc.AgeHeightSite, eFieldsIn.Age, eFieldsIn.Height, eFieldsIn.SiteIndex),
            new clsCalc("Years to breast height from site index", eICalc.YearsToBH, eFieldsIn.Y2BH, eFieldsIn.SiteIndex, eFieldsIn.none),
        };

        public class clsRangeItem
        {
            public double value;
            public bool @checked;

            public override string ToString()
            {
                return this.value.ToString();
            }
        }

        public class clsRange
        {
            public clsRangeItem[] items;
            // The checked values, in list order, as UpdateValues last found them.
            public double[] Values = new double[0];
            public double SelectedValue;

            public clsRange(double from, double to, double step, double checkEvery)
            {
                // Rounding absorbs floating point error in the division. For the age range 5 to
                // 200 by 5, (200 - 5) / 5 = 39, which gives 40 items: 5, 10 and so on up to 200.
                // Each value is computed as from + i * step rather than as a running sum, so
                // errors do not build up.
                int count = (int)Math.Round((to - from) / step) + 1;
                this.items = new clsRangeItem[count];
                for (int i = 0; i < count; i++)
                {
                    double value = from + i * step;
                    // An item starts checked when its value is a whole multiple of checkEvery; in
                    // the age range 5 to 200, the values 20, 40 and so on up to 200 give ten
                    // checked items.
                    this.items[i] = new clsRangeItem { value = value, @checked = Math.IEEERemainder(value, checkEvery) == 0.0 };
                }
                this.UpdateValues();
            }

            public void UpdateValues()
            {
                // Values is a snapshot, so this must run again after any @checked flag changes.
                // With nothing checked, Values becomes empty and SelectedValue keeps its old
                // value.
                this.Values = Array.ConvertAll(Array.FindAll(this.items, item => item.@checked), item => item.value);
                if (this.Values.Length > 0)
                {
                    this.SelectedValue = this.Values[0];
                }
            }
        }

        public class clsInteractiveResults
        {
            public string Title1;
            public string Title2;
            public string Desc;
            public string SpanHeader;
            public string PlotsyColumn;
            // Label and value of each header line: [0, n] and [1, n].
            public string[,] Header = new string[0, 0];
            public modReport.clsCol[] Cols = new modReport.clsCol[0];
            // By column, then row.
            public double[,] Data = new double[0, 0];
            public eICalc eICalc;
            // By age type: total, then breast height.
            public double[] calcAG = new double[2];
            public double calcHT;
            public double calcSI;
            public double calcY2BH;
            public bool calcConvert;
            public string[] ConvSpec = new string[0];
            public double[] ConvSI = new double[0];
            // By eFieldsIn: height, age and site index.
            public clsRange[] cRange = { new clsRange(1, 60, 1, 5), new clsRange(5, 200, 5, 20), new clsRange(2, 50, 1, 5), null };

            public void AddHeader(string label, string value)
            {
                // The header count is the second dimension. On the starting 0 by 0 array
                // GetUpperBound(1) is -1, so n is 0. Only the last dimension grows, which lets
                // CopyArray keep the existing labels and values.
                int n = this.Header.GetUpperBound(1) + 1;
                this.Header = (string[,])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(this.Header, new string[2, n + 1]);
                this.Header[0, n] = label;
                this.Header[1, n] = value;
            }
        }

        /// <summary>
        /// Draws the report rows on a new screen bitmap and shows it. A new report clears the
        /// selection.
        /// </summary>
        public static void ReportToPic(ref Bitmap bmp, ref Graphics g, ref PictureBox pic, ref Color back, modReport.clsHighLight hl)
        {
            // Sizes are in thousandths of an inch, since the bitmap below divides by 1000 and
            // multiplies by 96 at 96 dpi. The floor of 1000 gives a bitmap of at least 96 by 96
            // pixels.
            int width = 1000;
            int height = 1000;
            foreach (modReport.clsRepRow row in modReport.repRows)
            {
                // A row's right edge is its last column's Left plus Width, and 500 is added as a
                // margin. A row whose last column starts at 6000 and is 1500 wide gives a width of
                // 8000, or 768 pixels. Each row needs at least one column.
                width = Math.Max(width, row.Left[row.Left.Length - 1] + row.Width[row.Width.Length - 1] + 500);
                height = Math.Max(height, row.Top + row.Height + 500);
            }
            // The old Graphics drew on the old bitmap, so it is released before g is replaced.
            if (g != null)
            {
                g.Dispose();
            }
            // bmp and g are ref parameters, so the caller's variables end up holding the new
            // bitmap and its Graphics.
            bmp = new Bitmap(width * 96 / 1000, height * 96 / 1000);
            bmp.SetResolution(96f, 96f);
            g = Graphics.FromImage(bmp);
            modReport.ScreenUnits(g);
            g.Clear(back);
            modReport.DrawRows(g, 0, 0, int.MaxValue, 0, 0);
            hl.Selected = new bool[0][];
            hl.bSel = null;
            pic.Image = bmp;
        }
    }
}
