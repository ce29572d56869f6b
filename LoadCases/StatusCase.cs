/*
 * Models design combination states and writes them as XML in two forms: English element names via
 * GetXml, and German element names with translated text via GetXmlPritaro. A StatusCase holds
 * StatusCombinations; each combination's LoadCases container holds StatusLoadCase entries, and
 * each of those lists StatusLoad entries that carry an action role and partial factors.
 * StatusCombination.Set builds a combination by filtering load cases against must and mustNot
 * token strings and attaching a fixed permanent, lead and accompanying load template to each
 * match. Each level offers FieldEquals for ordered member-by-member comparison and a DeepCopy that
 * rebuilds nested lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvavo.pritaro.Load;
using Melvavo.pritaro.Status;

namespace Melvavo.pritaro.LoadCases
{
    [Serializable]
    public class StatusCase
    {

        public string Id { get; set; }

        public Scenario Scenario { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// Combinations are written and compared in list order.
        /// </summary>
        public List<StatusCombination> Combinations = new List<StatusCombination>() { };

        public string GetXml()
        {
            // Label is escaped for XML, and Scenario is written as its TypConvert.ToScenario key.
            String xmlStr = String.Format("<StatusCase Id=\"{0}\" Scenario=\"{1}\" Label=\"{2}\">", Id, TypConvert.ToScenario.Key(Scenario), System.Security.SecurityElement.Escape(Label));
            Combinations.ForEach(delegate (StatusCombination Combination)
            {
                xmlStr = xmlStr + Combination.GetXml();
            });
            xmlStr = xmlStr + String.Format("</StatusCase>");
            return xmlStr;
        }

        /// <summary>
        /// Same structure as GetXml but with German element names; the scenario key and the label
        /// are translated for Setting.lg before the label is escaped.
        /// </summary>
        public string GetXmlPritaro()
        {
            String xmlStr = String.Format("<Zustand Name=\"{0}\" Typ=\"{1}\" Bezeichnung=\"{2}\"><Kombinationen>", Id, Translation.Text(Setting.lg, TypConvert.ToScenario.Key(Scenario)), System.Security.SecurityElement.Escape(Translation.Text(Setting.lg, Label)));
            Combinations.ForEach(delegate (StatusCombination Combination)
            {
                xmlStr = xmlStr + Combination.GetXmlPritaro();
            });
            xmlStr = xmlStr + String.Format("</Kombinationen></Zustand>");
            return xmlStr;
        }

        /// <summary>
        /// Combinations are compared index by index, so the same combinations in a different order
        /// count as unequal; a null argument returns false.
        /// </summary>
        public bool FieldEquals(StatusCase obj)
        {

            if (obj == null)
            {
                return false;
            }
            if (obj.Id != Id || obj.Scenario != Scenario || obj.Label != Label)
            {
                return false;
            }

            // The count check comes first so the indexed loop cannot run past this list.
            if (obj.Combinations.Count != Combinations.Count)
            {
                return false;
            }
            for (int i = 0; i < obj.Combinations.Count; i++)
            {
                if (!(obj.Combinations[i].FieldEquals(this.Combinations[i])))
                {
                    return false;
                }
            }

            return true;
        }

        public StatusCase DeepCopy()
        {
            // MemberwiseClone shares the list reference, so Combinations is replaced with a fresh
            // list of copies before returning.
            StatusCase other = (StatusCase)this.MemberwiseClone();
            other.Combinations = new List<StatusCombination>() { };
            foreach (var Case in this.Combinations)
            {
                other.Combinations.Add(Case.DeepCopy());
            }
            return other;
        }
    }

    [Serializable]
    public class StatusCombination
    {
        /// <summary>
        /// Set never assigns Id, so it keeps its value across reuse, "" for a new instance.
        /// </summary>
        public string Id { get; set; } = "";

        public string Label = "";

        public CombinationTyp CombiTyp;

        /// <summary>
        /// Null means the shear-force attribute is left out of both XML forms.
        /// </summary>
        public bool? ShearForceReduction;

        /// <summary>
        /// Set writes "all", or "node" for equilibrium and support types.
        /// </summary>
        public string Scope = "";

        public string Standard = "";

        /// <summary>
        /// Set writes "u" for creep, characteristic, instantaneous, net-final and permanent types,
        /// "off" for support, and "" otherwise.
        /// </summary>
        public string AssociatedValues = "";

        public StatusLoadCases LoadCases = new StatusLoadCases();

        public StatusCombination() { }
        /// <summary>
        /// Runs Set right away and discards its boolean result, so an instance that matched nothing
        /// ends with an empty load-case list.
        /// </summary>
        public StatusCombination(List<LoadCase> loadCases, string must, string mustNot, string lbl, CombinationTyp cT, bool shearForceReduction, string standard = "")
        {
            Set(loadCases, must, mustNot, lbl, cT, shearForceReduction, standard);
        }

        /// <summary>
        /// Resets the combination and refills it from loadCases, returning true only if at least
        /// one load case matched. Tokens in must are removed as a case's groups cover them; a case
        /// passes only when must is reduced to "" and none of its groups is named in mustNot.
        /// </summary>
        public bool Set(List<LoadCase> loadCases, string must, string mustNot, string lbl, CombinationTyp cT, bool? shearForceReduction = null, string standard = "")
        {

            // Cleared so that reusing one instance across templates does not keep earlier matches.
            this.LoadCases.ListLoadCases.Clear();
            Label = lbl;
            CombiTyp = cT;
            ShearForceReduction = shearForceReduction;
            Scope = "all";
            AssociatedValues = "";

            if (cT == CombinationTyp.equilibrium | cT == CombinationTyp.support)
            {
                Scope = "node";
            }
            if (cT == CombinationTyp.charCreep | cT == CombinationTyp.characteristic | cT == CombinationTyp.instantaneous | cT == CombinationTyp.netfinal | cT == CombinationTyp.permanent)
            {
                AssociatedValues = "u";
            } else if (cT == CombinationTyp.support)
            {
                AssociatedValues = "off";
            }
            this.Standard = standard;

            // This template is shared by all matches: only its Id changes per match, and a deep
            // copy is stored each time.
            StatusLoadCase statusLoadCase = new StatusLoadCase();


            // EQU and STR take partial factors from Standard_EN1990.getDesignValue. The permanent
            // load gets an unfavourable (GammaSup) and a favourable (GammaInv) value; the lead
            // load gets only GammaSup.
            if (cT == CombinationTyp.equilibrium)
            {
                StatusLoad statusLoad1 = new StatusLoad();
                statusLoad1.Typ = ActionCombination.permanent;
                statusLoad1.GammaSup = Standard_EN1990.getDesignValue(Standard_EN1990.DesignCase.equilibrium, Standard_EN1990.DesignSituation.permanent);
                statusLoad1.GammaInv = Standard_EN1990.getDesignValue(Standard_EN1990.DesignCase.equilibrium, Standard_EN1990.DesignSituation.permanentFav);

                statusLoadCase.Loads.Add(statusLoad1);
                StatusLoad statusLoad2 = new StatusLoad();
                statusLoad2.Typ = ActionCombination.lead;
                statusLoad2.GammaSup = Standard_EN1990.getDesignValue(Standard_EN1990.DesignCase.equilibrium, Standard_EN1990.DesignSituation.variable);
                statusLoadCase.Loads.Add(statusLoad2);
            }
            else if (cT == CombinationTyp.structure)
            {
                StatusLoad statusLoad1 = new StatusLoad();
                statusLoad1.Typ = ActionCombination.permanent;
                statusLoad1.GammaSup = Standard_EN1990.getDesignValue(Standard_EN1990.DesignCase.structure, Standard_EN1990.DesignSituation.permanent);
                statusLoad1.GammaInv = Standard_EN1990.getDesignValue(Standard_EN1990.DesignCase.structure, Standard_EN1990.DesignSituation.permanentFav);
                statusLoadCase.Loads.Add(statusLoad1);
                StatusLoad statusLoad2 = new StatusLoad();
                statusLoad2.Typ = ActionCombination.lead;
                statusLoad2.GammaSup = Standard_EN1990.getDesignValue(Standard_EN1990.DesignCase.structure, Standard_EN1990.DesignSituation.variable);
                statusLoadCase.Loads.Add(statusLoad2);
            }
            else
            {
                // All other types, including accidental, characteristic and support, use factors
                // of 1; the lead load's GammaInv stays 0.
                StatusLoad statusLoad1 = new StatusLoad();
                statusLoad1.Typ = ActionCombination.permanent;
                statusLoad1.GammaSup = 1;
                statusLoad1.GammaInv = 1;
                statusLoadCase.Loads.Add(statusLoad1);
                StatusLoad statusLoad2 = new StatusLoad();
                statusLoad2.Typ = ActionCombination.lead;
                statusLoad2.GammaSup = 1;
                statusLoadCase.Loads.Add(statusLoad2);
            }
            // The accompanying load gets no factors, so both stay 0 and are left out of the XML.
            StatusLoad statusLoad3 = new StatusLoad();
            statusLoad3.Typ = ActionCombination.accompanying;
            statusLoadCase.Loads.Add(statusLoad3);


            loadCases.ForEach(delegate (LoadCase loadCase)
            {
                // Each load case starts from the full must string, and tokens are stripped as its
                // groups match.
                String test = must;
                bool addCase = true;

                // Labels containing these keywords ("wind" also covers "wind,first", "total" also
                // covers "total,first"), and every support combination, skip the group tokens.
                // Such a case is added only when its label equals lbl and must is empty, so lbl
                // "STR" never picks up a case labelled "total".
                if (loadCase.Label.Contains("permanentLoad")
                    | loadCase.Label.Contains("imposedLoad")
                    | loadCase.Label.Contains("imposedRoofLoad")
                    | loadCase.Label.Contains("snowLoad")
                    | loadCase.Label.Contains("snowOverhanging")
                    | loadCase.Label.Contains("wind")
                    | loadCase.Label.Contains("accidentalLoad")
                    | loadCase.Label.Contains("total")
                    | cT == CombinationTyp.support)
                {

                    if (loadCase.Label != lbl)
                    {
                        addCase = false;
                    }
                }
                else {
                    // Each group can veto the case through mustNot and strips the must tokens it
                    // satisfies; a group of any other kind leaves both unchanged.
                    for (int i = 0; i < loadCase.LoadGroups.Groups.Count; i++)
                    {

                        if (loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.G)
                        {
                            // A G group excludes the case when mustNot names "St+".
                            if (mustNot.Contains("St+"))
                            {
                                addCase = false;
                            }
                            test = test.Replace("St+", "");
                        }
                        else if (loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.I | loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.H)
                        {
                            if (mustNot.Contains("Nl+"))
                            {
                                addCase = false;
                            }
                            test = test.Replace("Nl+", "");
                            test = test.Replace("Nl|S|Sü", "");
                        }
                        else if (loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.S)
                        {
                            if (mustNot.Contains("Sn+"))
                            {
                                addCase = false;
                            }
                            // S and So each remove both snow tokens, so must "Sn+Sü+" is met by
                            // either one; the veto checks only the token for the group's own kind.
                            test = test.Replace("Sn+", "");
                            test = test.Replace("Sü+", "");
                            test = test.Replace("Nl|S|Sü", "");
                        }
                        else if (loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.So)
                        {
                            if (mustNot.Contains("Sü+"))
                            {
                                addCase = false;
                            }
                            test = test.Replace("Sn+", "");
                            test = test.Replace("Sü+", "");
                            test = test.Replace("Nl|S|Sü", "");
                        }
                        else if (loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.W && loadCase.LoadGroups.Groups[i].Source == Source.first)
                        {
                            // Wind is split by Source: the veto tells first and second apart, but
                            // either source removes both wind tokens.
                            if (mustNot.Contains("Wg1+"))
                            {
                                addCase = false;
                            }
                            test = test.Replace("Wg1+", "");
                            test = test.Replace("Wg2+", "");
                        }
                        else if (loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.W && loadCase.LoadGroups.Groups[i].Source == Source.second)
                        {
                            if (mustNot.Contains("Wg2+"))
                            {
                                addCase = false;
                            }
                            test = test.Replace("Wg1+", "");
                            test = test.Replace("Wg2+", "");
                        }
                        else if (loadCase.LoadGroups.Groups[i].Typ == Melvavo.pritaro.Load.ActionTyp.A)
                        {
                            if (mustNot.Contains("Al+"))
                            {
                                addCase = false;
                            }
                            // Trace for must "St+" and mustNot "Nl+Sn+Sü+Wg1+Wg2+Al+": groups G
                            // and A reduce test to "", but the A group finds "Al+" in mustNot, so
                            // the case is rejected.
                            test = test.Replace("Al+", "");
                        }
                    }
                }


                // Both conditions are needed: every must token covered and no veto raised.
                if ((test == "") & addCase)
                {
                    // The template's Id is overwritten, then a deep copy is stored so later
                    // matches do not change this entry.
                    statusLoadCase.Id = loadCase.Id;
                    this.LoadCases.ListLoadCases.Add(statusLoadCase.DeepCopy());
                }
            });

            if (this.LoadCases.ListLoadCases.Count > 0)
            {
                return true;
            }
            return false;
        }

        public string GetXml()
        {
            // Label is escaped, and CombiTyp is written through TypConvert.ToCombinationType.
            // Scope is always written; Standard and AssociatedValues only when they are not empty.
            String xmlStr = String.Format("<Combinations Id=\"{0}\" Label=\"{1}\" CombiTyp=\"{2}\"", Id, System.Security.SecurityElement.Escape(Label), TypConvert.ToCombinationType.Key(CombiTyp));
            if (ShearForceReduction != null)
            {
                xmlStr = xmlStr + String.Format(" ShearForceReduction=\"" + TypConvert.ToBool0.Key(ShearForceReduction) + "\"");
            }
            xmlStr = xmlStr + String.Format(" Scope=\"" + Scope + "\"");
            xmlStr = xmlStr + String.Format((this.Standard == "" ? "" : " Standard=\"" + this.Standard + "\"") + (AssociatedValues == "" ? "" : " AssociatedValues=\"" + AssociatedValues + "\"") + ">" + this.LoadCases.GetXml() + "</Combinations>");
            return xmlStr;
        }
        public string GetXmlPritaro()
        {
            var label = Translation.Text(Setting.lg, Label);
            // The suffix is added only for EC5 combinations whose translated label is exactly
            // "Langzeitkombination", so it depends on the translation for Setting.lg.
            if (this.Standard == "EC5" && label == "Langzeitkombination")
            {
                label += " (Quasi-ständig)";
            }
            // The attribute order differs from GetXml: Norm comes before Querkraftreduktion, and
            // scope and associated values are translated.
            String xmlStr = String.Format("<Kombination Name=\"{0}\" Bezeichnung=\"{1}\" Typ=\"{2}\"", Id, System.Security.SecurityElement.Escape(label), Translation.Text(Setting.lg, TypConvert.ToCombinationType.Key(CombiTyp)));
            xmlStr = xmlStr + String.Format((this.Standard == "" ? "" : " Norm=\"" + this.Standard + "\""));
            if (ShearForceReduction != null)
            {
                xmlStr += String.Format(" Querkraftreduktion=\"" + Translation.Text(Setting.lg, TypConvert.ToBool0.Key(ShearForceReduction)) + "\"");
            }
            xmlStr = xmlStr + String.Format(" Umfang=\"" + Translation.Text(Setting.lg, Scope) + "\"");
            xmlStr = xmlStr + String.Format((AssociatedValues == "" ? "" : " ZugehörigeWerte=\"" + Translation.Text(Setting.lg, AssociatedValues) + "\"") + ">" + this.LoadCases.GetXmlPritaro() + "</Kombination>");
            return xmlStr;
        }

        /// <summary>
        /// A null argument returns false; all scalar members must match before LoadCases is
        /// compared.
        /// </summary>
        public bool FieldEquals(StatusCombination obj)
        {

            if (obj == null)
            {
                return false;
            }
            if ((obj.Id == Id) && (obj.Label == Label) && (obj.CombiTyp == CombiTyp) && (obj.ShearForceReduction == ShearForceReduction) && (obj.Scope == Scope) && (obj.Standard == this.Standard) && (obj.AssociatedValues == AssociatedValues))
            {
                return obj.LoadCases.FieldEquals(this.LoadCases);
            }
            else
            {
                return false;
            }


        }

        public StatusCombination DeepCopy()
        {
            StatusCombination other = (StatusCombination)this.MemberwiseClone();
            // LoadCases is deep-copied because MemberwiseClone would leave both combinations
            // sharing it, and Set clears that container.
            other.LoadCases = this.LoadCases.DeepCopy();
            return other;
        }
    }

    [Serializable]
    public class StatusLoad
    {
        public ActionCombination Typ { get; set; }

        /// <summary>
        /// Unfavourable partial factor; 0 means unset and is not written.
        /// </summary>
        public double GammaSup { get; set; }

        /// <summary>
        /// Favourable partial factor, written as the GammaInf attribute; 0 is likewise left out.
        /// </summary>
        public double GammaInv { get; set; }

        public string GetXml()
        {
            // Zero factors are dropped, so a load with both factors 0, such as the accompanying
            // load from Set, yields only Typ. Non-zero values are formatted with Setting.fmt.
            String xmlStr = String.Format("<Loads Typ=\"{0}\"" + (GammaSup == 0 ? "" : String.Format(Setting.fmt, " GammaSup=\"{0}\"", GammaSup)) + (GammaInv == 0 ? "" : String.Format(Setting.fmt, " GammaInf=\"{0}\"", GammaInv)) + "/>", TypConvert.ToActionCombination.Key(Typ));

            return xmlStr;
        }
        public string GetXmlPritaro()
        {
            // German form: the action role key is translated for Setting.lg, while the factor
            // attribute names stay unchanged.
            String xmlStr = String.Format("<Last Einwirkung=\"{0}\""+ (GammaSup == 0 ? "" : String.Format(Setting.fmt, " GammaSup=\"{0}\"", GammaSup)) + (GammaInv == 0 ? "" : String.Format(Setting.fmt, " GammaInf=\"{0}\"", GammaInv)) + " />", Translation.Text(Setting.lg, TypConvert.ToActionCombination.Key(Typ)));

            return xmlStr;
        }

        public bool FieldEquals(StatusLoad obj)
        {

            if (obj == null)
            {
                return false;
            }
            // The doubles are compared exactly, so values match only when stored identically.
            return ((obj.Typ == Typ) && (obj.GammaSup == GammaSup) && (obj.GammaInv == GammaInv));
        }

        public StatusLoad DeepCopy()
        {
            // MemberwiseClone alone is used; the class has no list to rebuild.
            StatusLoad other = (StatusLoad)this.MemberwiseClone();
            return other;
        }
    }

    [Serializable]
    public class StatusLoadCase
    {
        public string Id { get; set; }

        /// <summary>
        /// The loads keep the permanent, lead, accompanying order set by Set, and FieldEquals
        /// depends on that order.
        /// </summary>
        public List<StatusLoad> Loads = new List<StatusLoad>() { };

        public string GetXml()
        {
            String xmlStr = String.Format("<ListLoadCases Id=\"" + Id + "\">");
            Loads.ForEach(delegate (StatusLoad load)
            {
                xmlStr = xmlStr + load.GetXml();
            });
            xmlStr = xmlStr + String.Format("</ListLoadCases>");
            return xmlStr;
        }

        public string GetXmlPritaro()
        {
            String xmlStr = String.Format("<Lastfall Name=\"" + Id + "\"><Lasten>");
            Loads.ForEach(delegate (StatusLoad load)
            {
                xmlStr = xmlStr + load.GetXmlPritaro();
            });
            xmlStr = xmlStr + String.Format("</Lasten></Lastfall>");
            return xmlStr;
        }

        /// <summary>
        /// Compares Id, then the loads pairwise in order; a null argument returns false.
        /// </summary>
        public bool FieldEquals(StatusLoadCase obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.Id != Id)
            {
                return false;
            }
            if (obj.Loads.Count != Loads.Count)
            {
                return false;
            }
            for (int i = 0; i < obj.Loads.Count; i++)
            {
                if (!(obj.Loads[i].FieldEquals(this.Loads[i])))
                {
                    return false;
                }
            }
            return true;
        }

        public StatusLoadCase DeepCopy()
        {
            StatusLoadCase other = (StatusLoadCase)this.MemberwiseClone();
            // Loads gets a fresh list of copies, because Set reuses one template instance and
            // changes its Id for each match.
            other.Loads = new List<StatusLoad>() { };
            foreach (var load in this.Loads)
            {
                other.Loads.Add(load.DeepCopy());
            }
            return other;
        }
    }
}
