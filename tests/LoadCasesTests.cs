/*
 * Drives Actions from each input it reads (the JSON sample, pritaro XML, English XML, a
 * JsonDocument and objects built in code) and checks the XML, pritaro XML and JSON it writes. Most
 * tests load a sample through Samples.Read, change one node, build Actions and query the output
 * with XPath. Labels joins the values of the attributes an XPath selects with '|', in document
 * order. The path must end in attributes, or Cast fails. JsonWith hands the 'pritaro' object of
 * the JSON sample to a change and returns the edited text.
 */
using System.Text.Json.Nodes;
using System.Xml;
using Melvavo.pritaro.Load;
using Melvavo.pritaro.LoadCases;
using Melvavo.pritaro.Status;
using Xunit;

public class LoadCasesTests
{
    static XmlDocument Xml(string text)
    {
        var document = new XmlDocument();
        document.LoadXml(text);
        return document;
    }

    static string Labels(XmlDocument document, string xpath) =>
        string.Join("|", document.SelectNodes(xpath)!.Cast<XmlAttribute>().Select(a => a.Value));

    static string JsonWith(Action<JsonNode> change)
    {
        var input = JsonNode.Parse(Samples.Read("loadcases.json"))!;
        change(input["pritaro"]!);
        return input.ToJsonString();
    }

    [Fact]
    public void JsonInputGivesLoadCasesAndCombinations()
    {
        var actions = new Actions(Samples.Read("loadcases.json"));

        var xml = Xml(actions.GetXmlStr());
        // The sample has two wind groups, so the combined, wind and total load cases come twice,
        // told apart by ',first' and ',second'.
        Assert.Equal("G + I + S + W,first|G + I + S + W,second|permanentLoad|imposedLoad|snowLoad|wind,first|wind,second|total,first|total,second",
                     Labels(xml, "//LoadCase/@Label"));
        Assert.Equal("fire", xml.SelectSingleNode("//StatusCase[@Id='Z2']/@Scenario")!.Value);
        var eq = xml.SelectSingleNode("//StatusCase[@Id='Z1']/Combinations[@Id='KB1']")!;
        Assert.Equal("EQU", eq.Attributes!["Label"]!.Value);
        // Reads the Gamma attributes of the first listed load case in document order: EQU of Z1
        // gives 1.1, 0.9 and 1.5, and STR on the next line gives 1.35, 1 and 1.5.
        Assert.Equal("1.1|0.9|1.5", Labels(xml, "//StatusCase[@Id='Z1']/Combinations[@Id='KB1']/LoadCases/ListLoadCases[1]/Loads/@*[starts-with(name(), 'Gamma')]"));
        Assert.Equal("1.35|1|1.5", Labels(xml, "//StatusCase[@Id='Z1']/Combinations[@Label='STR']/LoadCases/ListLoadCases[1]/Loads/@*[starts-with(name(), 'Gamma')]"));
        // position() <= 5 keeps only the first five combinations of Z2, so later ones do not enter
        // the comparison.
        Assert.Equal("EQU|STR|char|quasi permanent|permanentLoad", Labels(xml, "//StatusCase[@Id='Z2']/Combinations[position() <= 5]/@Label"));

        var pritaro = Xml(actions.GetXmlStrPritaro());
        // Written as pritaro XML, the same actions get German labels and group types, and the two
        // wind groups are named Grp.1 and Grp.2.
        var lf1 = pritaro.SelectSingleNode("/pritaro/Lastfälle/Lastfall[@Name='LF1']")!;
        Assert.Equal("G + Q + S + Wg1", lf1.Attributes!["Bezeichnung"]!.Value);
        Assert.Equal("Ständig|Nutzlast|Schnee|Wind Grp.1", Labels(pritaro, "/pritaro/Lastfälle/Lastfall[@Name='LF1']/Gruppen/Gruppe/@WirkungsArt"));
        Assert.Equal("0.7|0.5|0.3", Labels(pritaro, "//Lastfall[@Name='LF1']//Gruppe[@WirkungsArt='Nutzlast']/@*[starts-with(name(), 'psi')]"));
        Assert.Equal("0.5|0.2|0.0", Labels(pritaro, "//Lastfall[@Name='LF1']//Gruppe[@WirkungsArt='Schnee']/@*[starts-with(name(), 'psi')]"));
        Assert.Equal("0.6|0.2|0.0", Labels(pritaro, "//Lastfall[@Name='LF1']//Gruppe[@WirkungsArt='Wind Grp.1']/@*[starts-with(name(), 'psi')]"));
    }

    [Fact]
    public void OwnJsonOutputIsReadBack()
    {
        var actions = new Actions(Samples.Read("loadcases.json"));

        var readBack = new Actions(actions.GetJsonStr());

        // FieldEquals compares the actions read from the written JSON with the originals, and Z2's
        // fire scenario must survive the round trip.
        Assert.True(actions.FieldEquals(readBack));
        Assert.Equal("fire", Xml(readBack.GetXmlStr()).SelectSingleNode("//StatusCase[@Id='Z2']/@Scenario")!.Value);
    }

    [Theory]
    [InlineData("Id", "Z9")]
    [InlineData("Scenario", "fire")]
    [InlineData("AssociatedValues", "u")]
    public void ReadBackWithAnotherStatusFieldIsNotEqual(string field, string value)
    {
        var actions = new Actions(Samples.Read("loadcases.json"));
        var json = JsonNode.Parse(actions.GetJsonStr())!;
        var status = json["pritaro"]!["LoadCases"]!["StatusCases"]!["StatusCase"]![0]!;
        (field == "AssociatedValues" ? status["Combinations"]![0]! : status)[field] = value;

        Assert.False(actions.FieldEquals(new Actions(json.ToJsonString())));
    }

    [Fact]
    public void LabelsWithMarkupCharactersStayWellFormed()
    {
        var json = JsonNode.Parse(new Actions(JsonWith(p => p["Statuses"]!["Status"]![0]!["Label"] = "A & B")).GetJsonStr())!;
        // The ampersand, quotes and angle brackets come in through JSON and must be escaped in
        // both XML outputs, or LoadXml in Xml throws before the assertions run.
        json["pritaro"]!["LoadCases"]!["StatusCases"]!["StatusCase"]![0]!["Combinations"]![0]!["LoadCases"]!["Label"] = "\"<1>\"";
        var actions = new Actions(json.ToJsonString());

        var xml = Xml(actions.GetXmlStr());
        Assert.Equal("A & B", xml.SelectSingleNode("//StatusCase[@Id='Z1']/@Label")!.Value);
        Assert.Equal("\"<1>\"", xml.SelectSingleNode("//StatusCase[@Id='Z1']/Combinations[@Id='KB1']/LoadCases/@Label")!.Value);
        Assert.Equal("A & B", Xml(actions.GetXmlStrPritaro()).SelectSingleNode("//Zustand[@Name='Z1']/@Bezeichnung")!.Value);
    }

    [Fact]
    public void StandardGivenWithAJsonDocumentIsUsed()
    {
        // A standard passed along with a JsonDocument must give the same XML as the same standard
        // written into the JSON text.
        var actions = new Actions(System.Text.Json.JsonDocument.Parse(Samples.Read("loadcases.json")), Standard.EN1993);

        Assert.Equal(new Actions(JsonWith(p => p["Standard"] = "EN1993")).GetXmlStr(), actions.GetXmlStr());
    }

    [Fact]
    public void ObjectsInCodeGiveLoadCases()
    {
        var statuses = new List<InputStatus> { new("Z1", Scenario.cold, "normal") };
        var loads = new List<InputLoad>
        {
            new InputActionEffect("L1", "self weight", LoadTyp.selfweight, -100, 0, 0, 0, 0, 0),
            new InputConcentratedLoad("L2", "1", "office", LoadTyp.B, 10, "2.5"),
            new InputForce("L3", "wind", LoadTyp.wind, 3, 0),
        };

        var xml = Xml(new Actions(statuses, loads, Standard.EN1990).GetXmlStr());

        // a single wind group is not told apart by ",first"
        Assert.Equal("G + I + W|permanentLoad|imposedLoad|wind|total", Labels(xml, "//LoadCase/@Label"));
        // One status with a self weight, a category B imposed load and one wind force gives these
        // seven combinations.
        Assert.Equal("EQU|STR|char|quasi permanent|permanentLoad|imposedLoad|total", Labels(xml, "//StatusCase/Combinations/@Label"));
    }

    [Fact]
    public void LoadsKeepTheInfluenceTheyAreGiven()
    {
        // The last constructor argument, and the last setLoad argument, set Influence; both
        // InputLineLoad constructors are checked.
        Assert.True(new InputConcentratedLoad("L2", "1", "office", LoadTyp.B, 10, "2.5", Source.first, true).Influence);
        Assert.True(new InputLineLoad("L3", "1", "snow", LoadTyp.snow, 2, "0", "infinite", Source.first, true).Influence);
        Assert.True(new InputLineLoad("L3", "1", "snow", LoadTyp.snow, 2, 3, "0", "infinite", Source.first, true).Influence);
        var load = new InputConcentratedLoad();
        load.setLoad("1", 10, "2.5", true);
        Assert.True(load.Influence);
    }

    [Theory]
    [InlineData("EN1990", "ShearForceReduction=\"off\"|Label=\"quasi permanent\"", "Label=\"freq\"")]
    [InlineData("EN1993", "Label=\"freq\" CombiTyp=\"frequent\" Scope=\"all\">", "ShearForceReduction")]
    [InlineData("EN1995", "Label=\"G + I\"|Label=\"char_creep\"|Standard=\"EC5\"", "Label=\"freq\"")]
    [InlineData("EN1999", "Label=\"freq\" CombiTyp=\"frequent\" Scope=\"all\">", "ShearForceReduction")]
    public void EachStandardWritesItsCombinations(string standard, string contained, string absent)
    {
        // Each standard is checked for the fragments its XML must contain, split at '|', and one
        // it must not contain; EN1995, for example, adds char_creep and Standard="EC5", and EN1993
        // has no ShearForceReduction.
        var xml = new Actions(JsonWith(p => p["Standard"] = standard)).GetXmlStr();

        foreach (var text in contained.Split('|'))
            Assert.Contains(text, xml);
        Assert.DoesNotContain(absent, xml);
    }

    [Fact]
    public void PritaroXmlIsWrittenInTheLanguageLastAskedFor()
    {
        var actions = new Actions(Samples.Read("loadcases.json"));

        actions.GetXmlStr(Language.en);
        // GetXmlStr(Language.en) leaves its language on the actions, so the later GetXmlStrPritaro
        // call writes English group types and labels.
        var pritaro = actions.GetXmlStrPritaro();

        Assert.Contains("WirkungsArt=\"permanent\"", pritaro);
        Assert.Contains("Bezeichnung=\"equilibrium\"", pritaro);
        Assert.DoesNotContain("Ständig", pritaro);
    }

    [Theory]
    [InlineData("Statuses", "no valid status present")]
    [InlineData("Loads", "no valid loads present")]
    [InlineData("Standard", "Converter failed, no Key found")]
    public void BadJsonInputEndsInLoadCasesException(string property, string message)
    {
        string input = JsonWith(p =>
        {
            // An unknown standard, or a removed Statuses or Loads object, must end in
            // LoadCasesException with its own message.
            if (property == "Standard") p["Standard"] = "EN9999";
            else p.AsObject().Remove(property);
        });

        var exception = Assert.Throws<LoadCasesException>(() => new Actions(input));

        Assert.Equal(message, exception.Message);
    }

    [Fact]
    public void PritaroXmlInputGivesLoadCasesAndCombinations()
    {
        var xml = Xml(new Actions(Samples.Read("loadcases-pritaro.xml")).GetXmlStrPritaro());

        // Pritaro XML input keeps its German labels, and each total load case is named after the
        // wind group it leaves out.
        Assert.Equal("G + Q + S + Wg1|G + Q + S + Wg2|Ständige Lasten|Nutzlasten|Schneelasten|Windlasten Grp.1|Windlasten Grp.2|Gesamtlast ohne Wg2|Gesamtlast ohne Wg1",
                     Labels(xml, "/pritaro/Lastfälle/Lastfall/@Bezeichnung"));
        Assert.Equal("L1|L2|L3|L4", Labels(xml, "/pritaro/Lastfälle/Lastfall[@Name='LF1']/Gruppen/Gruppe/@Lasten"));
        Assert.Equal("Normal|Brand", Labels(xml, "/pritaro/Zustände/Zustand/@Typ"));
        Assert.Equal(11, xml.SelectNodes("/pritaro/Zustände/Zustand[@Name='Z2']/Kombinationen/Kombination")!.Count);
    }

    [Fact]
    public void PritaroXmlEarthPressureStaysEarthPressure()
    {
        var input = Xml(Samples.Read("loadcases-pritaro.xml"));
        var l3 = input.SelectSingleNode("/pritaro/Lasten/Last[@Name='L3']")!;
        // Art set to Erddruck, together with an Ort element, must make the load at index 2, which
        // is L3, an InputEarthPressure.
        l3.SelectSingleNode("Art")!.InnerText = "Erddruck";
        l3.AppendChild(input.CreateElement("Ort"))!.InnerText = "links";

        Assert.IsType<InputEarthPressure>(InputPritaroXml.Loads(input)[2]);
    }

    [Fact]
    public void PritaroXmlKeepsTheTwoWindGroupsOfALoadCaseApart()
    {
        var json = JsonNode.Parse(new Actions(Samples.Read("loadcases.json")).GetJsonStr())!;
        var loadCases = json["pritaro"]!["LoadCases"]!["LoadCases"]!["LoadCase"]!.AsArray();
        // Copies the fourth group of the second load case into the first, and the test expects it
        // to be written as Wind Grp.2 beside Grp.1 in LF1.
        loadCases[0]!["LoadGroups"]!["Groups"]!.AsArray().Add(loadCases[1]!["LoadGroups"]!["Groups"]![3]!.DeepClone());

        var xml = Xml(new Actions(json.ToJsonString()).GetXmlStrPritaro());

        Assert.Equal("Ständig|Nutzlast|Schnee|Wind Grp.1|Wind Grp.2", Labels(xml, "//Lastfall[@Name='LF1']//Gruppe/@WirkungsArt"));
        Assert.Equal("L1|L2|L3|L4|L5", Labels(xml, "//Lastfall[@Name='LF1']//Gruppe/@Lasten"));
    }

    [Fact]
    public void EnglishXmlInputGivesLoadCasesAndCombinations()
    {
        var xml = Xml(new Actions(Samples.Read("loadcases.xml")).GetXmlStr());

        Assert.Equal("G + I + S + W|permanentLoad|imposedLoad|snowLoad|wind|total", Labels(xml, "//LoadCase/@Label"));
        // the concentrated load L2 is read with its size
        Assert.Equal("L1|L2|L3|L4", Labels(xml, "//LoadCase[@Id='LF1']//Groups/@LoadId"));
        Assert.Equal("EQU|STR|char|freq|quasi permanent|permanentLoad|imposedLoad|snowLoad|total", Labels(xml, "//StatusCase/Combinations/@Label"));
    }

    [Theory]
    [InlineData("loadcases-pritaro.xml", "/pritaro/AblaufParam/Lastfälle/Über1000", "Ein", "/pritaro/Nachweis/@Name")]
    [InlineData("loadcases.xml", "/pritaro/Loads/Over1000", "on", "/pritaro/Standard")]
    public void SnowOver1000SwitchesEN1995ToItsSnowCombination(string sample, string switchPath, string on, string standardPath)
    {
        var input = Xml(Samples.Read(sample));
        // The standard sits in Nachweis/@Name in pritaro XML and in a Standard element in English
        // XML; InnerText on the attribute sets its value.
        input.SelectSingleNode(standardPath)!.InnerText = "EN1995";
        var below = Xml(new Actions(input.OuterXml).GetXmlStr());
        // With the snow switch on, the snow psi0 rises from 0.5 to 0.7, and the second STR
        // combination of the first status lists LF2, LF3 and LF4 instead of LF2 alone.
        input.SelectSingleNode(switchPath)!.InnerText = on;
        var above = Xml(new Actions(input.OuterXml).GetXmlStr());

        const string secondStr = "//StatusCase[1]/Combinations[@Label='STR'][2]/LoadCases/ListLoadCases/@Id";
        Assert.Equal("0.5", below.SelectSingleNode("//Groups[@Typ='snow']/@Psi0")!.Value);
        Assert.Equal("LF2", Labels(below, secondStr));
        Assert.Equal("0.7", above.SelectSingleNode("//Groups[@Typ='snow']/@Psi0")!.Value);
        Assert.Equal("LF2|LF3|LF4", Labels(above, secondStr));
    }

    [Fact]
    public void ImposedLoadTakesItsCategory()
    {
        var input = Xml(Samples.Read("loadcases-pritaro.xml"));
        // Category C must change the imposed group's psi values to 0.7, 0.7 and 0.6; GetBasics in
        // InputPritaroXml gives a load of type imposed its LoadTyp from a category.
        input.SelectSingleNode("/pritaro/AblaufParam/Lastfälle/Kategorie")!.InnerText = "C";

        var xml = Xml(new Actions(input).GetXmlStrPritaro());

        Assert.Equal("0.7|0.7|0.6", Labels(xml, "//Lastfall[@Name='LF1']//Gruppe[@WirkungsArt='Nutzlast']/@*[starts-with(name(), 'psi')]"));
    }

    [Theory]
    [InlineData("loadcases-pritaro.xml", "/pritaro/Lasten/Last[@Name='L2']/Art")]
    [InlineData("loadcases.xml", "/pritaro/Loads/Load[@Id='L2']/Size")]
    public void LoadOfNoKnownShapeIsLeftOut(string sample, string shapePath)
    {
        var input = Xml(Samples.Read(sample));
        var shape = input.SelectSingleNode(shapePath)!;
        // Removing the element that gives L2 its shape (Art in pritaro XML, Size in English XML)
        // drops L2 from LF1 without an exception.
        shape.ParentNode!.RemoveChild(shape);

        var xml = Xml(new Actions(input).GetXmlStr());

        Assert.Equal("L1|L3|L4", Labels(xml, "//LoadCase[@Id='LF1']//Groups/@LoadId"));
    }

    [Theory]
    [InlineData("loadcases-pritaro.xml", "/pritaro/Lasten/Last[@Name='L3']/@Typ", "Fehler beim einlesen einer Last")]
    [InlineData("loadcases.xml", "/pritaro/Loads/Load[@Id='L3']/@Typ", "Error reading in a load")]
    public void LoadOfUnknownTypeEndsInReadersException(string sample, string typPath, string message)
    {
        var input = Xml(Samples.Read(sample));
        // An unknown load type makes reading fail with a message in the language of the input
        // format.
        input.SelectSingleNode(typPath)!.Value = "rain";

        var exception = Assert.Throws<LoadCasesException>(() => new Actions(input));

        Assert.Equal(message, exception.Message);
    }
}
