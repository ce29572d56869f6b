/*
 * Holds one load case, an Id and a Label plus its load groups, and writes it in two XML forms.
 * GetXml keeps the stored label, while GetXmlPritaro rewrites and translates it into a Lastfall
 * element. FieldEquals and DeepCopy both descend into LoadGroups, so LoadGroups must be set before
 * any of the four methods is called.
 */
namespace Melvavo.pritaro.LoadCases
{
    using Load;
    using System;

    [Serializable]
    public class LoadCase
    {
        //Properties
        public string Id { get; set; } = "";
        public string Label { get; set; } = "";

        //SubClass
        public LoadCaseGroups LoadGroups { set; get; }

        //Constructor
        public LoadCase() { }
        public LoadCase(string id, string label)
        {
            this.Id = id;
            this.Label = label;
        }

        //XML
        public string GetXml()
        {
            return string.Format($"<LoadCase Id=\"{Id}\" Label=\"{System.Security.SecurityElement.Escape(Label)}\">{LoadGroups.GetXml()}</LoadCase>");
        }
        public string GetXmlPritaro()
        {
            string label = Label;
            label = label.Replace("So", "Sü");
            label = label.Replace("W,first", "Wg1");
            label = label.Replace("W,second", "Wg2");
            label = label.Replace("wind,first", "Windlasten Grp.1");
            label = label.Replace("wind,second", "Windlasten Grp.2");
            label = label.Replace("I", "Q");
            label = label.Replace("H", "Q");
            label = label.Replace("imposedRoofLoad", "imposedLoad");
            return string.Format($"<Lastfall Name=\"{Id}\" Bezeichnung=\"{System.Security.SecurityElement.Escape(Translation.Text(Setting.lg, label))}\">{LoadGroups.GetXmlPritaro()}</Lastfall>");
        }

        //proofs and deepcopy
        public bool FieldEquals(LoadCase obj)
        {
            if (obj == null) return false;
            return obj.Id == this.Id && obj.Label == this.Label && obj.LoadGroups.FieldEquals(this.LoadGroups);
        }
        public LoadCase DeepCopy()
        {
            // MemberwiseClone shares the LoadGroups instance, so it is replaced with a copy to
            // keep edits on the clone away from the original.
            var newLoadCase = (LoadCase)this.MemberwiseClone();
            newLoadCase.LoadGroups = this.LoadGroups.DeepCopy();
            return newLoadCase;
        }
    }
}
