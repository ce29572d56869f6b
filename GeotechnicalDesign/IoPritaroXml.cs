using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Melvavo.Mathematics;
using Melvavo.pritaro.GeotechnicalDesign.Export;
using Melvavo.pritaro.GeotechnicalDesign.Import;

namespace Melvavo.pritaro.GeotechnicalDesign;

internal static class IoPritaroXml
{
  /// <summary>
  /// Shared culture for every number read from or written into the XML; en-US fixes the decimal
  /// separator as a point in both directions, whatever the machine's culture is.
  /// </summary>
  private static readonly CultureInfo _fmt = new("en-US");

  //Detailstufen
  internal static readonly int Detailstufe0 = 0;
  /// <summary>
  /// Detail-level flags. Apart from zero, each is a distinct power of two, so a sum of different
  /// levels keeps every level recoverable as a bit. Detailstufen builds combined values this way,
  /// and AddErg writes the sum into the Detailstufe element.
  /// </summary>
  internal static readonly int DetailstufeL = 1;
  internal static readonly int Detailstufe1 = 4;
  internal static readonly int Detailstufe2 = 8;
  internal static readonly int Detailstufe3 = 16;
  internal static readonly int Detailstufe4 = 32;
  internal static readonly int Detailstufe5 = 64;
  internal static readonly int Detailstufe6 = 128;
  internal static readonly int Detailstufe7 = 256;

  /// <summary>
  /// Transfers the load cases to the program
  /// </summary>
  /// <param name="inputXmlStr">XML file</param>
  /// <param name="gIn">geotechnic in class</param>
  internal static void Load(in string inputXmlStr, GeotechnicIn gIn)
  {
    // The string is parsed into its own document, so a malformed string makes LoadXml throw before
    // any property of gIn is set.
    var inputXML = new XmlDocument();
    inputXML.LoadXml(inputXmlStr);

    // The standard is fixed rather than read from the document. The readers below work
    // independently of each other, and each may throw its own Exception, which leaves the
    // properties set so far in place.
    gIn.Standard = "B1997-1-2";
    gIn.Verification = Nachweise(inputXML);
    gIn.Geometry = Geometrie(inputXML);
    gIn.Ground = Boden(inputXML);
    gIn.Resistance = Sicherheit(inputXML);
    gIn.VerificationIds = NachweisIDs(inputXML);
  }


  /// <summary>
  /// writes the results of the NSV analysis in the structural file
  /// </summary>
  internal static string Write(string inputXmlStr, GeotechnicalOut geotechnicalOut)
  {
    // Detailstufen bestimmen
    var verificationsNew = Detailstufen(geotechnicalOut);

    // Results are merged into a fresh parse of the input, so the returned string is the whole
    // input document plus new Nachweis elements appended at the end of the root element.
    var inputXML = new XmlDocument();
    inputXML.LoadXml(inputXmlStr);

    var pritaroNode = inputXML.DocumentElement;

    // lastName and nodeNachweis carry the grouping state across iterations. Entries arrive sorted
    // by name plus type, and a change of name closes the current Nachweis element and opens a new
    // one.
    var lastName = "";
    XmlElement? nodeNachweis = null;
    // Shared by every AddErg call of this write, so a help row for a symbol is emitted only once
    // per document, under the first result that uses it.
    var nachweisInfoIds = new HashSet<string>();

    foreach (var verificationPair in verificationsNew)
    {
      var newName = verificationPair.Value.Item2;
      if (lastName != newName)
      {
        // A group is appended only when the next name starts, so it is attached after all its Erg
        // children were added; the null check covers the first iteration.
        if (nodeNachweis != null && pritaroNode != null)
        {
          pritaroNode.AppendChild(nodeNachweis);
        }

        nodeNachweis = inputXML.CreateElement("Nachweis");
        lastName = newName;
        nodeNachweis.SetAttribute("Name", lastName);
      }

      var nodeErg = inputXML.CreateElement("Erg");
      // Item1 is the chosen result, and Item4 is its summed detail level from Detailstufen.
      AddErg(nodeErg, verificationPair.Value.Item1, verificationPair.Value.Item4, nachweisInfoIds);

      if (!nodeErg.IsEmpty && nodeNachweis != null)
      {
        nodeNachweis.AppendChild(nodeErg);
      }
    }

    // The loop appends a group only when the next name starts, so the last group is attached here.
    // With no results, nodeNachweis stays null and nothing is added.
    if (nodeNachweis != null && pritaroNode != null) //letzter Knoten
    {
      pritaroNode.AppendChild(nodeNachweis);
    }

    return inputXML.OuterXml;
  }

  /// <summary>
  /// Builds one VerificationIn per result type of each load combination referenced by the selected
  /// verifications. For each combination, three result sets are read: the plain one gives the
  /// design action, the -OF one the characteristic action and the -OFständig one the permanent
  /// characteristic action, each with its moments.
  /// </summary>
  private static List<VerificationIn> Nachweise(XmlDocument inputXml)
  {
    var nachweise = new List<VerificationIn>();
    try
    {
      // Only consecutive verifications with the same Kombination are skipped, so a combination
      // repeated later in document order is read again.
      string lastKombination = "";

      // Only the first Zustand of the Nachweise block without a Name is used, and only
      // TragsicherheitEC7 verifications with Dir 1 and MinMax Max.
      var xmlNachweise = inputXml.SelectNodes("/pritaro/Nachweise[not(@Name)]/Zustand[1]/Nachweis[@Typ='TragsicherheitEC7' and @Dir='1' and @MinMax='Max']");
      if (xmlNachweise == null)
        return nachweise;
      foreach (XmlNode xmlNachweis in xmlNachweise)
      {
        if (xmlNachweis.Attributes == null) continue;
        if (lastKombination == xmlNachweis.Attributes.GetNamedItem("Kombination")?.Value) continue;

        var selectedCase = xmlNachweis.Attributes.GetNamedItem("Name")?.Value;
        var dir = xmlNachweis.Attributes.GetNamedItem("Dir")?.Value;

        lastKombination = xmlNachweis.Attributes.GetNamedItem("Kombination")?.Value;
        // The combination name is inserted into the XPath literal as is, so the three lookups
        // differ only in the suffix of the Name attribute.
        var xmlErgKombi = inputXml.SelectSingleNode("/pritaro/Grundbau[1]/Zustand[1]/Statik/Kombination[@Name='" + lastKombination + "']");
        var xmlErgKombi_OF = inputXml.SelectSingleNode("/pritaro/Grundbau[1]/Zustand[1]/Statik/Kombination[@Name='" + lastKombination + "-OF']");
        var xmlErgKombi_OFständig = inputXml.SelectSingleNode("/pritaro/Grundbau[1]/Zustand[1]/Statik/Kombination[@Name='" + lastKombination + "-OFständig']");

        if (xmlErgKombi == null) continue;
        {
          // Each Typ of the first Erg's Max entries, other than Gesamt, yields its own
          // VerificationIn, grouped under the combination name plus direction.
          var nodesErgMaxTyp = xmlErgKombi.SelectNodes("Erg[1]/Max[@Typ!='Gesamt']/@Typ");
          if (nodesErgMaxTyp == null || nodesErgMaxTyp.Count <= 0)
            continue;

          foreach (XmlNode nodeErgMaxTyp in nodesErgMaxTyp)
          {
            var nach = new VerificationIn() { Name = selectedCase, Group = lastKombination + dir };

            // Only the three Gruppe BS types map to a design situation; any other or missing Typ
            // leaves DesignSituation at its default.
            var kombiTyp = inputXml.SelectSingleNode("/pritaro/Lastfälle/Kombinationen/Zustand/Kombination[@Name='" + lastKombination + "']/@Typ")?.Value;
            switch (kombiTyp)
            {
              case "Gruppe BS1":
                nach.DesignSituation = "BS1";
                break;
              case "Gruppe BS2":
                nach.DesignSituation = "BS2";
                break;
              case "Gruppe BS3":
                nach.DesignSituation = "BS3";
                break;
            }

            nach.ExcavationOfGround = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Parameter/Parameter[1]/Setzung/sigma_V/node()")?.Value, _fmt);
            nach.MobilisedEffectiveActiveEarthPressure = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Parameter/Parameter[1]/Gleitsicherheit/Rp_t/node()")?.Value, _fmt);
            if (nodeErgMaxTyp.Value != null)
            {
              // Only the part of the Typ value before the first comma is used to pick the matching
              // Max entry in each result set.
              GetSchnittgrößen(xmlErgKombi.SelectNodes("Erg"), nodeErgMaxTyp.Value.Split(',')[0], out var actionDesign, out var eccentricityDesign);
              GetSchnittgrößen(xmlErgKombi_OF.SelectNodes("Erg"), nodeErgMaxTyp.Value.Split(',')[0], out var actionCharacteristic, out var eccentricityCharacteristic);
              GetSchnittgrößen(xmlErgKombi_OFständig.SelectNodes("Erg"), nodeErgMaxTyp.Value.Split(',')[0], out var actionCharacteristicPermanent, out var eccentricityCharacteristicPermanent);

              // Eccentricity is moment divided by axial force and is skipped when the force is
              // zero. GetSchnittgrößen returns M as (my, mx), so the result is (mx/N, my/N); for
              // example, mx = 20, my = 10 and N = 200 give (0.1, 0.05).
              if (!Melvavo.Runtime.Double.IsZero(actionCharacteristic.Z))
                nach.Eccentricity = new P2(eccentricityCharacteristic.Y / actionCharacteristic.Z, eccentricityCharacteristic.X / actionCharacteristic.Z);
              if (!Melvavo.Runtime.Double.IsZero(actionCharacteristicPermanent.Z))
                nach.EccentricityPermanent = new P2(eccentricityCharacteristicPermanent.Y / actionCharacteristicPermanent.Z, eccentricityCharacteristicPermanent.X / actionCharacteristicPermanent.Z);
              nach.ActionDesign = new P3(actionDesign.X, actionDesign.Y, actionDesign.Z);
              nach.ActionCharacteristic = new P3(actionCharacteristic.X, actionCharacteristic.Y, actionCharacteristic.Z);
              nach.ActionCharacteristicPermanent = new P3(actionCharacteristicPermanent.X, actionCharacteristicPermanent.Y, actionCharacteristicPermanent.Z);

              nachweise.Add(nach);
            }
          }
        }
      }
    }
    catch
    {
      // Any failure inside, including XPath or number format errors, is replaced by a plain
      // Exception with this message and without the original as inner exception.
      throw new Exception("Fehler beim einlesen der Daten");
    }

    return nachweise;
  }

  /// <summary>
  /// Collects the section forces of one result set from the first Max entry whose Typ contains
  /// nodeMaxTyp. Forces map Dir 1 to the Z component, Dir 3 to X and Dir 2 to Y. Moments map Dir 3
  /// to the first component of M and Dir 2 to the second. Other types and directions are ignored,
  /// and unmatched values stay 0.
  /// </summary>
  private static void GetSchnittgrößen(XmlNodeList? nodesErg, string nodeMaxTyp, out Point3 F, out Point2 M)
  {
    // ermittle Schnittgrößen
    double mx = 0, my = 0, nx = 0, ny = 0, n = 0;
    // nodesErg = Kombi-Ergebnisse
    foreach (XmlNode nodeErg in nodesErg)
    {
      var typ = nodeErg.Attributes.GetNamedItem("Typ").Value;
      var dir = nodeErg.Attributes.GetNamedItem("Dir")?.Value;
      // A missing Max entry gives a null text and thus 0; when several Erg nodes share Typ and
      // Dir, the last one wins.
      var value = Convert.ToDouble(nodeErg.SelectSingleNode("Max[contains(@Typ,'" + nodeMaxTyp + "')]")?.InnerText, _fmt);

      if (typ == "F")
      {
        if (dir == "1")
          n = value;
        else if (dir == "3")
          nx = value;
        else if (dir == "2")
          ny = value;
      }
      else if (typ == "M")
      {
        if (dir == "3")
          my = value;
        else if (dir == "2")
          mx = value;
      }
    }

    F = new Point3(nx, ny, n);
    M = new Point2(my, mx);
  }

  /// <summary>
  /// Reads the foundation type and size, the embedment depths and the ground slope; each missing
  /// number becomes 0.
  /// </summary>
  private static GeometryIn Geometrie(XmlDocument inputXml)
  {
    var gIn = new GeometryIn();

    try
    {
      var x = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Plattensystem/LängeX")?.InnerText, _fmt);

      var y = 100d; // muss positiv sein, sonst entsteht keine Sohlfläche (Geometry.BaseArea)
      var foundationType = "strip";
      // Only a Plattensystem of Typ Punkt is treated as a pad with its own LängeY; every other
      // type is a strip with the fixed length above.
      if (inputXml.SelectSingleNode("/pritaro/Plattensystem/@Typ")?.Value == "Punkt")
      {
        y = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Plattensystem/LängeY")?.InnerText, _fmt);
        foundationType = "pad";
      }

      gIn.FoundationType = foundationType;
      gIn.Size = new P2(x, y);

      double h1 = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Plattensystem/h")?.InnerText, _fmt);
      double h2 = h1;
      // Without a Fundament element, the second height equals the plate height h.
      if (inputXml.SelectSingleNode("/pritaro/Plattensystem/Fundament") != null)
        h2 = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Plattensystem/Fundament/h")?.InnerText, _fmt);

      // Embedment depth is the terrain height ht plus the plate or foundation height; for example,
      // ht 0.5 and h 0.3 give 0.8.
      double hl = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Gelände/Kanten[@Seite = 'Luft']/Kante/ht")?.InnerText, _fmt) + h1;
      double hr = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Gelände/Kanten[@Seite = 'Luft']/Kante/ht")?.InnerText, _fmt) + h2;

      gIn.EmbedmentDepth.LeftRear = hl;

      gIn.EmbedmentDepth.RightRear = hr;
      gIn.EmbedmentDepth.LeftFront = hl;

      gIn.AngleOfGround = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Gelände/Kanten[@Seite = 'Luft']/Kante/Winkel")?.InnerText, _fmt);
    }
    catch
    {
      throw new Exception("Fehler beim einlesen der Geometrie");
    }

    return gIn;
  }

  /// <summary>
  /// Reads the soil weight densities above and below the base, the strength values of the soil
  /// under the base, the base friction angle and the stiffness modulus; a missing node yields 0.
  /// </summary>
  private static GroundIn Boden(XmlDocument inputXml)
  {
    var gIn = new GroundIn();

    try
    {
      gIn.WeightDensityOfGroundOverBase = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Böden/Boden[@Ort='über Fundamentsohle']/gamma")?.InnerText, _fmt);
      gIn.WeightDensityOfGroundUnderBase = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Böden/Boden[@Ort='unter Fundamentsohle']/gamma")?.InnerText, _fmt);

      gIn.AngleOfShearingResistance = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Böden/Boden[@Ort='unter Fundamentsohle']/phi")?.InnerText, _fmt);
      gIn.Cohesion = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Böden/Boden[@Ort='unter Fundamentsohle']/c_")?.InnerText, _fmt);

      gIn.UndrainedShearStrength = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Böden/Boden[@Ort='unter Fundamentsohle']/c_u")?.InnerText, _fmt);
      gIn.FrictionAngle = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Plattensystem/Sohle/Reibungswinkel")?.InnerText, _fmt);

      gIn.ModulDesignValue = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Böden/Boden[@Ort='unter Fundamentsohle']/E_s")?.InnerText, _fmt);
    }
    catch
    {
      throw new Exception("Fehler beim einlesen des Bodens");
    }

    return gIn;
  }

  /// <summary>
  /// Reads the limit values for settlement and rotation from the first matching Setzung element in
  /// document order.
  /// </summary>
  private static ResistanceIn Sicherheit(XmlDocument inputXml)
  {
    var gIn = new ResistanceIn();

    try
    {
      gIn.SettlementResistance = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Parameter/Parameter/Setzung/s")?.InnerText, _fmt);
      gIn.RotationResistance = Convert.ToDouble(inputXml.SelectSingleNode("/pritaro/Parameter/Parameter/Setzung/L")?.InnerText, _fmt);
    }
    catch
    {
      throw new Exception("Fehler beim einlesen der Grenzwerte");
    }

    return gIn;
  }

  /// <summary>
  /// Collects the first-child value of each Verification element, skipping elements without
  /// children; the list stays empty when there are none.
  /// </summary>
  private static List<string> NachweisIDs(XmlDocument inputXml)
  {
    var nachweisIDs = new List<string>();
    try
    {
      var nodeVerifications = inputXml.SelectNodes("/pritaro/VerificationIds/Verification");
      if (nodeVerifications != null && nodeVerifications.Count > 0)
      {
        foreach (XmlNode nodeVerification in nodeVerifications)
        {
          if (nodeVerification.FirstChild != null)
          {
            nachweisIDs.Add(nodeVerification.FirstChild.Value);
          }
        }
      }
    }
    catch
    {
      throw new Exception("Fehler beim einlesen der NachweisIDs");
    }

    return nachweisIDs;
  }

  /// <summary>
  /// Condenses the results into one entry per name and type with a summed detail level. Each result
  /// first gets its own entry with levels L, 4 and 7. Shared keys then hold only the
  /// highest-utilisation result per name and category, per limit state, and for all spread
  /// foundations. Merging by name plus type adds the levels of every key a result holds. A Bearing
  /// result that wins all its keys gets 289 + 144 + 72 + 4 = 509, and one that wins none gets only
  /// 289.
  /// </summary>
  private static SortedDictionary<string, Tuple<VerificationOut, string, string, int>> Detailstufen(GeotechnicalOut geotechnicalOut)
  {
    //name+Type - VerificationOut - name - type - Detailstufe
    var verifications = new Dictionary<string, Tuple<VerificationOut, string, string, int>>();

    foreach (VerificationOut verification in geotechnicalOut.Verification)
    {
      // Detailstufe L
      var verificationNew = new Tuple<VerificationOut, string, string, int>(verification, verification.Name, verification.Type, DetailstufeL + Detailstufe4 + Detailstufe7);
      // Keying by name plus type means a later result with the same name and type replaces an
      // earlier one.
      verifications[verification.Name + verification.Type] = verificationNew;

      // Detailstufe 3+6 Ganze Grundbruchnachweise
      if (verification.Type == "Bearing" || verification.Type == "BearingShortTerm")
      {
        AddNachweis(verification.Name + "TotalBearing", verification.Name, verification.Type, verification, Detailstufe3 + Detailstufe6, ref verifications);
      }

      if (verification.Type == "Sliding" || verification.Type == "SlidingShortTerm")
      {
        AddNachweis(verification.Name + "TotalSliding", verification.Name, verification.Type, verification, Detailstufe3 + Detailstufe6, ref verifications);
      }

      if (verification.Type == "Toppling" || verification.Type == "TopplingPermanent")
      {
        AddNachweis(verification.Name + "TotalToppling", verification.Name, verification.Type, verification, Detailstufe3 + Detailstufe6, ref verifications);
      }

      if (verification.Type == "Settlement" || verification.Type == "Rotation")
      {
        AddNachweis(verification.Name + "TotalServiceabilityLimitStateDesign", verification.Name, verification.Type, verification, Detailstufe3 + Detailstufe6, ref verifications);
      }

      // Detailstufe 2+5 Grenzzustände Tragsicherheit und Gebrauchstauglichkeit
      if (verification.Type == "Bearing" || verification.Type == "BearingShortTerm" || verification.Type == "Sliding" || verification.Type == "SlidingShortTerm" || verification.Type == "Toppling" || verification.Type == "TopplingPermanent")
      {
        // This key contains no name, so across all bearing, sliding and toppling results only the
        // one with the highest utilisation keeps these levels.
        AddNachweis("UltimateLimitStateDesign", verification.Name, verification.Type, verification, Detailstufe2 + Detailstufe5, ref verifications);
      }

      if (verification.Type == "Settlement" || verification.Type == "Rotation")
      {
        AddNachweis("ServiceabilityLimitStateDesign", verification.Name, verification.Type, verification, Detailstufe2 + Detailstufe5, ref verifications);
      }

      // Detailstufe 1 Flachgründung
      if (verification.Type == "Bearing" || verification.Type == "BearingShortTerm" || verification.Type == "Sliding" || verification.Type == "SlidingShortTerm" || verification.Type == "Toppling" || verification.Type == "TopplingPermanent" || verification.Type == "Settlement" || verification.Type == "Rotation")
      {
        // One key covers every listed type, so only the single highest-utilised result of all of
        // them gets Detailstufe1.
        AddNachweis("SpreadFoundations", verification.Name, verification.Type, verification, Detailstufe1, ref verifications);
      }
    }

    //Zusammenführung gleiche Detailstufen / Zusammenzählen der Anzahl der Ausgaben aller Nachweise
    var verificationsNew = new SortedDictionary<string, Tuple<VerificationOut, string, string, int>>();
    // The SortedDictionary orders entries by name plus type, which the grouping in Write relies
    // on. When several keys map to the same name and type, their levels are added and the last
    // result seen is kept.
    foreach (var verification in verifications)
    {
      var verificationNew = new Tuple<VerificationOut, string, string, int>(verification.Value.Item1, verification.Value.Item2, verification.Value.Item3, verification.Value.Item4);
      var key = verification.Value.Item2 + verification.Value.Item3;
      if (!verificationsNew.ContainsKey(key))
      {
        verificationsNew.Add(key, verificationNew);
      }
      else
      {
        var verificationAdd = verificationsNew[key].Item4 + verification.Value.Item4;
        verificationsNew[key] = new Tuple<VerificationOut, string, string, int>(verification.Value.Item1, verification.Value.Item2, verification.Value.Item3, verificationAdd);
      }
    }

    return verificationsNew;
  }

  /// <summary>
  /// Stores the entry when the key is new or when the new result's utilisation is strictly higher;
  /// on a tie, the earlier result stays.
  /// </summary>
  private static void AddNachweis(string key, string name, string type, VerificationOut vOut, int detailstufe, ref Dictionary<string, Tuple<VerificationOut, string, string, int>> newVerifications)
  {
    if (!newVerifications.ContainsKey(key) || newVerifications[key].Item1.Utilisation < vOut.Utilisation)
    {
      newVerifications[key] = new Tuple<VerificationOut, string, string, int>(vOut, name, type, detailstufe);
    }
  }

  /// <summary>
  /// Fills one Erg element. It maps the type to a fixed code and help text, concatenates the
  /// formula parts and info values with the fixed culture, adds table rows for symbols not seen
  /// before in this write, and appends a plan graphic for some graphic results. Everything is
  /// joined into one string and assigned as InnerXml, so the symbols' inline markup becomes real
  /// child elements.
  /// </summary>
  private static void AddErg(XmlElement nodeErg, VerificationOut vOut, int detailstufe, HashSet<string> nachweisInfoIds)
  {
    var name = "";
    var benennung = "";
    var verificationType = vOut.Type;
    // An infinite utilisation is written as 1001.
    var utilisation = Melvavo.Runtime.Double.IsInfinite(vOut.Utilisation) ? "1001" : vOut.Utilisation.ToString(_fmt);

    //Formel
    string formel = "";
    foreach (var item in vOut.Formula)
    {
      // Each formula part goes through FormattableString, so its numbers are formatted with the
      // fixed culture.
      FormattableString s = $"{item}";
      formel += s.ToString(_fmt);
    }

    //Info
    string structInfo = "", tableInfo = "";

    foreach (var (key, value) in vOut.Info)
    {
      var valueText = value.ToString(_fmt);

      var info = XmlInfo(key);
      // Keys without a mapping add nothing, and each mapped value is written as symbol = value
      // unit. A table row is added only for mappings that carry a description, and only the first
      // time that symbol appears in this write.
      if (info != null && info.Length > 1)
      {
        structInfo += info[0] + " = " + valueText + " " + info[1] + "; ";
        if (info != null && info.Length > 2 && nachweisInfoIds.Add(info[0]))
        {
          tableInfo += "<Spalten><Sp1>" + info[0] + "</Sp1><Sp2>" + info[2] + "</Sp2></Spalten>";
        }
      }
    }

    var grafik = "";
    // The exact type check means only VerificationGraphicOut itself gets a graphic. Sliding,
    // SlidingShortTerm and Rotation produce none even then.
    if (vOut.GetType() == typeof(VerificationGraphicOut))
    {

      if (verificationType == "Bearing" || verificationType == "BearingShortTerm")
      {
        grafik = GrafikBearing(((VerificationGraphicOut)vOut).Graphic);
      }

      if (verificationType == "Toppling" || verificationType == "TopplingPermanent")
      {
        grafik = GrafikToppling(((VerificationGraphicOut)vOut).Graphic, verificationType);
      }

      if (verificationType == "Settlement")
      {
        grafik = GrafikSettlement(((VerificationGraphicOut)vOut).Graphic);
      }
    }

    // Types outside this list leave both the code and the help text empty.
    switch (verificationType)
    {
      case "Bearing":
        name = "T102";
        benennung = @"Grundbruchsicherheit, B1997-1-2 Formel(7)";
        break;
      case "BearingShortTerm":
        name = "T103";
        benennung = "";
        break;
      case "Sliding":
        name = "T104";
        benennung = "";
        break;
      case "SlidingShortTerm":
        name = "T105";
        benennung = "";
        break;
      case "Toppling":
        name = "T107";
        benennung = "";
        break;
      case "TopplingPermanent":
        name = "T106";
        benennung = "";
        break;
      case "Settlement":
        name = "T111";
        benennung = @"Setzungsermittlung mittels Integration der Zusammendrückungen";
        break;
      case "Rotation":
        name = "T110";
        benennung = "";
        break;
    }

    // The same code is written as both Name and Gruppe.
    nodeErg.SetAttribute("Name", name);
    nodeErg.SetAttribute("Gruppe", name);

    var innerXml = $@"<Detailstufe>{detailstufe}</Detailstufe>
      <Ausnutzung>{utilisation}</Ausnutzung>
      <Formel>{formel}</Formel>
      <HilfeFormel><Text>{benennung}</Text></HilfeFormel>
      <Info>{structInfo}</Info>
      <HilfeInfo>{tableInfo}</HilfeInfo>
      {grafik}";
    // Any infinity sign left in the assembled text, including formula and info values, is replaced
    // before the text is parsed.
    innerXml = innerXml.Replace("∞", "-");
    nodeErg.InnerXml = innerXml;
  }
  /// <summary>
  /// For an info key, returns the symbol markup, the unit and, for some keys, a description, or
  /// null for an unknown key. The table is built anew on each call.
  /// </summary>
  private static string[] XmlInfo(string key)
  {
    Dictionary<string, string[]> root = new()
    {
      //Grundbruchsicherheit
      {"Ed", new string[] {"E<T>d</T>", "kN", "Bemessungswert der wirksamen Normalkomponente der Sohldruckkraft"}},
      { "E_e", new string[] {"E<T>e</T>", "", "Ausmittigkeit aus den ständigen und veränderlichen Beanspruchungen"}},
      { "E_ep", new string[] {"E<T>e,G</T>", "", "Ausmittigkeit aus den ständigen Beanspruchungen "}},
      { "E_r", new string[] {"E<T>k,r</T>", ""}},
      { "Fnd", new string[] {"F<T>n,d</T>", "kN"}},
      { "Ftd", new string[] {"F<T>t,d</T>", "kN", "Bemessungswert der Beanspruchung parallel zur Sohlfläche"}},
      { "Fnk", new string[] {"F<T>n,k</T>", "kN"}},
      { "Ftk", new string[] {"F<T>t,k</T>", "kN"}},
      { "Fd", new string[] {"F<T>d</T>", "kN"}},
      { "sigmaEk", new string[] {"<SZ>sigma</SZ><T>E,k</T>", "kN/m²"}},
      { "delta_sd", new string[] {"<SZ>delta</SZ><T>s,d</T>", "°"}},
      { "delta_sk", new string[] {"<SZ>delta</SZ><T>s,k</T>", "°"}},
      { "R_Grd", new string[] {"R<T>Gr,d</T>", "kN", "Bemessungswert des Grundbruchwiderstandes"}},
      { "R_Grk", new string[] {"R<T>Gr,k</T>", "kN"}},
      { "R_Grud", new string[] {"R<T>Gr,u,d</T>", "kN", "Bemessungswert des Grundbruchwiderstandes für die Anfangstragfähigkeit"}},
      { "R_Gruk", new string[] {"R<T>Gr,u,k</T>", "kN"}},
      { "R_Gld", new string[] {"R<T>Gl,d</T>", "kN", "Bemessungswert des Gleitwiderstandes"}},
      { "R_pd", new string[] {"R<T>p,d</T>", "kN", "mobilisierter passiver Erdwiderstand" }},
      { "R_e", new string[] {"R<T>e</T>", "", "Grenzzustand Kippen für ständigen und veränderlichen Beanspruchungen"}},
      { "R_ep", new string[] {"R<T>e,G</T>", "", "Grenzzustand Kippen für ständigen Beanspruchungen"}},
      { "R_r", new string[] {"R<T>k,r</T>", ""}},
      { "GammaR", new string[] {"<SZ>gamma</SZ><T>R,Gr</T>", ""}},
      { "GammaRu", new string[] {"<SZ>gamma</SZ><T>R,Gr,u</T>", ""}},
      { "GammaRGl", new string[] {"<SZ>gamma</SZ><T>R,Gl</T>", ""}},
      { "AStrich", new string[] {"A'", "cm²"}},
      { "bStrich", new string[] {"b'", "cm"}},
      { "lStrich", new string[] {"l'", "cm"}},
      { "GammaStrich_u", new string[] {"<SZ>gamma</SZ>'<T>u</T>", "kN/m³"}},
      { "GammaStrich_o", new string[] {"<SZ>gamma</SZ>'<T>o</T>", "kN/m³"}},
      { "N_Gamma", new string[] {"N<SZ>gamma</SZ>", ""}},
      { "N_q", new string[] {"N<T>q</T>", ""}},
      { "N_c", new string[] {"N<T>c</T>", ""}},
      { "N_Gamma0", new string[] {"N<SZ>gamma</SZ><T>,0</T>", ""}},
      { "N_q0", new string[] {"N<T>q,0</T>", ""}},
      { "N_c0", new string[] {"N<T>c,0</T>", ""}},
      { "iGamma", new string[] {"i<SZ>gamma</SZ>", ""}},
      { "iq", new string[] {"i<T>q</T>", ""}},
      { "ic", new string[] {"i<T>c</T>", ""}},
      { "gGamma", new string[] {"g<SZ>gamma</SZ>", ""}},
      { "gq", new string[] {"g<T>q</T>", ""}},
      { "gc", new string[] {"g<T>c</T>", ""}},
      { "t_", new string[] {"t<SZ>gamma</SZ>, t<T>q</T>", ""}},
      { "sGamma", new string[] {"s<SZ>gamma</SZ>", ""}},
      { "sq", new string[] {"s<T>q</T>", ""}},
      { "sc", new string[] {"s<T>c</T>", ""}},
      { "d", new string[] {"d", "cm"}},
      { "c", new string[] {"c", "kN/m2"}},
      { "cu", new string[] {"c<T>u</T>", "kN/m2"}},
      { "mk", new string[] {"m", ""}},
      { "k", new string[] {"<SZ>kappa</SZ>", "°"}},
      { "eX", new string[] {"e<T>x</T>", "cm"}},
      { "eY", new string[] {"e<T>y</T>", "cm"}},
      { "epX", new string[] {"e<T>x,G</T>", "cm"}},
      { "epY", new string[] {"e<T>y,G</T>", "cm"}},
      { "Kx", new string[] {"K<T>x</T>", "cm"}},
      { "Ky", new string[] {"K<T>y</T>", "cm"}},
      { "tG", new string[] {"t<T>g</T>", "cm"}},
      { "s", new string[] {"s", "cm", "Sofortsetzung für steife Fundamente" }},
    };

    return root.ContainsKey(key) ? root[key] : null;
  }

  /// <summary>
  /// Builds the bearing plan graphic: one line of the body points with their z values, followed by
  /// the load application point with the fixed label F.
  /// </summary>
  private static string GrafikBearing(GraphicOut gOut)
  {
    // Standort des Lastangriffspunkts
    var x = gOut.Point.X;
    var y = gOut.Point.Y;

    var lastangriffsPunkt = new Point2(x, y);
    var basePoint = new List<Point3>();
    gOut.Body.ForEach((area) => basePoint.Add(new Point3(area.X, area.Y, area.Z)));
    FormattableString fs;
    var grafik = "<Grafik Bezeichnung=\"Grundbruchsicherheit\" Typ=\"Grundriss\"><Linie Typ=\"AreaAndValues\">";
    basePoint.ForEach((p) =>
    {
      fs = $"<Punkt x=\"{p.X}\" y=\"{p.Y}\" z=\"{p.Z}\"/>";
      grafik += fs.ToString(_fmt);
    });
    grafik += "</Linie>";
    fs = $"<Lastangriff Typ=\"Gesamt\"><Punkt x=\"{lastangriffsPunkt.X}\" y=\"{lastangriffsPunkt.Y}\" z=\"F\"/></Lastangriff></Grafik>";
    grafik += fs.ToString(_fmt);
    return grafik;
  }

  /// <summary>
  /// Builds the toppling plan graphic with base pressure points, core outline and load point.
  /// Toppling selects the total-load labels, and any other name selects the permanent-load ones.
  /// </summary>
  private static string GrafikToppling(GraphicOut gOut, string verificationName)
  {
    // Standort des Lastangriffspunkts
    var x = gOut.Point.X;
    var y = gOut.Point.Y;

    var lastangriffsPunkt = new Point2(x, y);
    //Kern
    var corePoints = new List<Point2>();
    gOut.Area.ForEach((area) => corePoints.Add(new Point2(area.X, area.Y)));

    var bezeichnung = verificationName == "Toppling" ? "Kippsicherheit Gesamtlast" : "Kippsicherheit ständige Lasten";
    var kern = verificationName == "Toppling" ? "Kern_Gesamt" : "Kern_Ständig";
    var lastangriffsTyp = verificationName == "Toppling" ? "Gesamt" : "Ständig";

    var grafik = $"<Grafik Bezeichnung=\"{bezeichnung}\" Typ=\"Grundriss\">";

    //Sohldruck
    grafik += "<Linie Typ=\"Sohldruck\" >";
    gOut.Body.ForEach((p) =>
    {
      FormattableString fs = $"<Punkt x=\"{p.X}\" y=\"{p.Y}\" z=\"{p.Z}\"/>";
      grafik += fs.ToString(_fmt);
    });

    grafik += $"</Linie><Linie Typ=\"{kern}\" >";

    corePoints.ForEach((p) =>
    {
      FormattableString fs = $"<Punkt x=\"{p.X}\" y=\"{p.Y}\"/>";
      grafik += fs.ToString(_fmt);
    });

    FormattableString fs2 = $"</Linie><Lastangriff Typ=\"{lastangriffsTyp}\"><Punkt x=\"{lastangriffsPunkt.X}\" y=\"{lastangriffsPunkt.Y}\" z=\"F\"/></Lastangriff></Grafik>";
    grafik += fs2.ToString(_fmt);
    return grafik;
  }

  /// <summary>
  /// Builds the settlement graphic: the outline points without z, the load point, and a second
  /// Lastangriff at PointTxt whose z carries K: followed by its Z value.
  /// </summary>
  private static string GrafikSettlement(GraphicOut gOut)
  {
    FormattableString fs;
    string grafik = "<Grafik Bezeichnung=\"Setzung\" Typ=\"Grundriss\"><Linie Typ=\"AreaAndValues\">";
    gOut.Body.ForEach((area) =>
    {
      fs = $"<Punkt x=\"{area.X}\" y=\"{area.Y}\"/>";
      grafik += fs.ToString(_fmt);
    });
    grafik += "</Linie>";
    fs = $"<Lastangriff Typ=\"Gesamt\"><Punkt x=\"{gOut.Point.X}\" y=\"{gOut.Point.Y}\" z=\"F\"/></Lastangriff>";
    grafik += fs.ToString(_fmt);
    fs = $"<Lastangriff Typ=\"Gesamt\"><Punkt x=\"{gOut.PointTxt.X}\" y=\"{gOut.PointTxt.Y}\" z=\"K: {gOut.PointTxt.Z}\"/></Lastangriff></Grafik>";
    grafik += fs.ToString(_fmt);

    return grafik;
  }
}
