// Stand-in for the site index library, which cannot be had here. It computes from a simple
// height model of its own (not the library's curves) and holds no table of answers: only a small
// catalogue of species, curve coefficients and site index conversions.
using System;

namespace SiteTools4
{
    public static class modSINDEX
    {
        public enum eAgeType { Total = 0, Breast = 1 }

        public enum eEstimate { Iterate = 0, Direct = 1 }

        public static string[] sEstimate = Enum.GetNames(typeof(eEstimate));
        public static string SIndexVersionNumber = "stand-in 1.0";

        public class clsSindexCurve
        {
            public int cidx;
            public int species;
            public string name;
            public bool growthIntercept;
            public double b;
            public double c;
            public double y1;

            public clsSindexCurve(int cidx, int species, string name, bool growthIntercept, double b, double c, double y1)
            {
                this.cidx = cidx;
                this.species = species;
                this.name = name;
                this.growthIntercept = growthIntercept;
                this.b = b;
                this.c = c;
                this.y1 = y1;
            }
        }

        // Site species by idx: code and name.
        public static readonly string[,] Species = { { "Fd", "Douglas-fir" }, { "Pl", "Lodgepole pine" }, { "Sw", "White spruce" }, { "Hw", "Western hemlock" } };

        public static readonly clsSindexCurve[] Curves =
        {
            new clsSindexCurve(0, 0, "Fd stand-in", false, 0.020, 1.30, 8.0),
            new clsSindexCurve(1, 0, "Fd GI stand-in", true, 0.024, 1.20, 8.0),
            new clsSindexCurve(2, 1, "Pl stand-in", false, 0.030, 1.10, 6.0),
            new clsSindexCurve(3, 1, "Pl GI stand-in", true, 0.034, 1.05, 6.0),
            new clsSindexCurve(4, 2, "Sw stand-in", false, 0.018, 1.40, 10.0),
            new clsSindexCurve(5, 3, "Hw stand-in", false, 0.025, 1.25, 9.0),
        };

        // Site index conversions: from species, to species, a and b of a + b * SI.
        public static readonly double[,] Conversions = { { 0, 3, 0.5, 0.9 }, { 3, 0, -0.4, 1.1 }, { 1, 2, 1.0, 0.95 }, { 2, 1, -1.0, 1.05 } };

        private static double Shape(clsSindexCurve cv, double ageBH)
        {
            return (1.0 - Math.Exp(-cv.b * ageBH)) / (1.0 - Math.Exp(-50.0 * cv.b));
        }

        public static double calcY2BH(int cidx, double si)
        {
            if (!(si > 1.3))
            {
                return double.NaN;
            }
            return Curves[cidx].y1 * 25.0 / si;
        }

        public static double calcHeight(int cidx, double si, double age, double y2bh, eAgeType ageType)
        {
            if (!(si > 1.3) || !(age > 0.0))
            {
                return double.NaN;
            }
            clsSindexCurve cv = Curves[cidx];
            double ageBH = ageType == eAgeType.Breast ? age : age - y2bh;
            if (ageBH > 0.0)
            {
                return 1.3 + (si - 1.3) * Math.Pow(Shape(cv, ageBH), cv.c);
            }
            // Below breast height the tree grows in a straight line from 0 at total age 0.
            return 1.3 * (ageBH + y2bh) / y2bh;
        }

        public static double calcSite(int cidx, double height, double age, eAgeType ageType, eEstimate est)
        {
            if (!(height > 0.0) || !(age > 0.0))
            {
                return double.NaN;
            }
            clsSindexCurve cv = Curves[cidx];
            if (est == eEstimate.Direct && ageType == eAgeType.Breast)
            {
                double si = 1.3 + (height - 1.3) / Math.Pow(Shape(cv, age), cv.c);
                return si > 1.3 ? si : double.NaN;
            }
            // Height grows with site index, so bisection finds the site index whose curve passes
            // through the height at this age.
            double lo = 1.31;
            double hi = 200.0;
            if (!(calcHeight(cidx, lo, age, calcY2BH(cidx, lo), ageType) <= height && calcHeight(cidx, hi, age, calcY2BH(cidx, hi), ageType) >= height))
            {
                return double.NaN;
            }
            for (int i = 0; i < 60; i++)
            {
                double mid = (lo + hi) / 2.0;
                if (calcHeight(cidx, mid, age, calcY2BH(cidx, mid), ageType) < height)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            return (lo + hi) / 2.0;
        }

        public static double calcAge(int cidx, double si, double height, double y2bh, eAgeType ageType, bool flag1, bool flag2)
        {
            if (!(si > 1.3) || !(height > 0.0))
            {
                return double.NaN;
            }
            clsSindexCurve cv = Curves[cidx];
            double ageBH;
            if (height < 1.3)
            {
                ageBH = height / 1.3 * y2bh - y2bh;
            }
            else
            {
                double f = Math.Pow((height - 1.3) / (si - 1.3), 1.0 / cv.c) * (1.0 - Math.Exp(-50.0 * cv.b));
                if (f >= 1.0)
                {
                    return double.NaN;
                }
                ageBH = -Math.Log(1.0 - f) / cv.b;
            }
            return ageType == eAgeType.Breast ? ageBH : ageBH + y2bh;
        }

        public static double calcHeightSmooth(int cidx, double si, double age, double y2bh, eAgeType ageType, double seedAge, double seedHeight)
        {
            double ageTotal = ageType == eAgeType.Total ? age : age + y2bh;
            double joinAge = y2bh + 5.0;
            if (ageTotal >= joinAge)
            {
                return calcHeight(cidx, si, age, y2bh, ageType);
            }
            // A straight line from the seedling point to the curve at the join age.
            double joinHeight = calcHeight(cidx, si, joinAge, y2bh, eAgeType.Total);
            return seedHeight + (ageTotal - seedAge) * (joinHeight - seedHeight) / (joinAge - seedAge);
        }

        public static double calcAgeTotal(int cidx, double ageBH, double y2bh)
        {
            return ageBH + y2bh;
        }

        public static double calcAgeBreastHeight(int cidx, double ageTotal, double y2bh)
        {
            return ageTotal - y2bh;
        }

        public static double calcConvertSite(int fromIdx, double si, int toIdx)
        {
            for (int i = 0; i <= Conversions.GetUpperBound(0); i++)
            {
                if (Conversions[i, 0] == fromIdx && Conversions[i, 1] == toIdx && si > 1.3)
                {
                    return Conversions[i, 2] + Conversions[i, 3] * si;
                }
            }
            return double.NaN;
        }
    }
}
