// Stand-in for the maker's Melvavo.Geometry library, which is not to be had: only the members that pritaro calls,
// a polygon area closed from lines, with its area, centroid and principal moments of inertia.
using Melvavo.Mathematics;

namespace Melvavo.Geometry.Base2d;

public class Line
{
    public Line(Point2 start, Point2 end)
    {
        Start = start;
        End = end;
    }

    public Point2 Start { get; }
    public Point2 End { get; }
}

public class Border
{
    internal List<Line> Lines { get; } = new();

    public void Add(Line line) => Lines.Add(line);
}

public class Area
{
    private readonly List<Border> borders = new();

    public void Add(Border border) => borders.Add(border);

    /// <summary>area, positive whatever the orientation of the border</summary>
    public double Flaeche => Math.Abs(Sum((l, c) => c) / 2);

    /// <summary>centroid</summary>
    public Point2 Schwerpunkt
    {
        get
        {
            double a6 = 3 * Sum((l, c) => c);
            return new(Sum((l, c) => (l.Start.X + l.End.X) * c) / a6, Sum((l, c) => (l.Start.Y + l.End.Y) * c) / a6);
        }
    }

    /// <summary>angle [deg] of a principal axis through the centroid</summary>
    public double HauptAchsenWinkel
    {
        get
        {
            Centroidal(out double sxx, out double syy, out double sxy);
            return Runtime.Double.ToDeg(0.5 * Math.Atan2(2 * sxy, syy - sxx));
        }
    }

    /// <summary>X: moment of inertia about the principal axis at HauptAchsenWinkel, Y: about the axis at right angles to it, both through the centroid</summary>
    public Point2 HauptTraegheitsMoment
    {
        get
        {
            Centroidal(out double sxx, out double syy, out double sxy);
            double t = Runtime.Double.ToRad(HauptAchsenWinkel), c = Math.Cos(t), s = Math.Sin(t);
            return new(sxx * c * c + syy * s * s - 2 * sxy * s * c, sxx * s * s + syy * c * c + 2 * sxy * s * c);
        }
    }

    // second moments about the centroid: sxx = ∫y² dA, syy = ∫x² dA, sxy = ∫xy dA
    private void Centroidal(out double sxx, out double syy, out double sxy)
    {
        double sign = Math.Sign(Sum((l, c) => c)), area = Flaeche;
        Point2 s = Schwerpunkt;
        sxx = sign * Sum((l, c) => (l.Start.Y * l.Start.Y + l.Start.Y * l.End.Y + l.End.Y * l.End.Y) * c) / 12 - area * s.Y * s.Y;
        syy = sign * Sum((l, c) => (l.Start.X * l.Start.X + l.Start.X * l.End.X + l.End.X * l.End.X) * c) / 12 - area * s.X * s.X;
        sxy = sign * Sum((l, c) => (l.Start.X * l.End.Y + 2 * l.Start.X * l.Start.Y + 2 * l.End.X * l.End.Y + l.End.X * l.Start.Y) * c) / 24 - area * s.X * s.Y;
    }

    // sum over all lines of f(line, cross product of its end points)
    private double Sum(Func<Line, double, double> f)
    {
        double sum = 0;
        foreach (var border in borders)
            foreach (var line in border.Lines)
                sum += f(line, line.Start.X * line.End.Y - line.End.X * line.Start.Y);
        return sum;
    }
}
