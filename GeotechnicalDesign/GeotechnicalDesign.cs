/*
 * Parses foundation input given as XML or JSON and builds one standard object per verification
 * entry. For each verification group and verification id, it reports the entry with the highest
 * utilisation factor. The constructor runs Load, which fills the list. Both public Write overloads
 * call the private Write, which ranks the list through Analyse and collects each winner's result.
 */
using System.Text.Json;
using Import = Melvavo.pritaro.GeotechnicalDesign.Import;
using Export = Melvavo.pritaro.GeotechnicalDesign.Export;

namespace Melvavo.pritaro.GeotechnicalDesign;

using StandardKey = Tuple<string, string>; // Key<VerificationGroup, Verification>

[Serializable]
public class GeotechnicalDesign
{
    /// <summary>
    /// These are distinct power-of-two flags stored on pressure polygon points. PressNull marks a
    /// point on the zero-pressure line, and PressRo, PressLo, PressLu and PressRu mark which
    /// rectangle corner a point is, as assigned in GeotechnicalFunctions.Restflaeche.
    /// </summary>
    internal static readonly ulong PressNull = 1;
    internal static readonly ulong PressLo = 2;
    internal static readonly ulong PressLu = 4;
    internal static readonly ulong PressRo = 8;
    internal static readonly ulong PressRu = 16;
    internal static readonly ulong PressK = 32;

    private List<Standard> geotechnicalStandards;

    public GeotechnicalDesign(string inputStr)
    {
        Load(inputStr);
    }

    public string Write()
    {
        Write(out Export.GeotechnicalOut gOut);
        return JsonSerializer.Serialize(gOut, Setting.JsonOptions);
    }

    public string Write(string inputStr) // inputStr only for structure
    {
        Write(out Export.GeotechnicalOut gOut);
        return IoPritaroXml.Write("<Nachweise/>", gOut);
    }

    private void Load(string inputStr)
    {
        geotechnicalStandards = new();
        Import.GeotechnicIn gIn = new();

        // is Xml ??
        if (inputStr.StartsWith("<"))
        {
            try { IoPritaroXml.Load(inputStr, gIn); }
            catch { throw new Exception("no valid XML string"); }
        }
        else // is Json
        {
            try { gIn = JsonSerializer.Deserialize<Import.GeotechnicIn>(inputStr, Setting.JsonOptions); }
            catch { throw new Exception("no valid Json string"); }
        }
        // Deserialize yields null for the JSON literal null; in that case no standards are created
        // and Write has nothing to report.
        if (gIn != null)
        {
            var ground = gIn.Ground.Get();
            var geometry = gIn.Geometry.Get();
            var resistance = gIn.Resistance.Get();
            gIn.Verification.ForEach(verification =>
            {
                // An unknown standard name throws here, so the error only appears when at least
                // one verification entry exists.
                Standard geotechnicalStandard = NewStandard(gIn.Standard);
                geotechnicalStandard.Ground = ground;
                geotechnicalStandard.Geometry = geometry;
                geotechnicalStandard.Resistance = resistance;
                geotechnicalStandard.VerificationName = verification.Name;
                geotechnicalStandard.VerificationGroup = verification.Group;
                geotechnicalStandard.Load(verification);
                // Every standard receives the same list, so Analyse reading the ids from element
                // zero gives the same ids for all of them.
                geotechnicalStandard.VerificationIds = gIn.VerificationIds;
                geotechnicalStandards.Add(geotechnicalStandard);
            });
        }
    }

    private void Write(out Export.GeotechnicalOut gOut)
    {
        gOut = new();
        Dictionary<StandardKey, Standard> leadingList = Analyse();
        foreach (var item in leadingList)
        {
            if (item.Value.Result(out Export.VerificationOut verificationOut, item.Key.Item2))
            {
                gOut.Verification.Add(verificationOut);
            }
        }
    }

    private Standard NewStandard(string standardName)
    {
        if (standardName == "B1997-1-2")
        {
            return new Standard_B1997_1_2();
        }
        else
        {
            throw new Exception("no valid standard: " + standardName);
        }
    }

    /// <summary>
    /// Keys pair VerificationGroup with an id, so entries that differ only in VerificationName
    /// compete for the same key. A false UtilisationFactor skips the entry. Replacement needs a
    /// strictly larger factor: for one key, factors 0.8 then 0.95 keep the second entry, while 0.9
    /// then 0.9 keep the first.
    /// </summary>
    private Dictionary<StandardKey, Standard> Analyse()
    {
        Dictionary<StandardKey, Standard> leadingList = new();
        geotechnicalStandards.ForEach(geotechnicalStandard =>
        {
            // With an empty list the outer ForEach runs zero times, so this indexer is never
            // reached.
            geotechnicalStandards[0].VerificationIds.ForEach(verification =>
            {
                var verificationKey = new StandardKey(geotechnicalStandard.VerificationGroup, verification);

                if (geotechnicalStandard.UtilisationFactor(out double utilisationFactor, verification))
                {
                    if (leadingList.ContainsKey(verificationKey))
                    {
                        _ = leadingList[verificationKey].UtilisationFactor(out double foundUtilisationFactor, verification);
                        if (utilisationFactor > foundUtilisationFactor)
                        {
                            leadingList[verificationKey] = geotechnicalStandard;
                        }
                    }
                    else
                    {
                        leadingList[verificationKey] = geotechnicalStandard;
                    }
                }
            });
        });
        return leadingList;
    }

}
