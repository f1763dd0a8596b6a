/*
 * Builds two static catalogues of species from the modSINDEX species and curve tables.
 * MakeSiteSpecies makes one clsSiteSpecies per library species and sorts every library curve into
 * that species' site index list or growth intercept list. MakeAllSpecies then gives each species
 * the user picks a coast surrogate and an interior surrogate, found in cSiteSpecies by code, and
 * takes the first curves of each. Because cAllSpecies is filled from cSiteSpecies during type
 * initialization, the order of the two field declarations carries that dependency.
 */
using System;

namespace SiteTools4
{
    public static class modSINDEXspecies
    {
        public class clsSeedlings
        {
            public double age;
            public double height;

            public clsSeedlings(double age, double height)
            {
                this.age = age;
                this.height = height;
            }
        }

        public class clsCurve
        {
            /// <summary>
            /// Copied from the library curve's cidx when the catalogue is built.
            /// </summary>
            public int cidx;
            public string CurveName;

            public override string ToString()
            {
                return this.CurveName;
            }
        }

        public class clsGICurve
        {
            // Null for the "(none)" entry.
            public clsCurve cCurve;

            public override string ToString()
            {
                return this.cCurve == null ? "(none)" : this.cCurve.CurveName;
            }
        }

        public class clsSiteSpecies
        {
            public int idx;
            public string code;
            public string name;
            public clsSeedlings cSeedling;
            public bool Scanned;
            public int[] ConvertToSpeciesIdx = new int[0];
            public clsCurve[] cCurves = new clsCurve[0];
            /// <summary>
            /// Starts empty, but MakeSiteSpecies replaces it with a one-entry list before adding
            /// curves.
            /// </summary>
            public clsGICurve[] cGICurves = new clsGICurve[0];

            public override string ToString()
            {
                return this.name;
            }
        }

        /// <summary>
        /// Ties a site species to its chosen site index curve and growth intercept curve; cGI is
        /// null when the species has no growth intercept curve.
        /// </summary>
        public class clsSpecCurve
        {
            public clsSiteSpecies cSpec;
            public clsCurve cCurv;
            public clsCurve cGI;
        }

        public class clsAllSpecies
        {
            public string code;
            public string name;
            // True when the species has no curves of its own and uses a surrogate's.
            public bool isDifferent;
            public clsSeedlings cSeedling;
            // By regeneration, then location.
            public clsSpecCurve[,] cSpecCurve = new clsSpecCurve[2, 2];

            public override string ToString()
            {
                return this.name;
            }
        }

        /// <summary>
        /// Static field initializers run in the order written, so this must stay above cAllSpecies;
        /// if it were moved below, MakeAllSpecies would search a null array and the type
        /// initializer would fail.
        /// </summary>
        public static clsSiteSpecies[] cSiteSpecies = MakeSiteSpecies();
        /// <summary>
        /// Each row gives the code, the name, the codes of the coast and interior species whose
        /// curves are used, and the seedling values. For example, Se takes Hw curves on the coast
        /// and Sw curves in the interior. Every surrogate code must name a site species with at
        /// least one site index curve, or MakeAllSpecies throws.
        /// </summary>
        public static clsAllSpecies[] cAllSpecies =
        {
            MakeAllSpecies("Fd", "Douglas-fir", "Fd", "Fd", new clsSeedlings(2.0, 0.3)),
            MakeAllSpecies("Pl", "Lodgepole pine", "Pl", "Pl", new clsSeedlings(1.0, 0.2)),
            MakeAllSpecies("Sw", "White spruce", "Sw", "Sw", new clsSeedlings(2.0, 0.3)),
            MakeAllSpecies("Hw", "Western hemlock", "Hw", "Hw", null),
            MakeAllSpecies("Cw", "Western redcedar", "Hw", "Hw", new clsSeedlings(2.0, 0.25)),
            MakeAllSpecies("Pa", "Whitebark pine", "Pl", "Pl", null),
            MakeAllSpecies("Se", "Engelmann spruce", "Hw", "Sw", null),
        };

        private static clsSiteSpecies[] MakeSiteSpecies()
        {
            // GetUpperBound(0) + 1 is the row count of the two-column Species table, and idx is
            // the row number, so a curve's species number indexes this array directly.
            var list = new clsSiteSpecies[modSINDEX.Species.GetUpperBound(0) + 1];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = new clsSiteSpecies { idx = i, code = modSINDEX.Species[i, 0], name = modSINDEX.Species[i, 1] };
                // Slot 0 is the "(none)" entry with a null curve, so the real growth intercept
                // curves of a species always start at index 1.
                list[i].cGICurves = new[] { new clsGICurve() };
            }
            // Planting defaults of the site species, for species that have none of their own.
            list[1].cSeedling = new clsSeedlings(1.0, 0.15);
            foreach (modSINDEX.clsSindexCurve cv in modSINDEX.Curves)
            {
                var curve = new clsCurve { cidx = cv.cidx, CurveName = cv.name };
                clsSiteSpecies sp = list[cv.species];
                // Curves keep their catalogue order within each list, so cCurves[0] is the
                // species' first curve that is not a growth intercept curve.
                if (cv.growthIntercept)
                {
                    // CopyArray copies the old elements into an array one longer, as VB's ReDim
                    // Preserve does, and the new last slot then takes the curve.
                    sp.cGICurves = (clsGICurve[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(sp.cGICurves, new clsGICurve[sp.cGICurves.Length + 1]);
                    sp.cGICurves[sp.cGICurves.Length - 1] = new clsGICurve { cCurve = curve };
                }
                else
                {
                    sp.cCurves = (clsCurve[])Microsoft.VisualBasic.CompilerServices.Utils.CopyArray(sp.cCurves, new clsCurve[sp.cCurves.Length + 1]);
                    sp.cCurves[sp.cCurves.Length - 1] = curve;
                }
            }
            return list;
        }

        private static clsAllSpecies MakeAllSpecies(string code, string name, string coast, string interior, clsSeedlings seedling)
        {
            // True when either location uses another species. Cw, with Hw in both places, gives
            // true; Fd, with Fd in both places, gives false.
            var sp = new clsAllSpecies { code = code, name = name, cSeedling = seedling, isDifferent = code != coast || code != interior };
            string[] byLocation = { coast, interior };
            // loc 0 is the coast and 1 is the interior, matching the order of byLocation.
            for (int loc = 0; loc <= 1; loc++)
            {
                clsSiteSpecies site = Array.Find(cSiteSpecies, s => s.code == byLocation[loc]);
                // Both regeneration rows get their own clsSpecCurve object, but with the same
                // curves.
                for (int rgn = 0; rgn <= 1; rgn++)
                {
                    // The first site index curve, and the first growth intercept curve if any.
                    sp.cSpecCurve[rgn, loc] = new clsSpecCurve { cSpec = site, cCurv = site.cCurves[0], cGI = site.cGICurves.Length > 1 ? site.cGICurves[1].cCurve : null };
                }
            }
            return sp;
        }
    }
}
