/*
 * Holds the rectangular spread-foundation geometry. Plan dimensions and the three corner depths
 * are converted from centimetres to metres, and the ground angle is converted from degrees to
 * radians. Each dimension or depth setter calls Base, which refits BaseArea, so the plane always
 * reflects whichever input was set last.
 */
namespace Melvavo.pritaro.GeotechnicalDesign;

internal class Geometry
{
    internal enum SpreadFoundation
    {
        Pad,
        Strip,
    }
    internal SpreadFoundation Type { get; private set; }
    internal SpreadFoundation FoundationType { 
        get => Type;
        set => Type = value;
    }

    internal Mathematics.Point2 foundation { get; private set; }
    internal Mathematics.Point2 Foundation {
        // The getter reverses the setter: setting (200, 150) stores (2.0, 1.5), and reading it
        // back gives (200, 150).
        get => new(foundation.X * 100, foundation.Y * 100);
        set
        {
            foundation = new(value.X / 100, value.Y / 100);
            Base();
        }
    }
    internal double dRH { get; private set; } // right rear [m]
    internal double dLH { get; private set; } // left rear [m]
    internal double dLV { get; private set; } // left front [m]
    internal void EmbedmentDepth(double leftRear, double rightRear, double leftFront)
    {
        dLH = leftRear / 100; // cm -> m
        dRH = rightRear / 100; // cm -> m
        dLV = leftFront / 100; // cm -> m
        Base();
    }

    internal double Beta { get; private set; } // [rad]
    internal double AngleOfGround {
        get => Runtime.Double.ToDeg(Beta);
        set => Beta = Runtime.Double.ToRad(value);
    }

    internal Mathematics.Plane3 BaseArea { get; private set; }

    /// <summary>
    /// The corners sit at plus or minus half the width and length, with z set to the negated depth
    /// so the base lies below zero. While width times length is zero, BaseArea keeps its previous
    /// value, so depths set first take effect once Foundation is set.
    /// </summary>
    private void Base()
    {
        if (!Runtime.Double.IsZero(
            foundation.X * foundation.Y))
        {
            var rightFront = new Mathematics.Point3(foundation.X / 2, foundation.Y / 2, -dRH);
            var leftRear = new Mathematics.Point3(-foundation.X / 2, foundation.Y / 2, -dLH);
            var leftFront = new Mathematics.Point3(-foundation.X / 2, -foundation.Y / 2, -dLV);
            BaseArea = new Mathematics.Plane3(rightFront, leftRear, leftFront);
        }
    }
}
