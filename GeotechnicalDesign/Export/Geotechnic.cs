/*
 * Output shapes for verification results: VerificationOut carries a name, type, utilisation,
 * formula entries and name-value info pairs, VerificationGraphicOut adds a GraphicOut of 2D and 3D
 * points, and GeotechnicalOut collects the results.
 */
using System.Collections.Generic;
using Import=Melvavo.pritaro.GeotechnicalDesign.Import;

namespace Melvavo.pritaro.GeotechnicalDesign.Export;

internal class GeotechnicalOut
{
    /// <summary>
    /// Typed as object so it can hold VerificationOut and VerificationGraphicOut items alike.
    /// </summary>
    public List<object> Verification { get; set; } = new List<object>();
}

internal class GraphicOut
{
    public List<Import.P2> Area { get; set; } = new List<Import.P2>();
    public List<Import.P3> Body { get; set; } = new List<Import.P3>();
    public Import.P2 Point { get; set; } = new Import.P2();
    public Import.P3 PointTxt { get; set; } = new Import.P3();
}

internal class VerificationOut
{
    public string Name { get; set; }
    public string Type { get; set; }
    public double Utilisation { get; set; }
    public List<object> Formula { get; set; } = new List<object>();
    public List<(string, double)> Info { get; set; } = new List<(string, double)>();
}

internal class VerificationGraphicOut : VerificationOut
{
    public GraphicOut Graphic { get; set; } = new GraphicOut();
}
