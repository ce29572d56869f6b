// Stand-in for the maker's Melvavo.Runtime library, which is not to be had: only the members that pritaro calls.
namespace Melvavo.Runtime;

public static class Double
{
    public const double PI = Math.PI;
    public const double HalfPI = Math.PI / 2;
    public const double TwoPI = Math.PI * 2;
    public const double e = Math.E;

    private const double Tolerance = 1e-9;

    public static bool IsZero(double x) => Math.Abs(x) < Tolerance;
    public static bool IsEqual(double a, double b) => IsZero(a - b);
    public static bool IsInfinite(double x) => double.IsInfinity(x);

    public static double Round(double x) => Math.Round(x, MidpointRounding.AwayFromZero);
    public static double Round(double x, int digits) => Math.Round(x, digits, MidpointRounding.AwayFromZero);

    public static double ToDeg(double rad) => rad * 180 / Math.PI;
    public static double ToRad(double deg) => deg * Math.PI / 180;

    public static double Abs(double x) => Math.Abs(x);
    public static double Sqrt(double x) => Math.Sqrt(x);
    public static double Sqr(double x) => x * x;
    public static double Pow(double x, double y) => Math.Pow(x, y);
    public static double Sin(double x) => Math.Sin(x);
    public static double Cos(double x) => Math.Cos(x);
    public static double Tan(double x) => Math.Tan(x);
    public static double Atan(double x) => Math.Atan(x);
    public static double Atan2(double y, double x) => Math.Atan2(y, x);
    public static double Min(double a, double b) => Math.Min(a, b);
    public static double Max(double a, double b) => Math.Max(a, b);
}

public interface IWriter
{
    void BeginObject();
    void EndObject();
    void WriteTag(string tag);
    void Write(string value);
    void Write(double value);
}
