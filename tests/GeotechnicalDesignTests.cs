/*
 * Checks the spread-foundation verification end to end: each test edits a freshly parsed sample,
 * passes it to GeotechnicalDesign as text and reads back the JSON or pritaro XML it writes.
 * Results and ResultsByType do this round trip and return the Verification entries, while
 * Utilisation, Info and Formula read single fields of one entry. Info looks up a result's
 * Item1/Item2 pairs by key, and a missing key makes First throw, so the test fails there rather
 * than at its assertion.
 */
using System.Text.Json.Nodes;
using System.Xml;
using Melvavo.pritaro.GeotechnicalDesign;
using Xunit;

public class GeotechnicalDesignTests
{
    /// <summary>
    /// Parses the file anew on every call, so a test may change the returned tree without touching
    /// other tests.
    /// </summary>
    static JsonNode Sample() => JsonNode.Parse(Samples.Read("geotechnic.json"))!;

    static JsonNode Verification(JsonNode input, int index = 0) => input["Verification"]![index]!;

    static List<JsonNode> Results(JsonNode input) =>
        JsonNode.Parse(new GeotechnicalDesign(input.ToJsonString()).Write())!["Verification"]!.AsArray().Select(v => v!).ToList();

    /// <summary>
    /// ToDictionary throws on two results of the same Type, so tests with several verifications of
    /// one type use Results instead.
    /// </summary>
    static Dictionary<string, JsonNode> ResultsByType(JsonNode input) => Results(input).ToDictionary(v => (string)v["Type"]!);

    static double Utilisation(JsonNode result) => (double)result["Utilisation"]!;

    static double Info(JsonNode result, string key) => (double)result["Info"]!.AsArray().First(i => (string)i!["Item1"]! == key)!["Item2"]!;

    /// <summary>
    /// The parts are joined with no separator, so the expected strings carry their spaces inside
    /// the parts.
    /// </summary>
    static string Formula(JsonNode result) => string.Join("", result["Formula"]!.AsArray().Select(f => f!.ToString()));

    static JsonNode Point(double x, double y, double z) => new JsonObject { ["X"] = x, ["Y"] = y, ["Z"] = z };

    [Fact]
    public void JsonInputGivesTheVerifications()
    {
        var results = ResultsByType(Sample());

        Assert.Equal(["Bearing", "BearingShortTerm", "Sliding", "SlidingShortTerm", "Toppling", "TopplingPermanent", "Settlement"], results.Keys);
        Assert.Equal(0.38, Utilisation(results["Bearing"]));
        // The utilisation is the formula's quotient to two places: 600 / 1591.87 = 0.377, shown as
        // 0.38.
        Assert.Equal("600 / 1591.87", Formula(results["Bearing"]));
        Assert.Equal(600, Info(results["Bearing"], "Ed"));
        Assert.Equal(1.57, Utilisation(results["BearingShortTerm"]));
        Assert.Equal("22.36 / (148.9 + 0)", Formula(results["Sliding"]));
        // 22.36 / (148.9 + 0) = 0.150, so the sliding utilisation is 0.15.
        Assert.Equal(0.15, Utilisation(results["Sliding"]));
        Assert.Equal(0.24, Utilisation(results["SlidingShortTerm"]));
        Assert.Equal(0.03, Utilisation(results["Toppling"]));
        Assert.Equal(0.23, Utilisation(results["TopplingPermanent"]));
        Assert.Equal(0.3, Utilisation(results["Settlement"]));
        Assert.Equal(0.6, Info(results["Settlement"], "s"));
        // corner pressures N/A + N·ex·x/Iy + N·ey·y/Ix
        Assert.Equal("100,75,-225 -100,75,-135 -100,-75,-75 100,-75,-165",
                     string.Join(" ", results["Toppling"]["Graphic"]!["Body"]!.AsArray().Select(p => $"{p!["X"]},{p["Y"]},{p["Z"]}")));
    }

    [Fact]
    public void PritaroXmlInputGivesTheNachweise()
    {
        string input = Samples.Read("geotechnic.xml");

        var output = new XmlDocument();
        output.LoadXml(new GeotechnicalDesign(input).Write(input));

        var nachweis = output.SelectSingleNode("/Nachweise/Nachweis[@Name='N1']")!;
        // Order() sorts the names, so this check ignores output order; T102 and T107 carry the
        // same figures as Bearing and Toppling in the JSON test.
        Assert.Equal(["T102", "T103", "T104", "T105", "T106", "T107", "T111"],
                     nachweis.SelectNodes("Erg/@Name")!.Cast<XmlAttribute>().Select(a => a.Value).Order());
        Assert.Equal("0.38", nachweis.SelectSingleNode("Erg[@Name='T102']/Ausnutzung")!.InnerText);
        Assert.Equal("600 / 1591.87", nachweis.SelectSingleNode("Erg[@Name='T102']/Formel")!.InnerText);
        Assert.Equal("0.03", nachweis.SelectSingleNode("Erg[@Name='T107']/Ausnutzung")!.InnerText);
        Assert.NotNull(nachweis.SelectSingleNode("Erg[@Name='T107']/Grafik/Linie[@Typ='Sohldruck']/Punkt[@x='100' and @y='75' and @z='-225']"));
    }

    [Fact]
    public void CaseWithTheHighestUtilisationLeadsEachGroup()
    {
        var input = Sample();
        var heavier = Verification(input).DeepClone();
        heavier["Name"] = "N2";
        // Z = -900 gives N2 a bearing utilisation of 0.57, which matches 900 / 1591.87; N2 shares
        // N1's group and N3 is alone in K2, so only N2 and N3 lead a group.
        heavier["ActionDesign"]!["Z"] = -900;
        var otherGroup = Verification(input).DeepClone();
        otherGroup["Name"] = "N3";
        otherGroup["Group"] = "K2";
        input["Verification"]!.AsArray().Add(heavier);
        input["Verification"]!.AsArray().Add(otherGroup);

        var bearing = Results(input).Where(v => (string)v["Type"]! == "Bearing").ToList();

        Assert.Equal(["N2", "N3"], bearing.Select(v => (string)v["Name"]!));
        Assert.Equal(0.57, Utilisation(bearing[0]));
    }

    [Fact]
    public void DesignSituationBS3HasNoToppling()
    {
        var input = Sample();
        Verification(input)["DesignSituation"] = "BS3";

        var results = ResultsByType(input);

        Assert.DoesNotContain("Toppling", results.Keys);
        Assert.DoesNotContain("TopplingPermanent", results.Keys);
        // In BS3 the bearing check also reports a partial factor GammaR of 1.2.
        Assert.Equal(1.2, Info(results["Bearing"], "GammaR"));
    }

    [Theory]
    [InlineData("pad", 0.767)]
    [InlineData("strip", 1)]
    public void StripFoundationHasNoShapeFactor(string foundationType, double sGamma)
    {
        var input = Sample();
        input["Geometry"]!["FoundationType"] = foundationType;

        // A pad reports a shape factor sGamma of 0.767, while a strip reports 1, which leaves the
        // term unreduced.
        Assert.Equal(sGamma, Info(ResultsByType(input)["Bearing"], "sGamma"));
    }

    [Fact]
    public void ShortTermChecksNeedUndrainedShearStrength()
    {
        var input = Sample();
        // With zero undrained shear strength, the short-term bearing and sliding checks drop out
        // while the drained bearing check stays.
        input["Ground"]!["UndrainedShearStrength"] = 0;

        var results = ResultsByType(input);

        Assert.Contains("Bearing", results.Keys);
        Assert.DoesNotContain("BearingShortTerm", results.Keys);
        Assert.DoesNotContain("SlidingShortTerm", results.Keys);
    }

    [Fact]
    public void UpliftNeedsItsDesignValues()
    {
        var input = Sample();
        Verification(input)["DestabilisingPermanentDesignValue"] = Point(0, 0, 60);
        Verification(input)["DestabilisingVariableDesignValue"] = Point(0, 0, 30);
        Verification(input)["StabilisingPermanentDesignValue"] = Point(0, 0, 200);

        // Uplift is missing from the sample's results and appears once these three design values
        // are set: (60 + 30) / 200 = 0.45.
        var uplift = ResultsByType(input)["Uplift"];

        Assert.Equal(0.45, Utilisation(uplift));
        Assert.Equal("90 / 200", Formula(uplift));
    }

    [Fact]
    public void GapingJointOfANarrowFootingIsTakenFromTheSideAlongTheEccentricity()
    {
        var input = Sample();
        input["Geometry"]!["Size"] = new JsonObject { ["X"] = 200, ["Y"] = 100 };
        Verification(input)["Eccentricity"] = new JsonObject { ["X"] = 0, ["Y"] = 20 };

        var body = ResultsByType(input)["Toppling"]["Graphic"]!["Body"]!.AsArray();

        // ey / Y = 0.2 > 1/6: contact over 3 (Y/2 - ey) = 90 cm, edge pressure 2 N / (X · 0.9 m) = 500
        Assert.Equal(-500, (double)body[0]!["Z"]!);
        // The contact ends 90 cm from the edge at Y = 50, so the third body point lies at Y = 50 -
        // 90 = -40; the comparison allows a tolerance of 0.1.
        Assert.Equal(-40, (double)body[2]!["Y"]!, 0.1);
    }

    [Fact]
    public void EachDesignKeepsItsOwnFoundation()
    {
        string input = Sample().ToJsonString();
        string alone = new GeotechnicalDesign(input).Write();
        var other = Sample();
        other["Geometry"]!["Size"] = new JsonObject { ["X"] = 100, ["Y"] = 100 };

        var first = new GeotechnicalDesign(input);
        // Building a second design with a 100 x 100 footing must leave the first one's written
        // output equal to the output it gives alone.
        _ = new GeotechnicalDesign(other.ToJsonString());

        Assert.Equal(alone, first.Write());
    }

    [Theory]
    [InlineData("no foundation", "no valid Json string")]
    [InlineData("<pritaro><Plattensystem>", "no valid XML string")]
    public void InputThatCannotBeReadIsRefused(string input, string message)
    {
        // Assert.Throws wants exactly System.Exception, not a subclass; the text opening with '<'
        // is refused as XML and the other as Json.
        var exception = Assert.Throws<Exception>(() => new GeotechnicalDesign(input));

        Assert.Equal(message, exception.Message);
    }

    [Fact]
    public void UnknownStandardIsRefused()
    {
        var input = Sample();
        input["Standard"] = "EN1997-1";

        // The refusal message names the standard that was asked for.
        var exception = Assert.Throws<Exception>(() => new GeotechnicalDesign(input.ToJsonString()));

        Assert.Equal("no valid standard: EN1997-1", exception.Message);
    }
}
