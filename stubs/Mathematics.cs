// Stand-in for the maker's Melvavo.Mathematics library, which is not to be had: only the members that pritaro calls.
// Points and vectors are structs, so that a default value is the origin; v * M applies M to the column vector v (M·v).
namespace Melvavo.Mathematics;

public struct Point2
{
    public Point2(double x, double y, ulong flags = 0)
    {
        X = x;
        Y = y;
        Flags = flags;
    }

    public double X { get; }
    public double Y { get; }
    public ulong Flags { get; }

    public static Point2 operator +(Point2 p, Vector2 v) => new(p.X + v.X, p.Y + v.Y, p.Flags);
}

public struct Point3
{
    public Point3(double x, double y, double z, ulong flags = 0)
    {
        X = x;
        Y = y;
        Z = z;
        Flags = flags;
    }

    public double X { get; }
    public double Y { get; }
    public double Z { get; }
    public ulong Flags { get; }

    public static Point3 operator *(Point3 p, Matrix4 m)
    {
        var (x, y, z) = m.Apply(p.X, p.Y, p.Z, 1);
        return new(x, y, z, p.Flags);
    }

    public static explicit operator Vector3(Point3 p) => new(p.X, p.Y, p.Z);
}

public struct Vector2
{
    public Vector2(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; }
    public double Y { get; }
    public double Angle => Math.Atan2(Y, X);
    public double Length => Math.Sqrt(X * X + Y * Y);
}

public struct Vector3
{
    public Vector3(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public double X { get; }
    public double Y { get; }
    public double Z { get; }
    public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

    public Vector3 Unify() => this * (1 / Length);

    public static Vector3 operator *(Vector3 v, double f) => new(v.X * f, v.Y * f, v.Z * f);

    public static Vector3 operator *(Vector3 v, Matrix4 m)
    {
        var (x, y, z) = m.Apply(v.X, v.Y, v.Z, 0);
        return new(x, y, z);
    }
}

public struct Plane3
{
    private readonly Point3 origin;

    /// <summary>the plane through three points, its normal (b - a) x (c - a) made unit</summary>
    public Plane3(Point3 a, Point3 b, Point3 c)
    {
        origin = a;
        var u = new Vector3(b.X - a.X, b.Y - a.Y, b.Z - a.Z);
        var v = new Vector3(c.X - a.X, c.Y - a.Y, c.Z - a.Z);
        Normal = new Vector3(u.Y * v.Z - u.Z * v.Y, u.Z * v.X - u.X * v.Z, u.X * v.Y - u.Y * v.X).Unify();
    }

    public Vector3 Normal { get; }

    /// <summary>true for a plane that was never set or was set through collinear points</summary>
    public bool IsNaN() => !(Normal.Length > 0);

    /// <summary>where the line through p and q meets the plane</summary>
    public bool Intersect(Point3 p, Point3 q, ref Point3 hit)
    {
        var d = new Vector3(q.X - p.X, q.Y - p.Y, q.Z - p.Z);
        double denominator = Normal.X * d.X + Normal.Y * d.Y + Normal.Z * d.Z;
        if (IsNaN() || Runtime.Double.IsZero(denominator))
            return false;
        double t = (Normal.X * (origin.X - p.X) + Normal.Y * (origin.Y - p.Y) + Normal.Z * (origin.Z - p.Z)) / denominator;
        hit = new Point3(p.X + t * d.X, p.Y + t * d.Y, p.Z + t * d.Z);
        return true;
    }
}

public sealed class Matrix4
{
    private readonly double[,] m;

    private Matrix4(double[,] m)
    {
        this.m = m;
    }

    public static Matrix4 Identity => new(new double[,] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });

    /// <summary>right-handed rotation by angle [rad] about the X axis</summary>
    public static Matrix4 MakeRotateX(double angle)
    {
        double c = Math.Cos(angle), s = Math.Sin(angle);
        return new(new double[,] { { 1, 0, 0, 0 }, { 0, c, -s, 0 }, { 0, s, c, 0 }, { 0, 0, 0, 1 } });
    }

    /// <summary>right-handed rotation by angle [rad] about the Y axis</summary>
    public static Matrix4 MakeRotateY(double angle)
    {
        double c = Math.Cos(angle), s = Math.Sin(angle);
        return new(new double[,] { { c, 0, s, 0 }, { 0, 1, 0, 0 }, { -s, 0, c, 0 }, { 0, 0, 0, 1 } });
    }

    /// <summary>right-handed rotation by angle [rad] about the Z axis</summary>
    public static Matrix4 MakeRotateZ(double angle)
    {
        double c = Math.Cos(angle), s = Math.Sin(angle);
        return new(new double[,] { { c, -s, 0, 0 }, { s, c, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
    }

    public static Matrix4 operator *(Matrix4 a, Matrix4 b)
    {
        var r = new double[4, 4];
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                for (int k = 0; k < 4; k++)
                    r[i, j] += a.m[i, k] * b.m[k, j];
        return new(r);
    }

    internal (double, double, double) Apply(double x, double y, double z, double w)
    {
        double Row(int i) => m[i, 0] * x + m[i, 1] * y + m[i, 2] * z + m[i, 3] * w;
        return (Row(0), Row(1), Row(2));
    }
}
