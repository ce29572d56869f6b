/*
 * Builds one static lookup table per domain type, keyed by text spellings, and wraps each in a
 * public Converter constructed from it. The tables cover bool, scenario, load type, source, action
 * type, combination type, action role, input load and design standard. Many keys match
 * Translation's keys, so a display text mapped back through Translation.Key yields a key these
 * tables hold. The file also declares the enums for language, combination type, design standard
 * and action role.
 */
using Melvavo.pritaro.Load;
using Melvavo.pritaro.Status;

namespace Melvavo.pritaro.LoadCases;

public class TypConvert
{
    static Dictionary<string, bool> bools = new()
    {
        { "on", true},
        { "off", false}
    };
    /// <summary>
    /// Static field initializers run in textual order, so each dictionary must stay above the
    /// Converter built from it; moved below, it would still be null when the Converter is
    /// constructed.
    /// </summary>
    public static Converter<bool> ToBool = new(bools);
    /// <summary>
    /// Like bools, but with an extra empty-text entry mapping to null, giving a three-way
    /// on/off/unset table.
    /// </summary>
    static Dictionary<string, bool?> bools0 = new()
    {
        { "on", true},
        { "off", false},        
        { "", null}
    };
    public static Converter<bool?> ToBool0 = new(bools0);
    static Dictionary<string, Scenario> scenarios = new()
    {
        { "cold", Scenario.cold },
        { "fire", Scenario.fire },  
    };
    public static Converter<Scenario> ToScenario = new(scenarios);

    static Dictionary<string, LoadTyp> loadTypes = new()
    {
        { "selfweight", LoadTyp.selfweight },
        { "permanent", LoadTyp.permanent },
        { "A", LoadTyp.A },
        { "B", LoadTyp.B },
        { "C", LoadTyp.C },
        { "D", LoadTyp.D },
        { "E", LoadTyp.E },
        { "F", LoadTyp.F },
        { "G", LoadTyp.G },
        { "H", LoadTyp.H },
        { "snow", LoadTyp.snow},
        { "snowOverhanging", LoadTyp.snowOverhanging},
        { "wind", LoadTyp.wind},
        { "accidental", LoadTyp.accidental},
    };
    public static Converter<LoadTyp> ToLoadTyp = new(loadTypes);
    static Dictionary<string, Source> sources = new()
    {
        { "first",Source.first},
        { "second",Source.second},
    };
    public static Converter<Source> ToSource = new(sources);
    static Dictionary<string, ActionTyp> actionTypes = new()
    {
        { "permanent", ActionTyp.G},
        { "prestressing", ActionTyp.P},
        { "variable", ActionTyp.Q},
        { "accidental", ActionTyp.A},
        { "imposed", ActionTyp.I},
        { "imposedRoof", ActionTyp.H},
        { "snow", ActionTyp.S},
        { "snowOverhanging", ActionTyp.So},
        { "wind", ActionTyp.W}
    };
    public static Converter<ActionTyp> ToActionTyp = new(actionTypes);
    /// <summary>
    /// Keys and enum names differ, so the enum name cannot stand in for the key: "final deflection"
    /// gives charCreep and "quasipermanent" gives permanent.
    /// </summary>
    static Dictionary<string, CombinationTyp> combinationTypes = new()
    {
        { "Group A",CombinationTyp.equilibrium},
        { "Group B",CombinationTyp.structure},
        { "accidental", CombinationTyp.accidental},
        { "final deflection",CombinationTyp.charCreep},
        { "instantaneous deflection", CombinationTyp.instantaneous},
        { "net final deflection",CombinationTyp.netfinal},
        { "characteristic",CombinationTyp.characteristic},
        { "frequent",CombinationTyp.frequent},
        { "quasipermanent",CombinationTyp.permanent},
        { "support",CombinationTyp.support },
    };
    public static Converter<CombinationTyp> ToCombinationType = new(combinationTypes);

    static Dictionary<string, ActionCombination> actionCombinations = new()
    {
        { "permanent", ActionCombination.permanent },
        { "lead", ActionCombination.lead },
        { "accompanying", ActionCombination.accompanying },
    };
    public static Converter<ActionCombination> ToActionCombination = new(actionCombinations);

    /// <summary>
    /// The table holds a single input-load object per key, created once when the class is
    /// initialized.
    /// </summary>
    static Dictionary<string, InputLoad> inputLoads = new()
    {
        { "actioneffect", new InputActionEffect()},
        { "force", new InputForce()},
        { "concentratedload",new InputConcentratedLoad()},
        { "lineload", new InputLineLoad()},
        { "distributedload", new InputDistributedLoad()},
        { "earthpressure", new InputEarthPressure()},
    };
    public static Converter<InputLoad> ToInputLoad =new(inputLoads);
    /// <summary>
    /// The EC2, EC3, EC5 and EC9 entries are aliases, so "EC5" and "EN1995" both give
    /// Standard.EN1995.
    /// </summary>
    static Dictionary<string,Standard> standards = new()
    {
        { "EN1990", Standard.EN1990 },
        { "B1990", Standard.B1990 },
        { "EN1992", Standard.EN1992 },
        { "B1992", Standard.B1992 },
        { "EN1993", Standard.EN1993 },
        { "B1993", Standard.B1993 },
        { "EN1995", Standard.EN1995 },
        { "B1995", Standard.B1995 },
        { "EN1999", Standard.EN1999 },
        { "B1999", Standard.B1999 },
        { "EC2", Standard.EN1992 },
        { "EC3", Standard.EN1993 },
        { "EC5", Standard.EN1995 },
        { "EC9", Standard.EN1999 },
    };
    public static Converter<Standard> ToStandad = new(standards);

}
/// <summary>
/// The integer values 0 and 1 index the text arrays in Translation, so reordering or inserting
/// members changes which language Text returns.
/// </summary>
public enum Language
{
    en,
    ger
}
public enum CombinationTyp
{
    equilibrium,
    structure,
    accidental,
    charCreep,
    instantaneous,
    netfinal,
    characteristic,
    frequent,
    permanent,
    support,
}

public enum Standard
{
    EN1990, B1990,
    EN1992, B1992,
    EN1993, B1993,
    EN1995, B1995,
    EN1999, B1999
}

public enum ActionCombination
{
    permanent,
    lead,
    accompanying
}
