/*
 * Holds a labelled, ordered list of load cases. It renders the list as XML in two element
 * vocabularies, compares it field by field with another set, and produces an independent copy,
 * delegating each item to the matching StatusLoadCase method.
 */
namespace Melvavo.pritaro.LoadCases;

[Serializable]
public class StatusLoadCases
{
    public string Label
    {
        get;
        set;
    } = "Dummy";


    public List<StatusLoadCase> ListLoadCases = new();

    public string GetXml()
    {
        // The label is XML-escaped before it goes into the attribute, so quotes or angle brackets
        // in it do not break the element; child elements follow in list order.
        var xmlStr = string.Format("<LoadCases Label=\"{0}\">", System.Security.SecurityElement.Escape(Label));
        ListLoadCases.ForEach(ListLoadCase => { xmlStr += ListLoadCase.GetXml(); });
        xmlStr += string.Format("</LoadCases>");
        return xmlStr;
    }
    public string GetXmlPritaro()
    {
        var xmlStr = string.Format("<Lastfälle Lastfälle=\"{0}\">", System.Security.SecurityElement.Escape(Label));
        ListLoadCases.ForEach(ListLoadCase => { xmlStr += ListLoadCase.GetXmlPritaro(); });
        xmlStr += string.Format("</Lastfälle>");
        return xmlStr;
    }

    /// <summary>
    /// Order matters: the same items at different positions compare unequal, and a null argument
    /// gives false.
    /// </summary>
    public bool FieldEquals(StatusLoadCases obj)
    {
        if (obj == null)
            return false;
        if (obj.Label != Label)
            return false;
        if (obj.ListLoadCases.Count != ListLoadCases.Count)
            return false;
        for (var i = 0; i < obj.ListLoadCases.Count; i++)
        {
            if (!obj.ListLoadCases[i].FieldEquals(ListLoadCases[i]))
                return false;
        }
        return true;
    }

    public StatusLoadCases DeepCopy()
    {
        // MemberwiseClone alone would leave both objects sharing one list, so the list is replaced
        // and filled with per-item deep copies.
        var tmp = (StatusLoadCases)MemberwiseClone();
        // do not copy the reference but instantiate a new object
        tmp.ListLoadCases = new List<StatusLoadCase>();
        // Insert copies in the list
        foreach (var lc in ListLoadCases)
        {
            tmp.ListLoadCases.Add(lc.DeepCopy());
        }
        return tmp;
    }
}
