/*
 * Input records for a geotechnical calculation: GeotechnicIn is the root and holds the standard
 * name, the verification ids and cases, and the geometry, ground and resistance sections.
 * GeometryIn, GroundIn and ResistanceIn each offer Get, which builds the matching Geometry, Ground
 * or Resistance object from their values. VerificationIn and the P2/P3 coordinate holders are
 * plain data.
 */
using System.Collections.Generic;

namespace Melvavo.pritaro.GeotechnicalDesign.Import;

internal class EmbedmentIn
{
    public double LeftRear { get; set; }
    public double RightRear { get; set; }
    public double LeftFront { get; set; }
}

internal class GeometryIn
{
    /// <summary>
    /// Initialised so Get can read it when no embedment is supplied; all three depths are then 0.
    /// </summary>
    public EmbedmentIn EmbedmentDepth { get; set; } = new EmbedmentIn();
    public string FoundationType { get; set; }
    /// <summary>
    /// Has no default, so it must be set before Get is called, because Get reads Size.X and Size.Y.
    /// </summary>
    public P2 Size { get; set; }
    public double AngleOfGround { get; set; }

    /// <summary>
    /// Only the exact, case-sensitive string "pad" maps to Pad; any other value, including null or
    /// "Pad", becomes Strip. The Size pair becomes the foundation dimensions. The three embedment
    /// depths are then passed in left-rear, right-rear, left-front order, and the ground angle is
    /// copied.
    /// </summary>
    internal Geometry Get()
    {
        var g = new Geometry
                {
                    FoundationType
                        = FoundationType == "pad"
                              ? Geometry.SpreadFoundation.Pad
                              : Geometry.SpreadFoundation.Strip,
                    Foundation = new(Size.X, Size.Y)
                };
        g.EmbedmentDepth(EmbedmentDepth.LeftRear, EmbedmentDepth.RightRear, EmbedmentDepth.LeftFront);
        g.AngleOfGround = AngleOfGround;
        return g;
    }
}

internal class P2
{
    /// <summary>
    /// The parameterless constructor leaves both coordinates at 0.
    /// </summary>
    public P2()
    {
    }

    public P2(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; set; }
    public double Y { get; set; }
}

internal class P3
{
    public P3()
    {
    }

    public P3(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
}

internal class GeotechnicIn
{
    /// <summary>
    /// These lists and sections have no initialisers, so they stay null unless the input sets them.
    /// </summary>
    public List<string> VerificationIds { get; set; }
    public string Standard { get; set; }
    public List<VerificationIn> Verification { get; set; }
    public GeometryIn Geometry { get; set; }
    public GroundIn Ground { get; set; }
    public ResistanceIn Resistance { get; set; }
}

internal class GroundIn
{
    public double WeightDensityOfGroundOverBase { get; set; }
    public double WeightDensityOfGroundUnderBase { get; set; }
    public double AngleOfShearingResistance { get; set; }
    public double Cohesion { get; set; }
    public double UndrainedShearStrength { get; set; }
    public double FrictionAngle { get; set; }
    public double ModulDesignValue { get; set; }

    /// <summary>
    /// Copies each ground value one to one into a new Ground; nothing is checked or converted.
    /// </summary>
    internal Ground Get()
    {
        return new Ground
               {
                   WeightDensityOfGroundOverBase = WeightDensityOfGroundOverBase,
                   WeightDensityOfGroundUnderBase = WeightDensityOfGroundUnderBase,
                   AngleOfShearingResistance = AngleOfShearingResistance,
                   Cohesion = Cohesion,
                   UndrainedShearStrength = UndrainedShearStrength,
                   FrictionAngle = FrictionAngle,
                   ModulDesignValue = ModulDesignValue
               };
    }
}

internal class ResistanceIn
{
    public double SettlementResistance { get; set; }
    public double RotationResistance { get; set; }

    internal Resistance Get()
    {
        return new Resistance
               {
                   SettlementResistance = SettlementResistance,
                   RotationResistance = RotationResistance
               };
    }
}

internal class VerificationIn
{
    public string Name { get; set; }
    public string Group { get; set; }
    public string DesignSituation { get; set; }
    public double ExcavationOfGround { get; set; }
    public double MobilisedEffectiveActiveEarthPressure { get; set; }
    public P2 Eccentricity { get; set; }
    public P2 EccentricityPermanent { get; set; }
    public P3 ActionDesign { get; set; }
    public P3 ActionCharacteristic { get; set; }
    public P3 ActionCharacteristicPermanent { get; set; }
    public P3 DestabilisingPermanentDesignValue { get; set; }
    public P3 DestabilisingVariableDesignValue { get; set; }
    public P3 StabilisingPermanentDesignValue { get; set; }
}
