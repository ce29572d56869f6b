/*
 * Finds the ground pressure under a rectangular foundation centred on the origin, loaded by a
 * normal force at an eccentricity, including partial lift-off. NeutralAxis searches for a
 * zero-pressure line. In each pass, Restflaeche cuts the rectangle along that line into a contact
 * polygon, Punktreihenfolge sorts its vertices, and Kernpunkt derives a point that is compared
 * with the eccentricity. BearingPressure then evaluates a linear pressure formula on that polygon,
 * taking area, centroid and principal values from Base2DArea.
 */
using Base2d = Melvavo.Geometry.Base2d;

namespace Melvavo.pritaro.GeotechnicalDesign;

//==============================================================================
internal static class GeotechnicalFunctions
{
    /// <summary>
    /// Returns the contact polygon with a pressure in z. Non-corner vertices, such as the cut
    /// points, get 0. Corners get force/area plus two moment terms; each term is force times the
    /// rotated eccentricity component, divided by the matching HauptTraegheitsMoment, times the
    /// rotated vertex coordinate. A corner is dropped when that area or either moment is zero, so
    /// pressureBody can be shorter than the polygon.
    /// </summary>
    internal static void BearingPressure(
        Mathematics.Point2 area,
        double force,
        Mathematics.Point2 eccenter,
        out Mathematics.Point2 neutralAxis,
        out List<Mathematics.Point3> pressureBody)
    {
        pressureBody = new();

        NeutralAxis(area, eccenter, out neutralAxis, out List<Mathematics.Point2> pressurePolygon);
        Base2d.Area pressurePolygonArea = Base2DArea(pressurePolygon);

        double dEX = 0;
        double dEY = 0;
        double dA = pressurePolygonArea.Flaeche;
        double dWx = pressurePolygonArea.HauptTraegheitsMoment.X;
        double dWy = pressurePolygonArea.HauptTraegheitsMoment.Y;
        int size = pressurePolygon.Count;
        double dFn = force;

        // Base2d ist im Uhrzeigersinn
        double winkel = Runtime.Double.ToRad(90 - pressurePolygonArea.HauptAchsenWinkel);

        if (!Runtime.Double.IsZero(dFn))
        {
            dEX = eccenter.X;
            dEY = eccenter.Y;
        }

        // The eccentricity is moved to the polygon centroid and rotated by winkel. The loop
        // applies the same transform to each vertex, so both are expressed in the same axes.
        double dx = ((dEX - pressurePolygonArea.Schwerpunkt.X) * Runtime.Double.Cos(winkel))
                  - ((dEY - pressurePolygonArea.Schwerpunkt.Y) * Runtime.Double.Sin(winkel)); //Ortsvektor Ex
        double dy = ((dEX - pressurePolygonArea.Schwerpunkt.X) * Runtime.Double.Sin(winkel))
                  + ((dEY - pressurePolygonArea.Schwerpunkt.Y) * Runtime.Double.Cos(winkel));//Ortsvektor Ey

        for (int i = 0; i < size; i++)
        {
            // transformiert identisch zu 'Vorzeichenkonvention Teilsicherheitsbeiwerte (Landesinstitut für Baustatik den Baden-Württemberg)'
            double dxs = ((pressurePolygon[i].X - pressurePolygonArea.Schwerpunkt.X) * Runtime.Double.Cos(winkel))
                       - ((pressurePolygon[i].Y - pressurePolygonArea.Schwerpunkt.Y) * Runtime.Double.Sin(winkel));
            double dys = ((pressurePolygon[i].X - pressurePolygonArea.Schwerpunkt.X) * Runtime.Double.Sin(winkel))
                       + ((pressurePolygon[i].Y - pressurePolygonArea.Schwerpunkt.Y) * Runtime.Double.Cos(winkel));

            double dMx = dFn * dx; //Moment um X-Achse
            double dMy = dFn * dy; //Moment um Y-Achse

            if (!Runtime.Double.IsZero((area.X / 2) - Runtime.Double.Abs(pressurePolygon[i].X))
             || !Runtime.Double.IsZero((area.Y / 2) - Runtime.Double.Abs(pressurePolygon[i].Y)))
            {
                pressureBody.Add(new(pressurePolygon[i].X, pressurePolygon[i].Y, 0, pressurePolygon[i].Flags));
            }
            else if (!Runtime.Double.IsZero(dWx * dWy * dA))
            {
                pressureBody.Add(new(pressurePolygon[i].X, pressurePolygon[i].Y, dMx / dWx * dxs + dMy / dWy * dys + dFn / dA, pressurePolygon[i].Flags));
            }
        }
    }

    /// <summary>
    /// Returns the line as n0 along with the contact polygon. Inside the rhombus |ex|/X + |ey|/Y
    /// &lt;= 1/6, n0 is set directly and step0 starts at or below 0.0001, so the loop body runs
    /// once. Outside it, step0 starts at 0.05 and the line is shifted step by step.
    /// </summary>
    internal static void NeutralAxis(
        Mathematics.Point2 area,
        Mathematics.Point2 eccenter,
        out Mathematics.Point2 neutralAxis,
        out List<Mathematics.Point2> pressure)
    {
        double phi = 0;
        double m = 0;
        Mathematics.Point2 S, T, P, Q, R;
        Mathematics.Point2 n0 = new(0, 0);
        int iIS = 1;

        // dWxy holds X·Y³/12 and Y·X³/12, and kern holds the square roots of these divided by the
        // area. For example, area (2, 1) gives dWxy (0.1667, 0.6667), area 2 and kern (0.2887,
        // 0.5774).
        Mathematics.Point2 dWxy = new(area.X * Runtime.Double.Pow(area.Y, 3) / 12, area.Y * Runtime.Double.Pow(area.X, 3) / 12);
        double dArea = area.Y * area.X;

        //Kern
        Mathematics.Point2 kern = new(Runtime.Double.Sqrt(dWxy.X / dArea),
                                      Runtime.Double.Sqrt(dWxy.Y / dArea));
        double step0 = 0.05;

        // With area (2, 1), eccentricity (0.2, 0.1) gives 0.2, which is above 0.1667, so the
        // search branch is taken. Eccentricity (0.1, 0.05) gives 0.1, so the direct branch is
        // taken.
        if ((Runtime.Double.Abs(eccenter.X) / area.X) + (Runtime.Double.Abs(eccenter.Y) / area.Y) > 1d / 6)
        {
            if (!Runtime.Double.IsZero(eccenter.X) && !Runtime.Double.IsZero(eccenter.Y))
            {
                // For a two-way eccentricity, m and phi come from ny = ey/ex through points on a
                // circle of radius b and an ellipse with semi-axes b along x and a along y, while
                // n0 stays at the origin. n0x never exceeds b, so every square root below has a
                // non-negative argument.
                double ny = eccenter.Y / eccenter.X;
                double a = kern.X;
                double b = kern.Y;

                double n0x = Runtime.Double.Sqrt(1 / ((1 / Runtime.Double.Pow(b, 2)) + (Runtime.Double.Pow(ny, 2) / Runtime.Double.Pow(a, 2))));

                //s0
                double s0x;
                double s0y;
                S = new(n0x, 0);
                s0y = ny * S.X;
                S = new(S.X, s0y);

                R = new(S.X, Runtime.Double.Sqrt((b * b) - (S.X * S.X)));
                m = R.Y / R.X;

                T = new(b * Runtime.Double.Cos(Runtime.Double.Atan(m) - Runtime.Double.HalfPI), 0);
                s0x = Runtime.Double.Sqrt((b * b) - (T.X * T.X));
                P = new(T.X, s0x);
                Q = new(P.X, Runtime.Double.Sqrt(a * a * (1-(P.X * P.X) / (b * b))));
                m = Q.Y / Q.X;
                phi = Runtime.Double.Atan2(Q.Y, Q.X);

                if (ny > 0) { m *= -1; }
            }
            else if (Runtime.Double.IsZero(eccenter.Y) && !Runtime.Double.IsZero(eccenter.X))
            {
                phi = Runtime.Double.HalfPI;
                m = 0;
            }
            else if (!Runtime.Double.IsZero(eccenter.Y) && Runtime.Double.IsZero(eccenter.X))
            {
                phi = 0;
                m = 0;
            }
        }
        else
        {
            iIS = 0;
            step0 = 0;

            // A horizontal line at y = Y lies outside the base, so Restflaeche returns the full
            // rectangle.
            if (Runtime.Double.IsZero(eccenter.X) && Runtime.Double.IsZero(eccenter.Y))
            {
                phi = 0;
                n0 = new(area.X, area.Y);
                m = 0;
                step0 = 0.00001;
            }
            else if (Runtime.Double.IsZero(eccenter.Y) && !Runtime.Double.IsZero(eccenter.X))
            {
                phi = Runtime.Double.HalfPI;
                m = 0;
                n0 = new(-Runtime.Double.Pow(kern.Y,2) / eccenter.X, 0);
            }
            else if (Runtime.Double.IsZero(eccenter.X) && !Runtime.Double.IsZero(eccenter.Y))
            {
                phi = 0;
                m = 0;
                n0 = new(0, -Runtime.Double.Pow(kern.X,2) / eccenter.Y);
            }
            else
            {
                // With area (2, 1) and eccentricity (0.1, 0.05), this gives n0 = (-3.333, -1.667)
                // and m = -0.5. That line misses the base, so the full rectangle is used.
                n0 = new(-Runtime.Double.Pow(kern.Y,2) / eccenter.X,
                         -Runtime.Double.Pow(kern.X,2) / eccenter.Y);

                m = -(n0.Y / n0.X);
                phi = Runtime.Double.Atan2(n0.Y, n0.X);
                step0 = 0;
            }
        }

        // A positive step0 moves n0 against the sign of each eccentricity component; a zero
        // component counts as non-positive.
        int n1xIS = 1;
        if (eccenter.X > 0) { n1xIS = -1; }

        int n1yIS = 1;
        if (eccenter.Y > 0) { n1yIS = -1; }

        // Each pass shifts n0, rebuilds and sorts the polygon, and compares Kernpunkt with the
        // eccentricity. Any of three results reverses step0 and halves it: a full rectangle, a
        // kernpunkt nearer the centre while stepping forward, or one farther out while stepping
        // back. Starting from 0.05, nine halvings reach about 0.0000977 and end the loop.
        do
        {
            if (!Runtime.Double.IsEqual(phi, 0) && !Runtime.Double.IsZero(iIS))
            {
                n0 += new Mathematics.Vector2(n1xIS * step0 / Runtime.Double.Sin(phi), 0);
            }

            if (!Runtime.Double.IsEqual(phi, Runtime.Double.HalfPI))
            {
                if (!Runtime.Double.IsZero(eccenter.Y) || !Runtime.Double.IsZero(eccenter.X))
                {
                    if (!Runtime.Double.IsZero(iIS))
                    {
                        n0 += new Mathematics.Vector2(0, n1yIS * step0 / Runtime.Double.Cos(phi));
                    }
                }
            }

            int res = Restflaeche(phi, area, eccenter, n0, m, out pressure);
            Punktreihenfolge(pressure, eccenter);

            if (res != 0)
            {
                step0 *= -0.5;
            }
            else
            {
                Kernpunkt(pressure, n0, area, eccenter, out Mathematics.Point2 kernpunkt);
                if (Runtime.Double.Abs(kernpunkt.X) < Runtime.Double.Abs(eccenter.X) || Runtime.Double.Abs(kernpunkt.Y) < Runtime.Double.Abs(eccenter.Y))
                {
                    if (step0 > 0)
                    {
                        step0 *= -0.5;
                        // continue jumps straight to the while test, so the second comparison is
                        // skipped after this reversal.
                        continue;
                    }
                }

                if (Runtime.Double.Abs(kernpunkt.X) > Runtime.Double.Abs(eccenter.X)
                 || Runtime.Double.Abs(kernpunkt.Y) > Runtime.Double.Abs(eccenter.Y))
                {
                    if (step0 < 0) { step0 *= -0.5; }
                }
            }
        }
        while (Runtime.Double.Abs(step0) > 0.0001);

        neutralAxis = n0;
    }

    /// <summary>
    /// The line is horizontal at y = n0.Y when phi is exactly 0 and vertical at x = n0.X when phi
    /// equals π/2. Otherwise it is y = k1·x + n0.Y, with each end slid along the line onto the top
    /// or bottom edge if it leaves the rectangle. The method returns 1 with the four corners when
    /// cut1 lies outside. Otherwise it returns 0 with three to five unordered points.
    /// </summary>
    private static int Restflaeche(
        double phi,
        Mathematics.Point2 area,
        Mathematics.Point2 eccenter,
        Mathematics.Point2 n0,
        double k1,
        out List<Mathematics.Point2> pressurePolygon)
    {
        pressurePolygon = new();
        Mathematics.Point2 cut1, cut2;
        int iIN = 0;

        if (phi == 0)
        {
            cut1 = new(-area.X / 2, n0.Y);
            cut2 = new(area.X / 2, n0.Y);
        }
        else if (Runtime.Double.IsEqual(phi, Runtime.Double.HalfPI))
        {
            cut1 = new(n0.X, area.Y / 2);
            cut2 = new(n0.X, -area.Y / 2);
        }
        else
        {
            // start
            cut1 = new(-area.X / 2, 0);
            cut1 = new(cut1.X, (k1 * cut1.X) + n0.Y);

            if (cut1.Y > area.Y / 2)
            {
                cut1 = new(0, area.Y / 2);
                cut1 = new((cut1.Y - n0.Y) / k1, cut1.Y);
            }
            else if (cut1.Y < -area.Y / 2)
            {
                cut1 = new(0, -area.Y / 2);
                cut1 = new((cut1.Y - n0.Y) / k1, cut1.Y);
            }

            // end
            cut2 = new(area.X / 2, 0);
            cut2 = new(cut2.X, (k1 * cut2.X) + n0.Y);

            if (cut2.Y > area.Y / 2)
            {
                cut2 = new(0, area.Y / 2);
                cut2 = new((cut2.Y - n0.Y) / k1, cut2.Y);
            }
            else if (cut2.Y < -area.Y / 2)
            {
                cut2 = new(0, -area.Y / 2);
                cut2 = new((cut2.Y - n0.Y) / k1, cut2.Y);
            }
        }

        if (Runtime.Double.Abs(cut1.X) > area.X / 2
         || Runtime.Double.Abs(cut1.Y) > area.Y / 2)
        {
            pressurePolygon.Add(new(area.X / 2, area.Y / 2, GeotechnicalDesign.PressRo));
            pressurePolygon.Add(new(-area.X / 2, area.Y / 2, GeotechnicalDesign.PressLo));
            pressurePolygon.Add(new(-area.X / 2, -area.Y / 2, GeotechnicalDesign.PressLu));
            pressurePolygon.Add(new(area.X / 2, -area.Y / 2, GeotechnicalDesign.PressRu));
            iIN = 1;
        }
        else
        {
            // The start corner lies on the side of the eccentricity, with a zero component counted
            // as negative. Example with area (2, 1), phi 0, n0.Y 0 and positive eccentricity:
            // start at (1, 0.5); cut (-1, 0) adds (-1, 0.5); then (-1, 0) and (1, 0) follow,
            // giving the upper half.
            if (eccenter.X > 0)
            {
                pressurePolygon.Add(eccenter.Y > 0 ? new(area.X / 2, area.Y / 2, GeotechnicalDesign.PressRo) : new(area.X / 2, -area.Y / 2, GeotechnicalDesign.PressRu));
            }
            else
            {
                pressurePolygon.Add(eccenter.Y > 0 ? new(-area.X / 2, area.Y / 2, GeotechnicalDesign.PressLo) : new(-area.X / 2, -area.Y / 2, GeotechnicalDesign.PressLu));
            }

            if (Runtime.Double.IsEqual(cut1.X, -pressurePolygon[0].X)
             || Runtime.Double.IsEqual(cut2.X, -pressurePolygon[0].X))
            {
                if (   !Runtime.Double.IsEqual(cut1.Y, pressurePolygon[0].Y)
                    || !Runtime.Double.IsEqual(cut2.Y, pressurePolygon[0].Y))
                {
                    pressurePolygon.Add(new(-pressurePolygon[0].X, pressurePolygon[0].Y,
                        pressurePolygon[0].X > 0 ? (pressurePolygon[0].Y > 0 ? GeotechnicalDesign.PressLo : GeotechnicalDesign.PressLu)
                                                 : (pressurePolygon[0].Y > 0 ? GeotechnicalDesign.PressRo : GeotechnicalDesign.PressRu)));
                }
            }

            if (!Runtime.Double.IsEqual(cut1.X, pressurePolygon[0].X)
             || !Runtime.Double.IsEqual(cut2.X, pressurePolygon[0].X))
            {
                if (Runtime.Double.IsEqual(cut1.Y, -pressurePolygon[0].Y)
                 || Runtime.Double.IsEqual(cut2.Y, -pressurePolygon[0].Y))
                {
                    pressurePolygon.Add(new(pressurePolygon[0].X, -pressurePolygon[0].Y,
                        pressurePolygon[0].X > 0 ? (pressurePolygon[0].Y > 0 ? GeotechnicalDesign.PressRu : GeotechnicalDesign.PressRo)
                                                 : (pressurePolygon[0].Y > 0 ? GeotechnicalDesign.PressLu : GeotechnicalDesign.PressLo)));
                }
            }

            pressurePolygon.Add(new(cut1.X, cut1.Y, GeotechnicalDesign.PressNull));
            pressurePolygon.Add(new(cut2.X, cut2.Y, GeotechnicalDesign.PressNull));
        }

        return iIN;
    }

    /// <summary>
    /// Sorts the points in place by polar angle in [0, 2π), after turning the angles by a quarter,
    /// half or three-quarter turn depending on the eccentricity quadrant. The polygon has at most
    /// five points, so the swap slot angle[size + 1] stays inside the array. A point exactly at the
    /// centre keeps angle 0.
    /// </summary>
    private static void Punktreihenfolge(List<Mathematics.Point2> pressurePolygon, Mathematics.Point2 eccenter)
    {
        double[] angle = new double[7];
        int size = pressurePolygon.Count;
        int temporaryIndex;
        double temporaryAngle;

        for (int i = 0; i < size; i++)
        {
            if (pressurePolygon[i].X > 0 && pressurePolygon[i].Y > 0) { angle[i] = Runtime.Double.Abs(Runtime.Double.Atan(pressurePolygon[i].Y / pressurePolygon[i].X)); }
            if (pressurePolygon[i].X < 0 && pressurePolygon[i].Y > 0) { angle[i] = Runtime.Double.PI - Runtime.Double.Abs(Runtime.Double.Atan(pressurePolygon[i].Y / pressurePolygon[i].X)); }
            if (pressurePolygon[i].X < 0 && pressurePolygon[i].Y < 0) { angle[i] = Runtime.Double.PI + Runtime.Double.Abs(Runtime.Double.Atan(pressurePolygon[i].Y / pressurePolygon[i].X)); }
            if (pressurePolygon[i].X > 0 && pressurePolygon[i].Y < 0) { angle[i] = Runtime.Double.TwoPI - Runtime.Double.Abs(Runtime.Double.Atan(pressurePolygon[i].Y / pressurePolygon[i].X)); }
            if (pressurePolygon[i].X > 0 && pressurePolygon[i].Y == 0) { angle[i] = 0; }
            if (pressurePolygon[i].X == 0 && pressurePolygon[i].Y > 0) { angle[i] = Runtime.Double.HalfPI; }
            if (pressurePolygon[i].X < 0 && pressurePolygon[i].Y == 0) { angle[i] = Runtime.Double.PI; }
            if (pressurePolygon[i].X == 0 && pressurePolygon[i].Y < 0) { angle[i] = Runtime.Double.PI * 1.5; }
        }

        for (int i = 0; i < size; i++)
        {
            if (eccenter.X < 0 && eccenter.Y >= 0) { angle[i] -= Runtime.Double.HalfPI; }
            else if (eccenter.X < 0 && eccenter.Y < 0) { angle[i] -= Runtime.Double.PI; }
            else if (eccenter.X >= 0 && eccenter.Y < 0) { angle[i] -= 1.5 * Runtime.Double.PI; }

            if (angle[i] < 0) { angle[i] += Runtime.Double.TwoPI; }
        }

        //Reihenfolge festlegen
        temporaryIndex = 0;
        // 99 exceeds any angle below 2π, so j = i always sets temporaryIndex.
        temporaryAngle = 99;
        // This is a selection sort that swaps points together with their angles. For the upper
        // half with no turn, the angles 0, 0.464, 2.678 and π give (1, 0), (1, 0.5), (-1, 0.5),
        // (-1, 0).
        for (int i = 0; i < size; i++)
        {
            for (int j = i; j < size; j++)
            {
                if (angle[j] < temporaryAngle)
                {
                    temporaryAngle = angle[j];
                    temporaryIndex = j;
                }
            }

            angle[size + 1] = angle[i];
            angle[i] = angle[temporaryIndex];
            angle[temporaryIndex] = angle[size + 1];

            Mathematics.Point2 temporaryPoint = pressurePolygon[i];
            pressurePolygon[i] = pressurePolygon[temporaryIndex];
            pressurePolygon[temporaryIndex] = temporaryPoint;

            temporaryAngle = 99;
        }
    }

    /// <summary>
    /// For a one-way eccentricity, the centroid coordinate is moved a third of the way toward the
    /// rectangle edge on its side; for example, centroid y 0.25 with Y = 1 gives 0.3333. Otherwise
    /// the line through the intercepts of N is taken into principal axes. The point -r²/intercept
    /// per axis, with r = sqrt(HauptTraegheitsMoment/Flaeche), is then turned back and shifted by
    /// the centroid.
    /// </summary>
    private static void Kernpunkt(
        List<Mathematics.Point2> pressurePolygon,
        Mathematics.Point2 N,
        Mathematics.Point2 area,
        Mathematics.Point2 eccenter,
        out Mathematics.Point2 Kernpunkt)
    {
        Base2d.Area pressureArea = Base2DArea(pressurePolygon);

        Mathematics.Point2 neutralPointCS, yAxis, xAxis;
        int neutralDefined = 1;

        double dWi = Runtime.Double.ToRad(90 - pressureArea.HauptAchsenWinkel);
        // yAxis is (0, N.Y) and xAxis is (N.X, 0), each moved to the centroid and rotated by dWi.
        double dXa = 0;
        double dXa_g = (dXa - pressureArea.Schwerpunkt.X) * Runtime.Double.Cos(dWi);
        double dYa_g = N.Y - pressureArea.Schwerpunkt.Y;
        double dXa1 = dXa_g - (dYa_g * Runtime.Double.Sin(dWi));
        double dXb = 0;
        double dXb_g = (dXb - pressureArea.Schwerpunkt.X) * Runtime.Double.Sin(dWi);
        double dYb_g = N.Y - pressureArea.Schwerpunkt.Y;
        double dXb1 = dXb_g + (dYb_g * Runtime.Double.Cos(dWi));

        yAxis = new(dXa1, dXb1);

        double dYa = N.X;
        double dYa_g2 = (dYa - pressureArea.Schwerpunkt.X) * Runtime.Double.Cos(dWi);
        double dXa_g2 = 0 - pressureArea.Schwerpunkt.Y;
        double dXa2 = dYa_g2 - (dXa_g2 * Runtime.Double.Sin(dWi));
        double dYb = N.X;
        double dYb_g2 = (dYb - pressureArea.Schwerpunkt.X) * Runtime.Double.Sin(dWi);
        double dXb_g2 = 0 - pressureArea.Schwerpunkt.Y;
        double dXb2 = dYb_g2 + (dXb_g2 * Runtime.Double.Cos(dWi));

        xAxis = new(dXa2, dXb2);

        if (Runtime.Double.IsZero(eccenter.X))
        {
            if (pressureArea.Schwerpunkt.Y < 0) { neutralDefined = -1; }
            Kernpunkt = new(0, pressureArea.Schwerpunkt.Y + (neutralDefined * ((area.Y / 2) - Runtime.Double.Abs(pressureArea.Schwerpunkt.Y)) / 3));
            return;
        }

        if (Runtime.Double.IsZero(eccenter.Y))
        {
            if (pressureArea.Schwerpunkt.X < 0) { neutralDefined = -1; }
            Kernpunkt = new(pressureArea.Schwerpunkt.X + (neutralDefined * ((area.X / 2) - Runtime.Double.Abs(pressureArea.Schwerpunkt.X)) / 3), 0);
            return;
        }

        double dm = (xAxis.Y - yAxis.Y) / (xAxis.X - yAxis.X);
        Mathematics.Point2 pY = new(0, yAxis.Y - (dm * yAxis.X));
        Mathematics.Point2 pX = new(-pY.Y / dm, 0);
        double dWx = Runtime.Double.Sqrt(pressureArea.HauptTraegheitsMoment.X / pressureArea.Flaeche);
        double dWy = Runtime.Double.Sqrt(pressureArea.HauptTraegheitsMoment.Y / pressureArea.Flaeche);
        neutralPointCS = new(-(Runtime.Double.Pow(dWx, 2) / pX.X), -(Runtime.Double.Pow(dWy, 2) / pY.Y));

        Kernpunkt = new(
            pressureArea.Schwerpunkt.X + ((neutralPointCS.X * Runtime.Double.Cos(Runtime.Double.ToRad(pressureArea.HauptAchsenWinkel - 90))) -
                                          (neutralPointCS.Y * Runtime.Double.Sin(Runtime.Double.ToRad(pressureArea.HauptAchsenWinkel - 90)))),
            pressureArea.Schwerpunkt.Y + ((neutralPointCS.X * Runtime.Double.Sin(Runtime.Double.ToRad(pressureArea.HauptAchsenWinkel - 90))) +
                                          (neutralPointCS.Y * Runtime.Double.Cos(Runtime.Double.ToRad(pressureArea.HauptAchsenWinkel - 90)))));
    }

    /// <summary>
    /// Joins each point to the next and the last point back to the first, so the points must
    /// already be in boundary order.
    /// </summary>
    private static Base2d.Area Base2DArea(List<Mathematics.Point2> pressurePolygon)
    {
        Base2d.Border border = new();
        for (int i = 0; i < pressurePolygon.Count; i++)
        {
            Base2d.Line line = new(
                pressurePolygon[i],
                pressurePolygon[i+1==pressurePolygon.Count ? 0 : i + 1]
                );
            border.Add(line);
        }
        Base2d.Area area = new();
        area.Add(border);
        return area;
    }
}
