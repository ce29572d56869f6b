/*
 * Fills a load from an XML element's attributes: Id and Typ are required, a missing Label becomes
 * empty and a missing Group gives Source.first.
 */
namespace Melvavo.pritaro.LoadCases
{
    using Load;
    using System.Xml;

    partial class InputXml
    {
        /// <summary>
        /// reads Id, Label, Typ and Group of a &lt;Load&gt;
        /// </summary>
        static void GetBasics<T>(XmlNode node, ref T load) where T : InputLoad, new()
        {
            // A null load is created here, so the caller's ref variable then holds it.
            load ??= new T();
            string group = node.Attributes.GetNamedItem("Group")?.Value;
            load.setLoad(node.Attributes.GetNamedItem("Id").Value,
                         node.Attributes.GetNamedItem("Label")?.Value ?? "",
                         TypConvert.ToLoadTyp.Typ(node.Attributes.GetNamedItem("Typ").Value),
                         group == null ? Source.first : TypConvert.ToSource.Typ(group));
        }
    }
}
