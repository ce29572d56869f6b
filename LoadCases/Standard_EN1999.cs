/*
 * Builds the EN 1999 status combinations from existing load cases with StatusCombination.Set,
 * appending a deep copy of each template that matched at least one case. Every call passes null
 * for shear-force reduction and no standard tag, so the ShearForceReduction and Standard
 * attributes are left out of the generated XML.
 */
using System.Collections.Generic;
using Melvavo.pritaro.Load;

namespace Melvavo.pritaro.LoadCases
{
    class Standard_EN1999 : Standard_EN1990
    {
        /// <summary>
        /// There is a single STR template with no leading action and no creep or instantaneous
        /// templates; characteristic, frequent and quasi-permanent templates come instead.
        /// </summary>
        public static void getStatusCombinations(List<LoadCase> loadCases, ref List<StatusCombination> status)
        {
            // Reused for every template; Set clears it first, so each match is added as a
            // DeepCopy.
            StatusCombination c = new StatusCombination();

            // Ständig und vorübergehend
            if (c.Set(loadCases, "", "Al+", "EQU", CombinationTyp.equilibrium, null))
            {
                status.Add(c.DeepCopy());
            }
            // Empty must with mustNot "Al+": every ordinary load case without an accidental group
            // is included.
            if (c.Set(loadCases, "", "Al+", "STR", CombinationTyp.structure, null))
            {
                status.Add(c.DeepCopy());
            }

            // außergewöhnlich
            if (c.Set(loadCases, "Al+", "", "STR", CombinationTyp.accidental, null))
            {
                status.Add(c.DeepCopy());
            }

            //Charakteristisch
            if (c.Set(loadCases, "", "Sü+Al+", "char", CombinationTyp.characteristic, null))
            {
                // Set gives characteristic and permanent types AssociatedValues "u"; frequent is
                // not in that list, so it carries none. All three exclude load cases with So or A
                // groups and use factors of 1.
                status.Add(c.DeepCopy());
            }

            //Häufig
            if (c.Set(loadCases, "", "Sü+Al+", "freq", CombinationTyp.frequent, null))
            {
                status.Add(c.DeepCopy());
            }

            //Quasi ständig
            if (c.Set(loadCases, "", "Sü+Al+", "quasi permanent", CombinationTyp.permanent, null))
            {
                status.Add(c.DeepCopy());
            }

            // Für AuflagerKombinationen
            // Eigenlast
            if (c.Set(loadCases, "", "", "permanentLoad", CombinationTyp.support, null))
            {
                // Support templates keep only a load case whose Label equals the given text
                // exactly, from "permanentLoad" through "total".
                status.Add(c.DeepCopy());
            }
            // Nutzlast
            if (c.Set(loadCases, "", "", "imposedLoad", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Nutzlast (imposedRoof)
            if (c.Set(loadCases, "", "", "imposedRoofLoad", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Schneelast
            if (c.Set(loadCases, "", "", "snowLoad", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Schneelast (snowOver)
            if (c.Set(loadCases, "", "", "snowOverhanging", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Wind
            if (c.Set(loadCases, "", "", "wind,first", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Wind
            if (c.Set(loadCases, "", "", "wind,second", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Außergewöhnlich
            if (c.Set(loadCases, "", "", "accidentalLoad", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Gesamt (erste)
            if (c.Set(loadCases, "", "", "total,first", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Gesamt (zweite)
            if (c.Set(loadCases, "", "", "total,second", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }
            // Gesamt
            if (c.Set(loadCases, "", "", "total", CombinationTyp.support, null))
            {
                status.Add(c.DeepCopy());
            }

        }
    }
}
