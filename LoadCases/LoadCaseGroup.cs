/*
 * Describes the load groups of a load case. Each LoadCaseGroup ties load ids to an action type,
 * the combination factors psi0 to psi2, a variations flag and a source, and LoadCaseGroups holds
 * the ordered list. Both types write XML with numbers formatted through Setting.fmt. The Pritaro
 * output first merges groups of the same action type, keeping wind groups apart by source, and
 * then each merged group writes its own Gruppe element.
 */
using System;
using System.Collections.Generic;

namespace Melvavo.pritaro.LoadCases
{
    using Load;

    [Serializable]
    public class LoadCaseGroup
    {
        //Properties
        public string LoadId { get; set; } = "";
        public ActionTyp Typ { get; set; }
        /// <summary>
        /// The combination factors default to 1 and are written out only for types other than G and
        /// P.
        /// </summary>
        public double Psi0 { get; set; } = 1;
        public double Psi1 { get; set; } = 1;
        public double Psi2 { get; set; } = 1;
        public bool Variations { get; set; }
        public Source Source { get; set; }

        //Constructor
        public LoadCaseGroup() { }


        //XML
        public string GetXml()
        {
            string xmlStr = "";
            // G and P groups write empty Psi and Variations attributes, whatever values are
            // stored.
            if (Typ == ActionTyp.G || Typ == ActionTyp.P)
            {
                xmlStr = string.Format(Setting.fmt, "<Groups Typ=\"{0}\" LoadId=\"{1}\" Psi0=\"\" Psi1=\"\" Psi2=\"\" Variations=\"\" Source=\"{2}\"/>",
                                        TypConvert.ToActionTyp.Key(Typ), LoadId, TypConvert.ToSource.Key(Source));
            }
            else
            {
                xmlStr = string.Format(Setting.fmt, "<Groups Typ=\"{0}\" LoadId=\"{1}\" Psi0=\"{2}\" Psi1=\"{3}\" Psi2=\"{4}\" Variations=\"{5}\" Source=\"{6}\"/>",
                                        TypConvert.ToActionTyp.Key(Typ), LoadId, Psi0, Psi1, Psi2, TypConvert.ToBool.Key(Variations), TypConvert.ToSource.Key(Source));
            }
            return xmlStr;
        }
        public string GetXmlPritaro()
        {
            string xmlStr = "";
            string type = Translation.Text(Setting.lg, TypConvert.ToActionTyp.Key(Typ));
            // Wind groups get fixed labels chosen by source in place of the translated type name;
            // a wind group with any other source keeps the translated name.
            if (Typ == ActionTyp.W && Source == Source.first) type = "Wind Grp.1";
            else if (Typ == ActionTyp.W && Source == Source.second) type = "Wind Grp.2";
            // G writes an empty Lastwechsel attribute and P omits it. All other types write the
            // factors with one decimal, so Psi0 = 1 appears as "1.0", and they write the
            // variations flag as translated text.
            if (Typ == ActionTyp.G)
            {
                xmlStr = string.Format(Setting.fmt, "<Gruppe WirkungsArt=\"{0}\" Lasten=\"{1}\" psi0=\"\" psi1=\"\" psi2=\"\" Lastwechsel=\"\" />",
                                        type, LoadId);
            }
            else if (Typ == ActionTyp.P)
            {
                xmlStr = string.Format(Setting.fmt, "<Gruppe WirkungsArt=\"{0}\" Lasten=\"{1}\" psi0=\"\" psi1=\"\" psi2=\"\" />",
                                        type, LoadId);
            }
            else
            {
                xmlStr = string.Format(Setting.fmt, "<Gruppe WirkungsArt=\"{0}\" Lasten=\"{1}\" Lastwechsel=\"{5}\" psi0=\"{2:F1}\" psi1=\"{3:F1}\" psi2=\"{4:F1}\" />",
                                        type, LoadId, Psi0, Psi1, Psi2,
                                        Translation.Text(Setting.lg, TypConvert.ToBool.Key(Variations))
                                        );
            }
            return xmlStr;
        }

        //proofs and deepcopy
        public bool FieldEquals(LoadCaseGroup obj)
        {
            if (obj == null) return false;
            if (obj.Typ != this.Typ) return false;
            if (obj.LoadId != this.LoadId) return false;
            if (obj.Psi0 != this.Psi0) return false;
            if (obj.Psi1 != this.Psi1) return false;
            if (obj.Psi2 != this.Psi2) return false;
            if (obj.Variations != this.Variations) return false;
            if (obj.Source != this.Source) return false;
            return true;
        }
        public LoadCaseGroup DeepCopy()
        {
            // A shallow clone is enough because every property is a string, enum, double or bool.
            return (LoadCaseGroup)this.MemberwiseClone();
        }
    }


    [Serializable]
    public class LoadCaseGroups
    {
        //Properties
        public String Loads { get; set; } = "Dummy";
        /// <summary>
        /// Public field; its order matters because FieldEquals compares the groups index by index.
        /// </summary>
        public List<LoadCaseGroup> Groups = new List<LoadCaseGroup>();

        //Constructor
        public LoadCaseGroups() { }

        //XML
        public String GetXml()
        {
            String xmlStr = string.Format("<LoadGroups Loads=\"" + Loads + "\">");
            this.Groups.ForEach(Group =>
            {
                xmlStr += Group.GetXml();
            });
            xmlStr += string.Format("</LoadGroups>");
            return xmlStr;
        }
        public String GetXmlPritaro()
        {
            var tempGroups = new List<LoadCaseGroup>();
            // Visits every pair of action type and source in enum order. Non-wind groups are
            // gathered only on the Source.first pass, whatever their own source, so each is
            // counted once; wind groups are gathered per source. The first match is copied with
            // its factors and flags, and later matches only add their LoadId. Example: G "L1", G
            // "L2" and W first "L3" give a G group with Lasten "L1,L2" and a wind group "L3", and
            // the psi values of L2 are dropped.
            var allTypes = (ActionTyp[])Enum.GetValues(typeof(ActionTyp));
            foreach (ActionTyp type in allTypes)
            foreach (Source source in (Source[])Enum.GetValues(typeof(Source)))
            {
                var localGroup = new LoadCaseGroup();
                this.Groups.ForEach(Group =>
                {
                    if (Group.Typ == type && (type == ActionTyp.W ? Group.Source == source : source == Source.first))
                    {
                        // If the copied group's LoadId is empty, the test stays true and the next
                        // match replaces it; a pair that collects no id is not written.
                        if (localGroup.LoadId == "") localGroup = Group.DeepCopy();
                        else localGroup.LoadId = localGroup.LoadId + "," + Group.LoadId;
                    }
                });
                if (localGroup.LoadId != "")
                {
                    tempGroups.Add(localGroup);
                }
            }
            String xmlStr = string.Format("<Gruppen Lasten=\"" + Loads + "\">");
            tempGroups.ForEach(Group =>
            {
                xmlStr += Group.GetXmlPritaro();
            });
            xmlStr += string.Format("</Gruppen>");
            return xmlStr;
        }

        //proofs and deepcopy
        public bool ContainsTyp(ActionTyp typ)
        {
            foreach (var item in Groups)
            {
                if (item.Typ == typ) return true;
            }
            return false;
        }

        public bool FieldEquals(LoadCaseGroups obj)
        {
            if (obj == null) return false;
            if (obj.Loads != this.Loads) return false;
            // Groups must match in count and in order, so the same groups in a different order
            // compare unequal.
            if (obj.Groups.Count != this.Groups.Count) return false;
            for (var i = 0; i < obj.Groups.Count; i++)
            {
                if (!obj.Groups[i].FieldEquals(this.Groups[i])) return false;
            }
            return true;
        }
        public LoadCaseGroups DeepCopy()
        {
            var newLoadCaseGroups = (LoadCaseGroups)this.MemberwiseClone();
            newLoadCaseGroups.Groups = new List<LoadCaseGroup>();
            foreach (var item in this.Groups)
            {
                newLoadCaseGroups.Groups.Add(item.DeepCopy());
            }
            return newLoadCaseGroups;
        }
    }
}
