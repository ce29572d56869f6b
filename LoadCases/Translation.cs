/*
 * Translates fixed keys into English or German display texts and maps a display text back to its
 * key. Both directions use one static table in which each key owns a two-entry array ordered by
 * the Language enum. Keys or texts missing from the table pass through unchanged in both
 * directions, so untranslated texts still display as themselves.
 */
namespace Melvavo.pritaro.LoadCases;

internal static class Translation
{
    /// <summary>
    /// Column 0 is English and column 1 German, matching (int)Language.en and (int)Language.ger;
    /// every array needs both entries, or Text would index past its end for ger. Several keys share
    /// texts: imposed and imposedRoof both give imposed/Nutzlast, and imposedLoad and
    /// imposedRoofLoad both give Nutzlasten in German.
    /// </summary>
    static Dictionary<string, string[]> data = new()
    {
        { "on", new[] { "on", "Ein" } },
        { "off", new[] { "off", "Aus" } },
        { "cold", new[] { "cold", "Normal" } },
        { "fire", new[] { "fire", "Brand" } },
        { "actioneffect", new[] { "actioneffect", "Schnittkraft" } },
        { "force", new[] { "force", "Kraft" } },
        { "concentratedload", new[] { "concentrated load", "Einzellast" } },
        { "lineload", new[] { "lineload", "Gleichlast" } },
        { "distributedload", new[] { "distributed load", "Flächenlast" } },
        { "earthpressure", new[] { "earth pressure", "Erddruck" } },
        { "selfweight", new[] { "selfweight", "Eigengewicht" } },
        { "permanent", new[] { "permanent", "Ständig" } },
        { "snow", new[] { "snow", "Schnee" } },
        { "snowOverhanging", new[] { "snowOverhanging", "Schneeüberhang" } },
        { "wind", new[] { "wind", "Wind" } },
        { "accidental", new[] { "accidental", "Außergewöhnlich" } },
        { "first", new[] { "first", "erste" } },
        { "second", new[] { "second", "zweite" } },
        { "prestressing", new[] { "prestressing", "Vorspannung" } },
        { "variable", new[] { "variable", "Veränderlich" } },
        { "imposed", new[] { "imposed", "Nutzlast" } },
        { "imposedRoof", new[] { "imposed", "Nutzlast" } },
        { "Group A", new[] { "Group A", "Gruppe A" } },
        { "Group B", new[] { "Group B", "Gruppe B" } },
        { "final deflection", new[] { "final deflection", "Enddurchbiegung" } },
        { "characteristic", new[] { "characteristic", "Charakteristisch" } },
        { "frequent", new[] { "frequent", "Häufig" } },
        { "quasipermanent", new[] { "quasi permanent", "Quasi-ständig" } },
        { "instantaneous deflection", new[] { "instantaneous deflection", "Elastische Anfangsdurchbiegung" } },
        { "net final deflection", new[] { "net final deflection", "Gesamte Enddurchbiegung" } },
        { "support", new[] { "support", "Auflager" } },
        { "lead", new[] { "lead", "Leit" } },
        { "accompanying", new[] { "accompanying", "Begleit" } },
        { "normal scenario", new[] { "normal scenario", "Normaltemperatur" } },
        { "fire scenario", new[] { "fire scenario", "Brandfall" } },
        { "all Fields", new[] { "all Fields", "Alle Felder" } },
        { "EQU", new[] { "equilibrium", "Lagesicherheit" } },
        { "STR", new[] { "resistance", "Tragsicherheit" } },
        { "char_creep", new[] { "char. combination with creep", "Char. Kombination mit Kriecheinflüssen" } },
        { "char-creep", new[] { "char. combination without creep", "Char. Kombination ohne Kriecheinflüssen" } },
        { "char", new[] { "char. combination", "Kurzzeitkombination" } },
        { "freq", new[] { "frequent combination", "Häufige Kombination" } },
        { "quasi permanent", new[] { "Quasi-permanent combination", "Langzeitkombination" } },
        { "permanentLoad", new[] { "permanent load", "Ständige Lasten" } },
        { "imposedLoad", new[] { "imposed load", "Nutzlasten" } },
        { "imposedRoofLoad", new[] { "imposed Roof load", "Nutzlasten" } },
        { "snowLoad", new[] { "snow load", "Schneelasten" } },
        { "wind,first", new[] { "wind load Grp. 1", "Windlasten Grp.1" } },
        { "wind,second", new[] { "wind load Grp. 2", "Windlasten Grp.2" } },
        { "accidentalLoad", new[] { "accidental load", "Außergewöhnliche Lasten" } },
        { "total,first", new[] { "total without Wg2", "Gesamtlast ohne Wg2" } },
        { "total,second", new[] { "total without Wg1", "Gesamtlast ohne Wg1" } },
        { "total", new[] { "total", "Gesamtlast" } },
        { "all", new[] { "all", "Alles" } },
        { "node", new[] { "node", "Knoten" } }
    };

    /// <summary>
    /// Looks the key up and picks the array slot by the enum's integer value, so Text(Language.ger,
    /// "snow") gives "Schnee". An unknown key such as "xyz" comes back as is, and a null key
    /// returns null without reaching the dictionary, whose lookup would throw on null.
    /// </summary>
    public static string Text(Language lang, string key)
    {
        if (key != null)
        {
            if (data.ContainsKey(key))
                return data[key][(int)lang];
            else
                return key;
        }
        return key;
    }

    /// <summary>
    /// Scans every pair and returns the first key whose array holds the text in either language, so
    /// "Schnee" or "snow" both give "snow". Where keys share a text, such as "Nutzlast" for imposed
    /// and imposedRoof, the result is whichever pair the enumeration reaches first. A text that is
    /// not found is returned unchanged.
    /// </summary>
    public static string Key(string text)
    {   // return the key of a translated text
        foreach (var pair in data)
        {
            if (Array.Find(pair.Value, v => v == text) != null)
                return pair.Key;
        }
        return text;
    }    
}
