using System.Xml;
using Melvavo.pritaro.Load;

namespace Melvavo.pritaro.LoadCases
{
    public partial class InputPritaroXml
    {
        /// <summary>
        /// reads Name, Bezeichnung, Typ and Gruppe of a &lt;Last&gt;; a "Nutzlast" takes its LoadTyp from the category (A … H)
        /// </summary>
        private static void GetBasics<T>(XmlNode node, string category, ref T load) where T : InputLoad, new()
        {
            // Callers pass null (basics mode) or an already built subclass. Only null is replaced.
            load ??= new T();
            string typ = Translation.Key(node.Attributes.GetNamedItem("Typ").Value);
            string? group = node.Attributes.GetNamedItem("Gruppe")?.Value;
            load.setLoad(node.Attributes.GetNamedItem("Name").Value,
                         Translation.Key(node.Attributes.GetNamedItem("Bezeichnung")?.Value ?? ""),
                         TypConvert.ToLoadTyp.Typ(typ == "imposed" ? category : typ),
                         group == null ? Source.first : TypConvert.ToSource.Typ(Translation.Key(group)));
        }
    }
}
