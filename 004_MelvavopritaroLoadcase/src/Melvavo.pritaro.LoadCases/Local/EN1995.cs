using System.Collections.Generic;
using Melvavo.pritaro.Load;

namespace Melvavo.pritaro.LoadCases
{
    class Standard_EN1995 : Standard_EN1990
    {

        public static void getStatusCombinations(List<LoadCase> loadCases, ref List<StatusCombination> status)
        {
            StatusCombination c = new StatusCombination();

            // Ständig und vorübergehend
            if (c.Set(loadCases, "", "Al+", "EQU", CombinationTyp.equilibrium, false))
            {
                status.Add(c.DeepCopy());
            }
            // Ständig und vorübergehend (nach EC5)
            if (c.Set(loadCases, "St+", "Nl+Sn+Sü+Wg1+Wg2+Al+", "STR", CombinationTyp.structure, true, "EC5"))
            {
                status.Add(c.DeepCopy());
            }
            if (Setting.SnowOver1000)
            {
                // Schneelast über 1000m
                if (c.Set(loadCases, "Nl|S|Sü", "Wg1+Wg2+Al+", "STR", CombinationTyp.structure, true, "EC5"))
                {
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
                    status.Add(c.DeepCopy());
                }
            }
            // Windböenmaximum
            if (c.Set(loadCases, "Wg1+Wg2+", "Al+", "STR", CombinationTyp.structure, true))
            {
                status.Add(c.DeepCopy());
            }
            // außergewöhnlich
            if (c.Set(loadCases, "Al+", "", "STR", CombinationTyp.accidental, true))
            {
                status.Add(c.DeepCopy());
            }
            //Charakteristisch (Kriechen)
            if (c.Set(loadCases, "", "Sü+Al+", "char_creep", CombinationTyp.charCreep, false))
            {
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
                status.Add(c.DeepCopy());
            }

        }
        /// <summary>
        /// Grundkombination
        /// </summary>
        public new static void getBaseLoadCases(Dictionary<ActionTyp, LoadCaseGroups> existingLoad, ref List<LoadCase> loadCases)
        {
            //#Kombination:St
            if (existingLoad.ContainsKey(ActionTyp.structuralSelfweight))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight }, ref loadCases);
            }
            //#Kombination:St-Nl
            if (existingLoad.ContainsKey(ActionTyp.imposedLoad))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.imposedLoad }, ref loadCases);
            }
            //#Kombination:St-Nl-NlDach
            if (existingLoad.ContainsKey(ActionTyp.imposedRoofLoad))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.imposedLoad, ActionTyp.imposedRoofLoad }, ref loadCases);
            }
            //#Kombination:St-Sn
            if (existingLoad.ContainsKey(ActionTyp.snowLoad))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.snowLoad }, ref loadCases);
            }
            //#Kombination:St-Sü
            if (existingLoad.ContainsKey(ActionTyp.snowOverhanging))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.snowOverhanging }, ref loadCases);
                //#Kombination:St-Nl-Sü
                if (existingLoad.ContainsKey(ActionTyp.imposedLoad))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.imposedLoad, ActionTyp.snowOverhanging }, ref loadCases);
                }
                //#Kombination:St-Sn-Sü
                if (existingLoad.ContainsKey(ActionTyp.snowLoad))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.snowLoad, ActionTyp.snowOverhanging }, ref loadCases);
                }
            }


            if (existingLoad.ContainsKey(ActionTyp.imposedLoad) && existingLoad.ContainsKey(ActionTyp.snowLoad))
            { 
                //#Kombination:St-Nl-Sn
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.imposedLoad, ActionTyp.snowLoad }, ref loadCases);
                //#Kombination:St-Nl-Sn-Sü
                if (existingLoad.ContainsKey(ActionTyp.snowOverhanging))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.imposedLoad, ActionTyp.snowLoad, ActionTyp.snowOverhanging }, ref loadCases);
                }
            }

            //#Kombination:St-Nl-Sn-Wg
            if (existingLoad.ContainsKey(ActionTyp.windLoad))
            {
                AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.imposedLoad, ActionTyp.snowLoad, ActionTyp.windLoad }, ref loadCases);
                //#Kombination:St-Nl-Sn-Sü-Wg
                if (existingLoad.ContainsKey(ActionTyp.snowOverhanging))
                {
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.imposedLoad, ActionTyp.snowLoad, ActionTyp.snowOverhanging, ActionTyp.windLoad }, ref loadCases);
                }
            }

            //#Einwirkung:Al
            if (existingLoad.ContainsKey(ActionTyp.accidentalLoad))
            {
                if (existingLoad.ContainsKey(ActionTyp.imposedLoad) || existingLoad.ContainsKey(ActionTyp.imposedRoofLoad))
                {
                    //#Kombination:St-Al-Nl-NlDach
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.accidentalLoad, ActionTyp.imposedLoad, ActionTyp.imposedRoofLoad }, ref loadCases);
                }
                else
                {
                    //#Kombination:St-Al
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.accidentalLoad }, ref loadCases);
                }

                if (existingLoad.ContainsKey(ActionTyp.snowLoad) || existingLoad.ContainsKey(ActionTyp.snowOverhanging))
                {
                    //#Kombination:St-Al-Sn-Sü
                    AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.accidentalLoad, ActionTyp.snowLoad, ActionTyp.snowOverhanging }, ref loadCases);
                    if (existingLoad.ContainsKey(ActionTyp.imposedLoad))
                    {
                        //#Kombination:St-Al-Nl-Sn-Sü
                        AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.accidentalLoad, ActionTyp.imposedLoad, ActionTyp.snowLoad, ActionTyp.snowOverhanging }, ref loadCases);
                    }

                    if (existingLoad.ContainsKey(ActionTyp.windLoad))
                    {
                        //#Kombination:St-Al-Nl-Sn-Sü-Wg
                        AddLoadCase(existingLoad, new ActionTyp[] { ActionTyp.structuralSelfweight, ActionTyp.accidentalLoad, ActionTyp.imposedLoad, ActionTyp.snowLoad, ActionTyp.snowOverhanging, ActionTyp.windLoad }, ref loadCases);
                    }
                }
            }
            //#Auflager
            getSupportLoadCases(existingLoad, ref loadCases);
        }
    }
}
