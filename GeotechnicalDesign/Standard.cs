/*
 * Defines the common shape of a geotechnical verification standard and one concrete standard that
 * adds an uplift check. Each standard carries verification metadata plus Ground, Geometry and
 * Resistance objects, and answers requests for a utilisation factor or a formatted result keyed by
 * a string id. The concrete class first passes each request to its base class and only handles
 * "Uplift" itself. The uplift factor divides the destabilising vertical actions by the stabilising
 * ones, using only the Z components of the stored design values.
 */
using Melvavo.Geometry;
using Melvavo.Mathematics;
using Melvavo.Runtime;

using System.Collections.Generic;
using System;
using Melvavo.pritaro.GeotechnicalDesign.Export;
using Double = Melvavo.Runtime.Double;

namespace Melvavo.pritaro.GeotechnicalDesign {

    // ====================================================================================

    internal abstract class Standard
    {
        internal string VerificationName { get; set; } = "";

        internal string VerificationGroup { get; set; } = "";

        internal List<string> VerificationIds { get; set; } = new();

        internal Ground Ground = new();

        internal Geometry Geometry = new();

        internal Resistance Resistance = new();

        internal abstract string Name();

        internal abstract DateTime Date();

        internal abstract void Load(Import.VerificationIn data);

        /// <summary>
        /// Implementations report through the return value whether they recognised id; the derived
        /// class below returns false with a factor of zero for ids it does not know, so callers
        /// must check the result.
        /// </summary>
        internal abstract bool UtilisationFactor(out double utilisationFactor, string id);

        internal abstract bool Result(out VerificationOut vOut, string id);
    }//~class

    // ====================================================================================

    internal class Standard_B1997_1_1 : Standard_EN1997_1
    {
        /// <summary>
        /// Only the Z component of this and the other two design values enters the uplift check.
        /// </summary>
        internal Point3 DestabilisingPermanentDesignValue { get { return Gdst_d; } set { Gdst_d = value; } }

        internal Point3 DestabilisingVariableDesignValue { get { return Qdst_d; } set { Qdst_d = value; } }

        internal Point3 StabilisingPermanentDesignValue { get { return Gstb_d; } set { Gstb_d = value; } }

        private Point3 Gdst_d;
        private Point3 Qdst_d;
        private Point3 Gstb_d;

        // ---------------------------------------------------------------------

        internal override bool UtilisationFactor(out double utilisationFactor, string id)
        {
            // The base class gets first refusal, so an id it handles is never evaluated as uplift
            // here.
            if (base.UtilisationFactor(out utilisationFactor, id))
                return true;

            if (id == "Uplift")
                return Uplift(out utilisationFactor);

            utilisationFactor = 0;

            return false;
        }
        internal override bool Result(out VerificationOut vOut, string id)
        {
            if (base.Result(out vOut, id)) return true;

            if (id == "Uplift") return Uplift(out vOut);

            vOut = null;

            return false;
        }
        private bool Uplift(out double utilisationFactor)
        {
            utilisationFactor = 0;

            // A zero stabilising value leaves the factor at 0 and returns false, so Result
            // produces no output instead of dividing by zero.
            if (Double.IsZero(Rstb_d())) return false;

            // Example: Gdst_d.Z = 30, Qdst_d.Z = 10, Gstb_d.Z = 50 and R_d = 0 give 40 / 50 = 0.8.
            utilisationFactor = Edst_d() / Rstb_d();

            return true;
        }
        private bool Uplift(out VerificationOut vOut)
        {
            vOut = null;

            if (Uplift(out double r))
            {
                vOut = new()
                {
                    Name = VerificationName,
                    Type = "Uplift",
                    Utilisation = Double.Round(r, 2)
                };
                // The formula lists numerator, separator and denominator so the text reads like
                // "40 / 50", matching the utilisation rounded to two decimals.
                vOut.Formula.Add(Double.Round(Edst_d(), 2));
                vOut.Formula.Add(" / ");
                vOut.Formula.Add(Double.Round(Rstb_d(), 2));
                vOut.Info.Add(("G\u202Fdst,d", Double.Round(Gdst_d.Z, 2)));
                vOut.Info.Add(("Qdst,d", Double.Round(Qdst_d.Z, 2)));
                vOut.Info.Add(("Gstb,d", Double.Round(Gstb_d.Z, 2)));
                vOut.Info.Add(("R,d", Double.Round(R_d(), 4)));

                return true;
            }

            return false;
        }
        private void NameValue(string name, double value, IWriter writer)
        {
            writer.BeginObject();
            writer.WriteTag("Name");
            writer.Write(name);
            writer.WriteTag("Value");
            writer.Write(value);
            writer.EndObject();
        }
        private double Edst_d()
        {
            return Gdst_d.Z + Qdst_d.Z;
        }
        private double Rstb_d()
        {
            return Gstb_d.Z + R_d();
        }
        private double R_d()
        {
            return 0;
        }
    }//~class
}//~namespace
