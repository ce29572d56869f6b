/*
 * Builds the load combinations for steel design, used for EN1993 and B1993, with the same steps as
 * the generic builder, plus a frequent combination 'freq' between the characteristic and the
 * quasi-permanent ones.
 */
using System.Collections.Generic;

namespace Melvavo.pritaro.LoadCases
{
    /// <summary>
    /// Inherits the psi and load case helpers; only the combination builder is replaced, and
    /// getLoadCombination reaches it by calling it through this class name.
    /// </summary>
    class Standard_EN1993 : Standard_EN1990
    {

        /// <summary>
        /// Stählerne Konstruktionen berechnung
        /// </summary>
        /// <param name="loadCases"></param>
        /// <param name="status"></param>
        public static new void getStatusCombinations(List<LoadCase> loadCases, ref List<StatusCombination> status)
        {
            // One StatusCombination is reused with a DeepCopy per success, as in the base builder;
            // Set is called here in its five-argument form, without the final boolean.
            StatusCombination combi = new StatusCombination();
            if (combi.Set(loadCases, "", "Al+", "EQU", CombinationTyp.equilibrium)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "Al+", "STR", CombinationTyp.structure)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "Al+", "", "STR", CombinationTyp.accidental)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "Sü+Al+", "char", CombinationTyp.characteristic)) { status.Add(combi.DeepCopy()); }
            // When formed, the frequent combination moves every later combination up one place, so
            // the KB numbers from here on differ from those of the base builder for the same load
            // cases.
            if (combi.Set(loadCases, "", "Sü+Al+", "freq", CombinationTyp.frequent)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "Sü+Al+", "quasi permanent", CombinationTyp.permanent)) { status.Add(combi.DeepCopy()); }

            // The support combinations follow in the same order as in
            // Standard_EN1990.getStatusCombinations.
            if (combi.Set(loadCases, "", "", "permanentLoad", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "imposedLoad", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "imposedRoofLoad", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "snowLoad", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "snowOverhanging", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "wind,first", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "wind,second", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "accidentalLoad", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "total,first", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "total,second", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "total", CombinationTyp.support)) { status.Add(combi.DeepCopy()); }
        }

    }
}
