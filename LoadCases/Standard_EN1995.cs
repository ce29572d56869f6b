/*
 * Builds the EN 1995 load cases and status combinations on top of the Standard_EN1990 base class.
 * getBaseLoadCases looks at which action types exist in existingLoad and hands matching arrays of
 * ActionTyp values to AddLoadCase, then calls getSupportLoadCases. getStatusCombinations then
 * filters those load cases into StatusCombination entries through StatusCombination.Set, keeping
 * only templates that matched at least one load case. The status list is only appended to here, so
 * calling it twice with the same list duplicates entries.
 */
using System.Collections.Generic;
using Melvavo.pritaro.Load;

namespace Melvavo.pritaro.LoadCases
{
    /// <summary>
    /// Only static members are shown; getBaseLoadCases is declared new, so a call made through
    /// Standard_EN1990 still reaches the base version.
    /// </summary>
    class Standard_EN1995 : Standard_EN1990
    {

        /// <summary>
        /// Appends one combination per template whose filter matches. Each Set call gets a must
        /// string (tokens every matched load case has to cover), a mustNot string (tokens whose
        /// action groups exclude a load case), a label, a combination type, a shear-force-reduction
        /// flag and, for some templates, the standard tag "EC5". Templates that match nothing are
        /// skipped, so the output length depends on which load cases exist.
        /// </summary>
        public static void getStatusCombinations(List<LoadCase> loadCases, ref List<StatusCombination> status)
        {
            // One instance is reused for every template: Set clears and refills it on each call,
            // which is why each match is stored as a DeepCopy.
            StatusCombination c = new StatusCombination();

            // Ständig und vorübergehend
            if (c.Set(loadCases, "", "Al+", "EQU", CombinationTyp.equilibrium, false))
            {
                // Without DeepCopy every list entry would be the same object, and each would end
                // up holding the last template's data.
                status.Add(c.DeepCopy());
            }
            // Ständig und vorübergehend (nach EC5)
            if (c.Set(loadCases, "St+", "Nl+Sn+Sü+Wg1+Wg2+Al+", "STR", CombinationTyp.structure, true, "EC5"))
            {
                status.Add(c.DeepCopy());
            }
            // With SnowOver1000 set, imposed and snow loads lead together in one combination
            // instead of the two separate ones in the else branch.
            if (Setting.SnowOver1000)
            {
                // Schneelast über 1000m
                if (c.Set(loadCases, "Nl|S|Sü", "Wg1+Wg2+Al+", "STR", CombinationTyp.structure, true, "EC5"))
                {
                    // The token "Nl|S|Sü" is removed by an I, H, S or So group, so it means "at
                    // least one of these". A case with groups G and S reduces it to "" and
                    // matches; a case with only G keeps it and is skipped.
                    status.Add(c.DeepCopy());
                }
            }
            else
            {
                // Überwiegend auf Nutzlast
                if (c.Set(loadCases, "Nl+", "Sn+Sü+Wg1+Wg2+Al+", "STR", CombinationTyp.structure, true, "EC5"))
                {
                    status.Add(c.DeepCopy());
                }
                // Überwiegend auf Schneelast
                if (c.Set(loadCases, "Sn+Sü+", "Wg1+Wg2+Al+", "STR", CombinationTyp.structure, true, "EC5"))
                {
                    // An S group removes both Sn+ and Sü+, and so does an So group, so a case
                    // needs either snow kind, not both.
                    status.Add(c.DeepCopy());
                }
            }
            // Windböenmaximum
            if (c.Set(loadCases, "Wg1+Wg2+", "Al+", "STR", CombinationTyp.structure, true))
            {
                // Either wind source removes both Wg1+ and Wg2+, so cases with first or second
                // wind match; this template passes no standard tag.
                status.Add(c.DeepCopy());
            }
            // außergewöhnlich
            if (c.Set(loadCases, "Al+", "", "STR", CombinationTyp.accidental, true))
            {
                // mustNot is empty, so every ordinary load case that contains an A group is taken
                // as accidental.
                status.Add(c.DeepCopy());
            }
            //Charakteristisch (Kriechen)
            if (c.Set(loadCases, "", "Sü+Al+", "char_creep", CombinationTyp.charCreep, false))
            {
                // The deformation templates get factors of 1 and AssociatedValues "u" in Set, and
                // they exclude cases with So or A groups.
                status.Add(c.DeepCopy());
            }
            //Anfangsverformung
            if (c.Set(loadCases, "", "Sü+Al+", "char-creep", CombinationTyp.instantaneous, false))
            {
                status.Add(c.DeepCopy());
            }
            //Quasi-ständig
            if (c.Set(loadCases, "", "Sü+Al+", "quasi permanent", CombinationTyp.netfinal, false, "EC5"))
            {
                status.Add(c.DeepCopy());
            }
            // Für AuflagerKombinationen
            // Eigenlast
            if (c.Set(loadCases, "", "", "permanentLoad", CombinationTyp.support, false))
            {
                // Support templates need an exact label match: with CombinationTyp.support, Set
                // keeps only a load case whose Label equals the given text, such as
                // "permanentLoad".
                status.Add(c.DeepCopy());
            }
            // Nutzlast
            if (c.Set(loadCases, "", "", "imposedLoad", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Nutzlast (imposedRoof)
            if (c.Set(loadCases, "", "", "imposedRoofLoad", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Schneelast
            if (c.Set(loadCases, "", "", "snowLoad", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Schneelast (snowOver)
            if (c.Set(loadCases, "", "", "snowOverhanging", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Wind
            if (c.Set(loadCases, "", "", "wind,first", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Wind
            if (c.Set(loadCases, "", "", "wind,second", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Außergewöhnlich
            if (c.Set(loadCases, "", "", "accidentalLoad", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Gesamt (erste)
            if (c.Set(loadCases, "", "", "total,first", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Gesamt (zweite)
            if (c.Set(loadCases, "", "", "total,second", CombinationTyp.support, false))
            {
                status.Add(c.DeepCopy());
            }
            // Gesamt
            if (c.Set(loadCases, "", "", "total", CombinationTyp.support, false))
            {
                // The "total" label is compared for equality, so this template and the
                // "total,first" and "total,second" ones each pick up only their own case.
                status.Add(c.DeepCopy());
            }

        }
        /// <summary>
        /// Grundkombination
        /// </summary>
        public new static void getBaseLoadCases(Dictionary<ActionTyp, LoadCaseGroups> existingLoad, ref List<LoadCase> loadCases)
        {
            //#Kombination:St
            if (existingLoad.ContainsKey(ActionTyp.G))
            {
                // Each branch hands AddLoadCase one array of action types, and the calls run in
                // this fixed order.
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G }, ref loadCases);
            }
            //#Kombination:St-Nl
            if (existingLoad.ContainsKey(ActionTyp.I))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.I }, ref loadCases);
            }
            //#Kombination:St-Nl-NlDach
            if (existingLoad.ContainsKey(ActionTyp.H))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.H }, ref loadCases);
            }
            //#Kombination:St-Sn
            if (existingLoad.ContainsKey(ActionTyp.S))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.S }, ref loadCases);
            }
            //#Kombination:St-Sü
            if (existingLoad.ContainsKey(ActionTyp.So))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.So }, ref loadCases);
                //#Kombination:St-Nl-Sü
                if (existingLoad.ContainsKey(ActionTyp.I))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.So }, ref loadCases);
                }
                //#Kombination:St-Sn-Sü
                if (existingLoad.ContainsKey(ActionTyp.S))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.S, ActionTyp.So }, ref loadCases);
                }
            }


            if (existingLoad.ContainsKey(ActionTyp.I) && existingLoad.ContainsKey(ActionTyp.S))
            { 
                //#Kombination:St-Nl-Sn
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.S }, ref loadCases);
                //#Kombination:St-Nl-Sn-Sü
                if (existingLoad.ContainsKey(ActionTyp.So))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.S, ActionTyp.So }, ref loadCases);
                }
            }

            //#Kombination:St-Nl-Sn-Wg
            if (existingLoad.ContainsKey(ActionTyp.W))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.S, ActionTyp.W }, ref loadCases);
                //#Kombination:St-Nl-Sn-Sü-Wg
                if (existingLoad.ContainsKey(ActionTyp.So))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.S, ActionTyp.So, ActionTyp.W }, ref loadCases);
                }
            }

            //#Einwirkung:Al
            if (existingLoad.ContainsKey(ActionTyp.A))
            {
                if (existingLoad.ContainsKey(ActionTyp.I) || existingLoad.ContainsKey(ActionTyp.H))
                {
                    //#Kombination:St-Al-Nl-NlDach
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.A, ActionTyp.I, ActionTyp.H }, ref loadCases);
                }
                else
                {
                    //#Kombination:St-Al
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.A }, ref loadCases);
                }

                // Either snow kind is enough, yet the array names both S and So.
                if (existingLoad.ContainsKey(ActionTyp.S) || existingLoad.ContainsKey(ActionTyp.So))
                {
                    //#Kombination:St-Al-Sn-Sü
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.A, ActionTyp.S, ActionTyp.So }, ref loadCases);
                    if (existingLoad.ContainsKey(ActionTyp.I))
                    {
                        //#Kombination:St-Al-Nl-Sn-Sü
                        AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.A, ActionTyp.I, ActionTyp.S, ActionTyp.So }, ref loadCases);
                    }

                    if (existingLoad.ContainsKey(ActionTyp.W))
                    {
                        //#Kombination:St-Al-Nl-Sn-Sü-Wg
                        AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.G, ActionTyp.A, ActionTyp.I, ActionTyp.S, ActionTyp.So, ActionTyp.W }, ref loadCases);
                    }
                }
            }
            //#Auflager
            getSupportLoadCases(existingLoad, ref loadCases);
        }
    }
}
