/*
 * Turns a list of input loads into numbered load cases and numbered load combinations, and
 * supplies the psi combination factors and partial factors they use. getLoadCases sorts each input
 * load by its LoadTyp into a group of one ActionTyp, builds the combined and single-type load
 * cases (here or in Standard_EN1995, depending on the standard), then splits any case whose groups
 * of one type come from several sources, and finally assigns ids LF1, LF2, … and labels.
 * getLoadCombination passes those load cases to the combination builder for the chosen standard
 * and renumbers the results KB1, KB2, …. Psi factors are read from a table while each group is
 * built, and Setting.SnowOver1000 chooses which snow row is used.
 */
using System;
using System.Collections.Generic;
using Melvavo.pritaro.Load;

namespace Melvavo.pritaro.LoadCases
{
    /// <summary>
    /// Holds only static helpers; Standard_EN1993 derives from it and hides getStatusCombinations
    /// with its own version, which getLoadCombination calls by class name.
    /// </summary>
    class Standard_EN1990
    {
        /// <summary>
        /// Gibt den ausgegebenen DesignCase an - EQU, STR, used in combinationsCalculation
        /// </summary>
        public enum DesignCase
        {
            /// <summary>
            /// The ordinal of each member is the row index into designValues, so the member order
            /// must match the table rows.
            /// </summary>
            equilibrium,     //EQU
            structure,       //STR: strength, not stability
        }

        /// <summary>
        /// Gibt an welche Art von LastSerie es ist, wichtig für Faktoren - permanent,variable, used in combinationsCalculation 
        /// </summary>
        public enum DesignSituation
        {
            /// <summary>
            /// The ordinals index the columns of designValues (perm, permFav, var, varFav), so
            /// reordering the members changes which factor is returned.
            /// </summary>
            permanent,              //Ständige Lasten ungünstig
            permanentFav,           //Ständige Lasten günstig
            variable,               //veränderliche Lasten ungünstig
            variableFav,            //veränderliche Lasten günstig
        }

        /// <summary>
        /// Kombinationsfaktor - i0 - Bemessungswert der Einwirkungskomposition, used in combinationsCalculation 
        /// </summary>
        public enum Psi
        {
            /// <summary>
            /// The ordinals 0, 1 and 2 select the Psi0, Psi1 and Psi2 columns of the psi table.
            /// </summary>
            i0,  //Bemessungswert der Einwirkungskomposition
            i1,  //häufige Einwirkungskomposition
            i2,  //quasi ständiger Einwirkungskomposition
        }

        /// <summary>
        /// Source of Psi Value <para/>
        /// A: Wohn- und Aufenthaltsräume - Room for living and staying<para/>
        /// B: Bürogebäude - Office buildings<para/>
        /// C: Treffpunkt von Menschen - Meeting point of people<para/>
        /// D: Kaufräume - Purchase rooms<para/>
        /// E: Lagerräume - Storage rooms<para/>
        /// F: Fahrzeuglast 30kN - Vehicle load 30kN<para/>
        /// G: Fahrzeuglast 160kN - Vehicle load 160kN<para/>
        /// H: Dachflächen - Roof surface<para/>
        /// snow Finnland: SnowFinnland<para/>
        /// snow über 1000m: SnowO1000<para/>
        /// snow unter 1000m: SnowU1000<para/>
        /// Wind: Wind<para/>
        /// Temperatur:  Temperatur<para/>
        /// </summary>
        public enum ImposedTyp
        {
            /// <summary>
            /// Each member's ordinal is its row in the psi table, so members and rows must stay in
            /// the same order; the 13 members match the 13 rows.
            /// </summary>
            A,              //Wohn- und Aufenthaltsräume
            B,              //Bürogebäude
            C,              //Treffpunkt von Menschen
            D,              //Kaufräume 
            E,              //Lagerräume
            F,              //Fahrzeuglast 30kN
            G,              //Fahrzeuglast 160kN
            H,              //Dachflächen
            snowFinnland,
            snowO1000m,     //Schneelast geographische Höhe > 1000m über Meeresspiegel
            snowU1000m,     //Schneelast geographische Höhe <= 1000m über Meeresspiegel
            wind,           //Windlast
            temperature,    //Temperatureinwirkungen
        }

        /// <summary>
        /// gibt den Wert für Psi Permanent zurück, ist gleich 1 
        /// </summary>
        /// <returns></returns>
        public static double getPsiPermanent()
        {
            // Permanent, self-weight and accidental loads all get this factor from getPsi(Psi,
            // LoadTyp), whichever Psi index is requested.
            return 1; //StäSteS, StäFH
        }

        /// <summary>
        /// gibt den PsiWert zurück 
        /// </summary>
        /// <param name="i">Psi - i0,i1,i2</param>
        /// <param name="loadTyp">LoadTyp</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public static double getPsi(Psi i, LoadTyp loadTyp)
        {
            // Both snow load types read the same row, chosen here: snowU1000m unless
            // Setting.SnowOver1000 is set, in which case snowO1000m is used; for example, Psi.i0
            // for snow gives 0.5 in the first case and 0.7 in the second.
            ImposedTyp snow = ImposedTyp.snowU1000m;
            if (Setting.SnowOver1000) { snow = ImposedTyp.snowO1000m; }
            switch (loadTyp)
            {
                case LoadTyp.permanent:
                    return getPsiPermanent();
                case LoadTyp.selfweight:
                    return getPsiPermanent();
                // The categories A to H map one to one onto the ImposedTyp member of the same name
                // and are looked up in the psi table.
                case LoadTyp.A:
                    return getPsi(i, ImposedTyp.A);
                case LoadTyp.B:
                    return getPsi(i, ImposedTyp.B);
                case LoadTyp.C:
                    return getPsi(i, ImposedTyp.C);
                case LoadTyp.D:
                    return getPsi(i, ImposedTyp.D);
                case LoadTyp.E:
                    return getPsi(i, ImposedTyp.E);
                case LoadTyp.F:
                    return getPsi(i, ImposedTyp.F);
                case LoadTyp.G:
                    return getPsi(i, ImposedTyp.G);
                case LoadTyp.H:
                    //alt nach DIN 1055-3
                    return getPsi(i, ImposedTyp.H);
                case LoadTyp.snow:
                    return getPsi(i, snow);
                case LoadTyp.snowOverhanging:
                    return getPsi(i, snow);
                case LoadTyp.wind:
                    return getPsi(i, ImposedTyp.wind);
                case LoadTyp.accidental:
                    return getPsiPermanent();
                // Any other LoadTyp throws; getLoadCaseGroup only calls this for the types that
                // getLoadCases routes into groups, and all of those are handled above.
                default:
                    throw new System.Exception("no valid LoadTyp");
            }

        }


        /// <summary>
        /// Rows follow the ImposedTyp order and columns follow the Psi order; for example,
        /// getPsi(Psi.i2, ImposedTyp.C) reads row 2, column 2 and returns 0.6, and the wind row
        /// gives 0.6, 0.2, 0.0. Row H holds zero for all three factors.
        /// </summary>
        private static double[,] psi = new double[,] 
        { //          (  Psi0  ,  Psi1   ,  Psi2  )
            { /*A*/    0.7,      0.5,     0.3 },
            { /*B*/    0.7,      0.5,     0.3 },
            { /*C*/    0.7,      0.7,     0.6 },
            { /*D*/    0.7,      0.7,     0.6 },
            { /*E*/    1.0,      0.9,     0.8 },
            { /*F*/    0.7,      0.7,     0.6 },
            { /*G*/    0.7,      0.5,     0.3 },
            { /*H*/    0,        0,       0   },
            { /*sFin*/ 0.7,      0.5,     0.2 },
            { /*sO  */ 0.7,      0.5,     0.2 },
            { /*sU*/   0.5,      0.2,     0.0 },
            { /*W    */0.6,      0.2,     0.0 },
            { /*T    */ 0.6,      0.5,     0.0 },
        };
        /// <summary>
        /// gibt den Psiwert je nach Psi i0, i1, i2 und nach ImposedTyp
        /// </summary>
        /// <param name="i">Psi i0, i1, i2</param>
        /// <param name="typ">ImposedTyp</param>
        /// <returns></returns>
        public static double getPsi(Psi i, ImposedTyp typ)
        {
            // There is no range check: an enum value outside the defined members makes the array
            // access throw IndexOutOfRangeException.
            return psi[((int)typ), ((int)i)];
        }

        /// <summary>
        /// gibt die Werte für Bemessung mit statischem Nachweis nach EN 1990:2002
        /// </summary>
        /// <param name="designCase">DesignCase</param>
        /// <param name="designSituation">DesignSituation</param>
        /// <returns></returns>

        public static double getDesignValue(DesignCase designCase, DesignSituation designSituation)
        {
            // Reads the row by DesignCase and the column by DesignSituation; for example,
            // structure with permanent gives 1.35, equilibrium with permanentFav gives 0.9, and
            // variableFav gives 0 in both rows.
            return designValues[(int)designCase, (int)designSituation];
        }
        /// <summary>
        /// Two rows (EQU, STR) by four columns, in the order of DesignSituation.
        /// </summary>
        private static double[,] designValues = new double[,]
        { //            perm    permFav  var     varFav
            { /*EQU*/   1.1,     0.9,     1.5,     0.0 },
            { /*STR*/   1.35,    1,       1.5,     0.0 },
        };



        /// <summary>
        /// gibt die LastKombination für den Standard zurück
        /// </summary>
        /// <param name="standard">Standard</param>
        /// <param name="loadCases">LoadCases</param>
        /// <returns></returns>
        public static List<StatusCombination> getLoadCombination(Standard standard, List<LoadCase> loadCases)
        {
            List<StatusCombination> combinations = new List<StatusCombination>();
            // EN1995 and B1995 share one builder, as do EN1993 with B1993 and EN1999 with B1999;
            // every other Standard value, B1990 included, falls back to the generic
            // getStatusCombinations of this class.
            switch (standard)
            {
                case Standard.EN1995:
                    Standard_EN1995.getStatusCombinations(loadCases, ref combinations);
                    break;

                case Standard.B1995:
                    Standard_EN1995.getStatusCombinations(loadCases, ref combinations);
                    break;

                case Standard.EN1993:
                    Standard_EN1993.getStatusCombinations(loadCases, ref combinations);
                    break;

                case Standard.B1993:
                    Standard_EN1993.getStatusCombinations(loadCases, ref combinations);
                    break;

                case Standard.EN1999:
                    Standard_EN1999.getStatusCombinations(loadCases, ref combinations);
                    break;

                case Standard.B1999:
                    Standard_EN1999.getStatusCombinations(loadCases, ref combinations);
                    break;

                default:
                    getStatusCombinations(loadCases, ref combinations);
                    break;
            }
            // Ids are assigned only after all combinations exist, in list order, so the order of
            // the Set calls in the builder fixes the numbering; the pre-increment makes the first
            // id KB1. Whatever Id a combination held before is replaced.
            int nr = 0;
            combinations.ForEach(combi => combi.Id = "KB" + (++nr));
            return combinations;
        }
        /// <summary>
        /// berechnet die LastKombinationen nach EN 1990
        /// </summary>
        /// <param name="loadCases">LoadCases</param>
        /// <param name="status">LastKombination</param>
        public static void getStatusCombinations(List<LoadCase> loadCases, ref List<StatusCombination> status)
        {
            // One StatusCombination is reused for every attempt. Set returns whether a combination
            // was formed, and only then is a DeepCopy stored; adding combi itself would leave
            // every list entry sharing the one object that later Set calls work on.
            StatusCombination combi = new StatusCombination();
            // The EQU, STR and accidental combinations come first, then the characteristic and
            // quasi-permanent ones; this order becomes KB1, KB2, … in getLoadCombination.
            if (combi.Set(loadCases, "", "Al+", "EQU", CombinationTyp.equilibrium, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "Al+", "STR", CombinationTyp.structure, true)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "Al+", "", "STR", CombinationTyp.accidental, true)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "Sü+Al+", "char", CombinationTyp.characteristic, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "Sü+Al+", "quasi permanent", CombinationTyp.permanent, false)) { status.Add(combi.DeepCopy()); }

            // One support combination per label; the labels match the support load case labels of
            // getSupportLoadCases without the leading underscore, with ',first' or ',second' where
            // getLabel appends a source name.
            if (combi.Set(loadCases, "", "", "permanentLoad", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "imposedLoad", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "imposedRoofLoad", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "snowLoad", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "snowOverhanging", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "wind,first", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "wind,second", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "accidentalLoad", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "total,first", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "total,second", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
            if (combi.Set(loadCases, "", "", "total", CombinationTyp.support, false)) { status.Add(combi.DeepCopy()); }
        }

        /// <summary>
        /// gibt die LastFälle zurück
        /// </summary>
        /// <param name="standard">Standard</param>
        /// <param name="inputLoads">Last</param>
        /// <returns></returns>
        public static List<LoadCase> getLoadCases(Standard standard, List<InputLoad> inputLoads)
        {
            // Collects the input loads per ActionTyp. Each key holds one LoadCaseGroup per input
            // load, in input order; types without any input load get no key, and later steps test
            // for that with ContainsKey.
            Dictionary<ActionTyp, LoadCaseGroups> existingLoad = new Dictionary<ActionTyp, LoadCaseGroups>();
            inputLoads.ForEach(inputLoad =>
            {
                switch (inputLoad.Name)
                {
                    // Permanent and self-weight loads both become G, categories A to G become I,
                    // and H stays on its own; LoadTyp values not listed here are dropped without
                    // an error.
                    case LoadTyp.permanent:
                    case LoadTyp.selfweight:
                        AddExistingLoad(ActionTyp.G, inputLoad, existingLoad);
                        break;
                    case LoadTyp.A:
                    case LoadTyp.B:
                    case LoadTyp.C:
                    case LoadTyp.D:
                    case LoadTyp.E:
                    case LoadTyp.F:
                    case LoadTyp.G:
                        AddExistingLoad(ActionTyp.I, inputLoad, existingLoad);
                        break;
                    case LoadTyp.H:
                        AddExistingLoad(ActionTyp.H, inputLoad, existingLoad);
                        break;
                    case LoadTyp.snow:
                        AddExistingLoad(ActionTyp.S, inputLoad, existingLoad);
                        break;
                    case LoadTyp.snowOverhanging:
                        AddExistingLoad(ActionTyp.So, inputLoad, existingLoad);
                        break;
                    case LoadTyp.wind:
                        AddExistingLoad(ActionTyp.W, inputLoad, existingLoad);
                        break;
                    case LoadTyp.accidental:
                        AddExistingLoad(ActionTyp.A, inputLoad, existingLoad);
                        break;
                    default:
                        break;
                }
            });

            List<LoadCase> loadCases = new List<LoadCase>();
            // Only EN1995 and B1995 use their own base load cases; B1990 and every other standard
            // use getBaseLoadCases of this class.
            switch (standard)
            {
                case Standard.B1990:
                    getBaseLoadCases(existingLoad, ref loadCases);
                    break;
                case Standard.EN1995:
                    Standard_EN1995.getBaseLoadCases(existingLoad, ref loadCases);
                    break;
                case Standard.B1995:
                    Standard_EN1995.getBaseLoadCases(existingLoad, ref loadCases);
                    break;

                default:
                    getBaseLoadCases(existingLoad, ref loadCases);
                    break;
            }

            // Records every (type, source) pair that matched in the split below; only the keys are
            // read, and the value is always true.
            Dictionary<Tuple<ActionTyp, Source>, bool> multiLoads = new Dictionary<Tuple<ActionTyp, Source>, bool>();
            // Splits the load cases so that no case mixes groups of one type from different
            // sources. The whole list is rebuilt for each source and each type. Example with
            // groups [G, W(s0), W(s1)]: the s0 pass for W yields [G, W(s0)] plus a copy of the
            // original case; the s1 pass leaves the first case unchanged and cuts the copy down to
            // [G, W(s1)].
            foreach (Source source in (Source[])Enum.GetValues(typeof(Source)))
            {
                foreach (ActionTyp actionTyp in (ActionTyp[])Enum.GetValues(typeof(ActionTyp)))
                {
                    List<LoadCase> lcs = new List<LoadCase>();
                    foreach (LoadCase lc in loadCases)
                    {
                        // source1To2 marks that this case holds a group of the current type and
                        // source. isLoadAfterSource1To2 is set only when a group of the same type
                        // but another source comes after such a group in the group order.
                        bool source1To2 = false;
                        bool isLoadAfterSource1To2 = false;
                        LoadCase lcNew = new LoadCase();
                        LoadCaseGroups lcgs = new LoadCaseGroups();
                        lcNew.Label = lc.Label;
                        foreach (LoadCaseGroup lcg in lc.LoadGroups.Groups)
                        {
                            // Groups of other types are deep-copied unchanged; groups of this type
                            // from another source are left out of the filtered list.
                            if (lcg.Typ == actionTyp)
                            {
                                if (lcg.Source == source)
                                {
                                    lcgs.Groups.Add(lcg.DeepCopy());
                                    source1To2 = true;
                                    multiLoads[new Tuple<ActionTyp, Source>(lcg.Typ, source)] = true;
                                }
                                else
                                {
                                    if (source1To2)
                                    {
                                        isLoadAfterSource1To2 = true;
                                    }
                                }
                            }
                            else
                            {
                                lcgs.Groups.Add(lcg.DeepCopy());
                            }
                        }

                        // Without a match the original LoadGroups object is reused rather than
                        // copied, so the new case shares it with the old one.
                        if (source1To2)
                        {
                            lcNew.LoadGroups = lcgs;
                        }
                        else
                        {
                            lcNew.LoadGroups = lc.LoadGroups;
                        }
                        lcs.Add(lcNew);

                        // The unfiltered copy lets a later source pass extract its own groups. It
                        // is skipped in the pass of the last Source value, which is found by
                        // comparing the enum with the member count minus one, so this test relies
                        // on Source members being numbered 0, 1, 2, ….
                        if (isLoadAfterSource1To2 && source != (Source)Enum.GetNames(typeof(Source)).Length - 1)
                        {
                            lcs.Add(lc.DeepCopy());
                        }
                    }
                    // The next pass works on the list just built, so cases split in earlier passes
                    // are split further.
                    loadCases = lcs;
                }
            }

            int nr = 1;
            List<ActionTyp> multiLoadsGroups = new List<ActionTyp>();
            // A type counts as multi-source when its groups matched in more than one source; for
            // example, W with two sources is listed and G with one is not. Only listed types get a
            // source suffix in getLabel.
            foreach (ActionTyp actionTyp in (ActionTyp[])Enum.GetValues(typeof(ActionTyp)))
            {
                int count = 0;
                foreach (KeyValuePair<Tuple<ActionTyp, Source>, bool> lc in multiLoads)
                {
                    if (lc.Key.Item1 == actionTyp) { count++; }
                }
                if (count > 1) { multiLoadsGroups.Add(actionTyp); }
            }
            // Ids run LF1, LF2, … in the final list order. Labels are rebuilt here because the
            // labels copied during the split still describe the unsplit content.
            foreach (LoadCase loadCase in loadCases)
            {
                loadCase.Id = "LF" + nr;
                loadCase.Label = getLabel(multiLoadsGroups, loadCase);
                nr++;
            }

            return loadCases;
        }

        /// <summary>
        /// berechnet die Labels für die LastFälle
        /// </summary>
        /// <param name="multiLoadsGroups">Lastfälle welche 2-mal vorhanden sind</param>
        /// <param name="loadCase">Lastfälle</param>
        /// <returns></returns>
        private static string getLabel(List<ActionTyp> multiLoadsGroups, LoadCase loadCase)
        {
            string plus = "";
            string label = "";
            // Two modes: labels that begin with an underscore (the fixed labels from
            // getSupportLoadCases) keep their text without the underscore, and all other labels
            // are rebuilt from the groups as type names joined by ' + '.
            loadCase.LoadGroups.Groups.ForEach(group =>
                            {
                                if (loadCase.Label.StartsWith("_"))
                                {
                                    // label is reassigned for every group, so only the last group
                                    // decides whether a ',<source>' suffix is added; for example,
                                    // '_wind' whose last group is of multi-source type W becomes
                                    // 'wind,<source of that group>'.
                                    label = loadCase.Label.Remove(0, 1);
                                    if (multiLoadsGroups.Contains(group.Typ))
                                    {
                                        label += "," + group.Source;
                                    }

                                }
                                else
                                {
                                    // Each group contributes its type name, plus ',<source>' for
                                    // multi-source types, and a part already contained in the
                                    // label is skipped so that repeated groups of one type appear
                                    // once.
                                    string l = plus + group.Typ;
                                    if (multiLoadsGroups.Contains(group.Typ))
                                    {
                                        l += "," + group.Source;
                                    }
                                    if (!label.Contains(l))
                                    {
                                        // Catches the second group of the first type: it builds '
                                        // + G', which Contains does not find in the bare 'G'.
                                        // Example with groups [G, G, I]: 'G', then skipped, then
                                        // 'G + I'.
                                        if (label != group.Typ.ToString())
                                        {
                                            label += l;
                                            plus = " + ";
                                        }
                                    }
                                }
                            });
            return label;
        }



        /// <summary>
        /// fügt eine normale Last hinzu
        /// </summary>
        /// <param name="actionTyp">LastTyp</param>
        /// <param name="load">Last</param>
        /// <param name="existingLoad">LastGruppen</param>
        private static void AddExistingLoad(ActionTyp actionTyp, InputLoad load, Dictionary<ActionTyp, LoadCaseGroups> existingLoad)
        {
            // Creates the group list the first time a type is used; later loads of the same type
            // are appended in input order.
            if (!existingLoad.ContainsKey(actionTyp))
            {
                existingLoad[actionTyp] = new LoadCaseGroups();
            }
            existingLoad[actionTyp].Groups.Add(getLoadCaseGroup(actionTyp, load));
        }

        /// <summary>
        /// fügt eine Last mit viele Anordnungsmöglichkeiten hinzu
        /// </summary>
        /// <param name="actionTyp">LastTyp</param>
        /// <param name="load">Last</param>
        /// <returns></returns>
        private static LoadCaseGroup getLoadCaseGroup(ActionTyp actionTyp, InputLoad load)
        {
            LoadCaseGroup lcg = new LoadCaseGroup();
            lcg.LoadId = load.Id;
            lcg.Typ = actionTyp;
            lcg.Psi0 = getPsi(Psi.i0, load.Name);
            lcg.Psi1 = getPsi(Psi.i1, load.Name);
            lcg.Psi2 = getPsi(Psi.i2, load.Name);

            // Only concentrated loads carry Variations; every other input load gets false.
            if (load is InputConcentratedLoad loadC)
            {
                lcg.Variations = loadC.Variations;
            }
            else
            {
                lcg.Variations = false;
            }

            // The input load's Group becomes the Source on which getLoadCases later splits the
            // load cases.
            lcg.Source = load.Group;

            return lcg;
        }

        /// <summary>
        /// fügt einen Lastfall hinzu, wenn in der Last der LastTyp beinhaltet war
        /// </summary>
        /// <param name="existingLoad">Last</param>
        /// <param name="actionTyp">LastTyp</param>
        /// <param name="loadCases">LastFälle</param>
        /// <param name="defLabel">Label</param>
        public static void AddLoadCase(Dictionary<ActionTyp, LoadCaseGroups> existingLoad, ActionTyp[] actionTyp, ref List<LoadCase> loadCases, string defLabel = "")
        {
            // Types absent from existingLoad are skipped, so the label lists only the present
            // types in the given order; for example, [G, I, S, W] with only G and W present gives
            // 'G + W'.
            LoadCaseGroups groups = new LoadCaseGroups();
            string plus = "";
            string label = "";
            foreach (ActionTyp actionT in actionTyp)
            {
                AddLabelAndValue(existingLoad, actionT, ref plus, ref label, ref groups);
            }

            // A non-empty defLabel replaces the built label entirely; the support cases pass
            // underscore-prefixed labels here so that getLabel keeps them.
            if (defLabel != "")
            {
                label = defLabel;
            }

            // No case is added when none of the requested types has loads.
            if (groups.Groups.Count > 0)
            {
                LoadCase loadCase = new LoadCase();
                loadCase.Label = label;
                loadCase.LoadGroups = groups;
                loadCases.Add(loadCase);
            }
        }

        /// <summary>
        /// fügt die verschiedene Last zusammen und gibt ein Label und den Wert zurück
        /// </summary>
        /// <param name="existingLoad">vorhandene Last</param>
        /// <param name="actionTyp">LastTyp</param>
        /// <param name="plus">Label +</param>
        /// <param name="label">Label</param>
        /// <param name="value">Wert</param>
        private static void AddLabelAndValue(Dictionary<ActionTyp, LoadCaseGroups> existingLoad, ActionTyp actionTyp, ref string plus, ref string label, ref LoadCaseGroups value)
        {
            // The group objects themselves are added, not copies, so every load case built from
            // the same existingLoad shares them until the split in getLoadCases deep-copies them.
            if (existingLoad.ContainsKey(actionTyp))
            {
                label += plus + actionTyp;
                plus = " + ";
                foreach (LoadCaseGroup lg in existingLoad[actionTyp].Groups)
                {
                    value.Groups.Add(lg);
                }
            }
        }

        /// <summary>
        /// alte Kombinationsregeln DIN1055Teil
        /// </summary>
        /// <param name="existingLoad"></param>
        /// <param name="loadCases"></param>
        public static void getBaseLoadCases(Dictionary<ActionTyp, LoadCaseGroups> existingLoad, ref List<LoadCase> loadCases)
        {
            // With roof loads H, a case G + I + H is built, and with accidental loads A as well,
            // also G + A + I + H; H takes part in no later combined case.
            if (existingLoad.ContainsKey(ActionTyp.H))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.H }, ref loadCases);
                if (existingLoad.ContainsKey(ActionTyp.A))
                {
                    AddLoadCase(existingLoad,
                                   new ActionTyp[] { ActionTyp.G, ActionTyp.A, ActionTyp.I, ActionTyp.H }, ref loadCases);
                }
            }
            // The main case of G, I, S and W is built if any of them is present; overhanging snow
            // So and accidental A each add one more case that includes them. Example: with only G
            // and W present this gives 'G + W', followed by '_permanentLoad', '_wind' and
            // '_total'.
            if (existingLoad.ContainsKey(ActionTyp.G) || existingLoad.ContainsKey(ActionTyp.I) || existingLoad.ContainsKey(ActionTyp.S) || existingLoad.ContainsKey(ActionTyp.W))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.S, ActionTyp.W }, ref loadCases);
            }
            if (existingLoad.ContainsKey(ActionTyp.So))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.G, ActionTyp.I, ActionTyp.S, ActionTyp.So, ActionTyp.W }, ref loadCases);
            }
            if (existingLoad.ContainsKey(ActionTyp.A))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.G, ActionTyp.A, ActionTyp.I, ActionTyp.S, ActionTyp.So, ActionTyp.W }, ref loadCases);
            }
            // The single-type support cases always follow the combined ones, so their LF numbers
            // come last.
            getSupportLoadCases(existingLoad, ref loadCases);
        }

        /// <summary>
        /// LastFälle mit einzelnen LastTypen
        /// </summary>
        /// <param name="existingLoad"></param>
        /// <param name="loadCases"></param>
        public static void getSupportLoadCases(Dictionary<ActionTyp, LoadCaseGroups> existingLoad, ref List<LoadCase> loadCases)
        {
            // The underscore-prefixed labels mark these cases for getLabel, which keeps their text
            // instead of rebuilding it; the same words without the underscore appear as labels in
            // getStatusCombinations.
            if (existingLoad.ContainsKey(ActionTyp.G))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.G }, ref loadCases, "_permanentLoad");
            }
            if (existingLoad.ContainsKey(ActionTyp.I))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.I }, ref loadCases, "_imposedLoad");
            }
            if (existingLoad.ContainsKey(ActionTyp.H))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.H }, ref loadCases, "_imposedRoofLoad");
            }
            if (existingLoad.ContainsKey(ActionTyp.S))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.S }, ref loadCases, "_snowLoad");
            }
            if (existingLoad.ContainsKey(ActionTyp.So))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.So }, ref loadCases, "_snowOverhanging");
            }
            if (existingLoad.ContainsKey(ActionTyp.W))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.W }, ref loadCases, "_wind");
            }
            if (existingLoad.ContainsKey(ActionTyp.A))
            {
                AddLoadCase(existingLoad,
                    new ActionTyp[] { ActionTyp.A }, ref loadCases, "_accidentalLoad");
            }
            // The total case gathers all seven types and is added whenever at least one load was
            // grouped.
            AddLoadCase(existingLoad,
                new ActionTyp[] { ActionTyp.G, ActionTyp.A, ActionTyp.I, ActionTyp.H, ActionTyp.S, ActionTyp.So, ActionTyp.W }, ref loadCases, "_total");
        }
    }

   

    
}
