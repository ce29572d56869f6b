/*
 * Checks a spread foundation for bearing, sliding, toppling, settlement and rotation, using
 * partial factors that depend on a design situation. Load fills the actions, eccentricities and
 * design situation from an import object. UtilisationFactor and Result then dispatch on a string
 * id, first giving the base class a chance to answer. Each check forms a ratio of effect to
 * resistance; Result also builds an export record with formula parts, labelled values and, for
 * most checks, graphic data. Geometry helpers shrink the footprint by the eccentricity and split
 * forces into parts normal and tangential to the base plane, while settlement and rotation share
 * one point list that is filled lazily.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Melvavo.Mathematics;
using Melvavo.Runtime;
using Melvavo.Geometry;
using static Melvavo.pritaro.GeotechnicalDesign.GeotechnicalFunctions;
using static Melvavo.pritaro.GeotechnicalDesign.GeotechnicalDesign;
using static Melvavo.pritaro.GeotechnicalDesign.Geometry;
using Double = Melvavo.Runtime.Double;

namespace Melvavo.pritaro.GeotechnicalDesign
{
    /// <summary>
    /// Every check reads the fields set by Load, so Load has to run before any utilisation or
    /// result is requested.
    /// </summary>
    class Standard_B1997_1_2 : Standard_B1997_1_1
    {

        /// <summary>
        /// Selects the partial factors in GammaR, GammaRu, GammaR_Gl and GammaR_E; those switches
        /// have no BS4 case, so BS4 falls to their default of 0.0.
        /// </summary>
        internal enum DesignSituation
        {
            BS1,
            BS2,
            BS3,
            BS4
        }


        /// <summary>
        /// Depth reached by the settlement integration. A value of 0.0 means "not computed yet",
        /// which makes Get_tG rebuild settlementList; any other value keeps the cached list for
        /// every later call.
        /// </summary>
        private double tG;
        /// <summary>
        /// Each entry pairs a pressure point with the settlement summed at that point so far. The
        /// point's X and Y are in the base frame and shifted by e, its Z is the contact pressure,
        /// and its flag marks the point built from K.
        /// </summary>
        private List<(Point3, double)> settlementList;


        //Action
        private Point3 Fd;
        private Point3 Fk;
        private Point3 Fk_p;
        private Point2 e;
        private Point2 e_p;
        /// <summary>
        /// Fd feeds the design-side values: E_dBearing, the tangential force in both sliding checks
        /// and the pressure height in BearingGraphic.
        /// </summary>
        internal Point3 ActionDesign
        {
            get
            {
                return this.Fd;
            }
            set
            {
                this.Fd = value;
            }
        }

        /// <summary>
        /// Fk feeds the resistance side: R_Gld, the load inclination through Delta_s, m, Sigma0 and
        /// the pressures used in the settlement integration.
        /// </summary>
        internal Point3 ActionCharacteristic
        {
            get
            {
                return this.Fk;
            }
            set
            {
                this.Fk = value;
            }
        }

        /// <summary>
        /// Fk_p is read only by TopplingPermanentGraphic, as the vertical load for the pressure
        /// plot.
        /// </summary>
        internal Point3 ActionCharacteristicPermanent
        {
            get
            {
                return this.Fk_p;
            }
            set
            {
                this.Fk_p = value;
            }
        }

        /// <summary>
        /// The property works at 100 times the scale of e. Setting (30, 0) stores e = (0.3, 0) and
        /// the getter returns (30, 0) again, while every internal formula uses the stored value.
        /// </summary>
        internal Point2 Eccentricity
        {
            get
            {
                return new Point2(this.e.X * 100, this.e.Y * 100);
            }
            set
            {
                this.e = new Point2(value.X / 100, value.Y / 100);
            }
        }

        /// <summary>
        /// Scaled the same way as Eccentricity; e_p is used by E_ep and by the permanent toppling
        /// graphic.
        /// </summary>
        internal Point2 EccentricityPermanent
        {
            get
            {
                return new Point2(this.e_p.X * 100, this.e_p.Y * 100);
            }
            set
            {
                this.e_p = new Point2(value.X / 100, value.Y / 100); 
            }
        }

        private double sigmaV;

        /// <summary>
        /// Added to the overburden in SigmaV, which sets the depth at which the settlement loop
        /// stops.
        /// </summary>
        internal double ExcavationOfGround
        {
            get
            {
                return this.sigmaV;
            
            }
            set
            {
                this.sigmaV = value;
            }

        }

        private double r_pk;
        /// <summary>
        /// Returned by R_pk and divided by GammaR_E in R_pd, so it adds a passive resistance term
        /// to the long-term sliding check.
        /// </summary>
        internal double MobilisedEffectiveActiveEarthPressure
        {
            get
            {
                return this.r_pk;

            }
            set
            {
                this.r_pk = value;
            }
        }

        private DesignSituation BS;

        internal DesignSituation Design_Situation
        {
            get
            {
                return this.BS;

            }
            set
            {
                this.BS = value;
            }
        }

        /// <summary>
        /// Copies the import object into the fields. The eccentricities go through the property
        /// setters, so they are divided by 100 here.
        /// </summary>
        internal override void Load(pritaro.GeotechnicalDesign.Import.VerificationIn vIn)
        {
            // Only the strings "BS1" to "BS3" are mapped; any other string leaves Design_Situation
            // as it was.
            switch (vIn.DesignSituation)
            {
                case "BS1":
                    this.Design_Situation = DesignSituation.BS1;
                    break;
                case "BS2":
                    this.Design_Situation = DesignSituation.BS2;
                    break;
                case "BS3":
                    this.Design_Situation = DesignSituation.BS3;
                    break;
                default:
                    break;
            }

            this.ExcavationOfGround = vIn.ExcavationOfGround;
            this.MobilisedEffectiveActiveEarthPressure = vIn.MobilisedEffectiveActiveEarthPressure;

            this.Eccentricity = new Point2(vIn.Eccentricity.X, vIn.Eccentricity.Y);
            this.EccentricityPermanent = new Point2(vIn.EccentricityPermanent.X, vIn.EccentricityPermanent.Y);

            this.ActionDesign = new Point3(vIn.ActionDesign.X, vIn.ActionDesign.Y, vIn.ActionDesign.Z);
            this.ActionCharacteristic = new Point3(vIn.ActionCharacteristic.X, vIn.ActionCharacteristic.Y, vIn.ActionCharacteristic.Z);
            // The optional vectors are copied only when present; when one is missing, the field
            // keeps its previous value.
            if (vIn.ActionCharacteristicPermanent != null)
            {
                this.ActionCharacteristicPermanent = new Point3(vIn.ActionCharacteristicPermanent.X, vIn.ActionCharacteristicPermanent.Y, vIn.ActionCharacteristicPermanent.Z);
            }
            if (vIn.DestabilisingPermanentDesignValue != null)
            {
                this.DestabilisingPermanentDesignValue = new Point3(vIn.DestabilisingPermanentDesignValue.X, vIn.DestabilisingPermanentDesignValue.Y, vIn.DestabilisingPermanentDesignValue.Z);
            }
            if (vIn.DestabilisingVariableDesignValue != null)
            {
                this.DestabilisingVariableDesignValue = new Point3(vIn.DestabilisingVariableDesignValue.X, vIn.DestabilisingVariableDesignValue.Y, vIn.DestabilisingVariableDesignValue.Z);
            }
            if (vIn.StabilisingPermanentDesignValue != null)
            {
                this.StabilisingPermanentDesignValue = new Point3(vIn.StabilisingPermanentDesignValue.X, vIn.StabilisingPermanentDesignValue.Y, vIn.StabilisingPermanentDesignValue.Z);
            }
        }
        
        internal override string Name()
        {
            return "B 1997-1-2";
        }

        internal override System.DateTime Date()
        {
            return new System.DateTime(2021, 8, 15);
        }

        /// <summary>
        /// Returns the base class answer when the base recognises the id. Otherwise the id picks
        /// one of the checks below, whose bool result says whether the check applies.
        /// </summary>
        internal override bool UtilisationFactor(out double utilisationFactor, string id)
        {
            if (base.UtilisationFactor(out utilisationFactor, id))
            {
                return true;
            }

            switch (id)
            {
                case "Bearing":
                    return Bearing(out utilisationFactor);

                case "BearingShortTerm":
                    return BearingShortTerm(out utilisationFactor);

                case "Sliding":
                    return Sliding(out utilisationFactor);

                case "SlidingShortTerm":
                    return SlidingShortTerm(out utilisationFactor);

                case "Toppling":
                    return Toppling(out utilisationFactor);

                case "TopplingPermanent":
                    return TopplingPermanent(out utilisationFactor);

                case "Settlement":
                    return Settlement(out utilisationFactor);

                case "Rotation":
                    return Rotation(out utilisationFactor);


                // An unknown id gives 0.0 and false, so callers can tell it apart from a real
                // check.
                default:
                    utilisationFactor = 0.0;
                    return false;
            }
        }

        /// <summary>
        /// Same dispatch as UtilisationFactor, but each branch builds the export record. When a
        /// check does not apply, vOut stays null and false is returned.
        /// </summary>
        internal override bool Result(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut, string id)
        {
            if (base.Result(out vOut, id))
            {
                return true;
            }

            switch (id)
            {
                case "Bearing":
                    return Bearing(out vOut);

                case "BearingShortTerm":
                    return BearingShortTerm(out vOut);

                case "Sliding":
                    return Sliding(out vOut);

                case "SlidingShortTerm":
                    return SlidingShortTerm(out vOut);

                case "Toppling":
                    return Toppling(out vOut);

                case "TopplingPermanent":
                    return TopplingPermanent(out vOut);

                case "Settlement":
                    return Settlement(out vOut);

                case "Rotation":
                    return Rotation(out vOut);

                default:
                    vOut = null;
                    return false;
            }
        }

        /// <summary>
        /// Utilisation is the normal design force divided by the design bearing resistance. For
        /// example, F_n(Fd) = 500 and R_Grk = 1400 in BS1 give 500 / (1400 / 1.4) = 0.5.
        /// </summary>
        private bool Bearing(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
        


            // A zero resistance means the check is reported as not applicable instead of dividing
            // by zero.
            if (Double.IsZero(R_dBearing()))
            {
                return false;
            }
            
            utilisationFactor = E_dBearing() / R_dBearing();
            return true;

        }

        /// <summary>
        /// Recomputes the ratio through the numeric overload so that both paths stay identical,
        /// then lists every intermediate value.
        /// </summary>
        private bool Bearing(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;        
            if (Bearing(out double utilisationFactor))
            {
                // Created as the graphic subtype because BearingGraphic casts it to add the
                // pressure block.
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationGraphicOut();
                vOut.Name = this.VerificationName;
                vOut.Type = "Bearing";
                vOut.Utilisation = Double.Round(utilisationFactor, 2);

                // Formula holds the pieces of the displayed expression "Ed / Rd" in order, mixing
                // numbers and text.
                vOut.Formula.Add(Double.Round(E_dBearing(),2));
                vOut.Formula.Add(" / ");
                vOut.Formula.Add(Double.Round(R_dBearing(), 2));

                vOut.Info.Add(("Ed", Double.Round(E_dBearing(), 2)));
                vOut.Info.Add(("Fnd", Double.Round(F_n(this.Fd), 2)));
                vOut.Info.Add(("Fd", Double.Round(F_d(this.Fd), 2)));
                vOut.Info.Add(("Fnk", Double.Round(F_n(this.Fk), 2)));
                vOut.Info.Add(("Ftk", Double.Round(F_t(this.Fk), 2)));
                vOut.Info.Add(("sigmaEk", Double.Round(SigmaE_k(), 2)));
                vOut.Info.Add(("delta_sd", Double.Round(Double.ToDeg(Delta_s(this.Fd)), 2)));
                vOut.Info.Add(("R_Grd", Double.Round(R_dBearing(), 2)));
                vOut.Info.Add(("R_Grk", Double.Round(R_Grk(), 2)));
                vOut.Info.Add(("GammaR", Double.Round(GammaR(), 2)));

                // Lengths are multiplied by 100 and the area by 10000, matching the scale used by
                // the Eccentricity property.
                vOut.Info.Add(("AStrich", Double.Round(AStrich()*10000, 2)));
                vOut.Info.Add(("bStrich", Double.Round(bStrich()*100, 2)));
                vOut.Info.Add(("lStrich", Double.Round(lStrich()*100, 2)));
                vOut.Info.Add(("GammaStrich_u", Double.Round(GammaStrich(Ground.gamma_u), 2)));
                vOut.Info.Add(("N_Gamma", Double.Round(N_Gamma(), 3)));
                vOut.Info.Add(("N_Gamma0", Double.Round(N_Gamma0(), 2)));
                vOut.Info.Add(("iGamma", Double.Round(iGamma(), 3)));
                vOut.Info.Add(("gGamma", Double.Round(gGamma(), 1)));
                vOut.Info.Add(("t_", Double.Round(t_(), 1)));
                vOut.Info.Add(("sGamma", Double.Round(sGamma(), 3)));

                vOut.Info.Add(("GammaStrich_o", Double.Round(GammaStrich(Ground.gamma_o), 2)));
                vOut.Info.Add(("d", Double.Round(d()*100, 2)));
                vOut.Info.Add(("N_q", Double.Round(N_q(), 3)));
                vOut.Info.Add(("N_q0", Double.Round(N_q0(), 2)));
                vOut.Info.Add(("iq", Double.Round(iq(), 3)));
                vOut.Info.Add(("gq", Double.Round(gq(), 1)));
                vOut.Info.Add(("sq", Double.Round(sq(), 3)));
        

                vOut.Info.Add(("c", Double.Round(Ground.c, 2)));
                vOut.Info.Add(("N_c", Double.Round(N_c(), 3)));
                vOut.Info.Add(("N_c0", Double.Round(N_c0(), 2)));
                vOut.Info.Add(("ic", Double.Round(ic(), 3)));
                vOut.Info.Add(("gc", Double.Round(gc(), 1)));
                vOut.Info.Add(("sc", Double.Round(sc(), 3)));

                // These characteristic values show the load inclination, exponent and angle that
                // feed iGamma and iq.
                vOut.Info.Add(("delta_sk", Double.Round(Double.ToDeg(Delta_s(this.Fk)), 2)));
                vOut.Info.Add(("mk", Double.Round(m(this.Fk), 3)));
                vOut.Info.Add(("k", Double.Round(Double.ToDeg(KAngle(this.Fk)), 2)));


                BearingGraphic((pritaro.GeotechnicalDesign.Export.VerificationGraphicOut)vOut);

                return true;
            }
            return false;

        }

        /// <summary>
        /// Undrained bearing uses R_dBearing_ShortTerm; without undrained shear strength the check
        /// is skipped.
        /// </summary>
        private bool BearingShortTerm(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
            if (Double.IsZero(Ground.cu))
            {
                return false;
            }

            utilisationFactor = E_dBearing() / R_dBearing_ShortTerm();
            return true;

        }

        /// <summary>
        /// Builds the same layout as Bearing but with the undrained factors. The "N_q" entry shows
        /// N_q_u, not N_q.
        /// </summary>
        private bool BearingShortTerm(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;
            if (BearingShortTerm(out double utilisationFactor))
            {
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationGraphicOut();
                vOut.Name = this.VerificationName;
                vOut.Type = "BearingShortTerm";
                vOut.Utilisation = Double.Round(utilisationFactor, 2);

                vOut.Formula.Add(Double.Round(E_dBearing(), 2));
                vOut.Formula.Add(" / ");
                vOut.Formula.Add(Double.Round(R_dBearing_ShortTerm(), 2));

                vOut.Info.Add(("Ed", Double.Round(E_dBearing(), 2)));
                vOut.Info.Add(("Fnd", Double.Round(F_n(Fd), 2)));
                vOut.Info.Add(("Ftk", Double.Round(F_t(Fk), 2)));
                vOut.Info.Add(("Fd", Double.Round(F_d(this.Fd), 2)));
            
                vOut.Info.Add(("delta_sd", Double.Round(Double.ToDeg(Delta_s(this.Fd)), 2)));
                vOut.Info.Add(("R_Grud", Double.Round(R_dBearing_ShortTerm(), 2)));
                vOut.Info.Add(("R_Gruk", Double.Round(R_Gruk(), 2)));
                vOut.Info.Add(("GammaRu", Double.Round(GammaRu(), 2)));


                vOut.Info.Add(("AStrich", Double.Round(AStrich() * 10000, 2)));
                vOut.Info.Add(("bStrich", Double.Round(bStrich() * 100, 2)));
                vOut.Info.Add(("lStrich", Double.Round(lStrich() * 100, 2)));
                vOut.Info.Add(("GammaStrich_o", Double.Round(GammaStrich(Ground.gamma_o), 2)));
                vOut.Info.Add(("d", Double.Round(d() * 100, 1)));
                vOut.Info.Add(("N_q", Double.Round(N_q_u(), 3)));


                vOut.Info.Add(("cu", Double.Round(Ground.cu, 3)));
                vOut.Info.Add(("N_c", Double.Round(N_c_u(), 3)));
                vOut.Info.Add(("N_c0", Double.Round(N_c0_u(), 2)));
                vOut.Info.Add(("ic", Double.Round(ic_u(), 3)));
                vOut.Info.Add(("gc", Double.Round(gc_u(), 1)));
                vOut.Info.Add(("sc", Double.Round(sc_u(), 3)));



                BearingGraphic((pritaro.GeotechnicalDesign.Export.VerificationGraphicOut)vOut);

                return true;
            }
            return false;
        }

        /// <summary>
        /// The tangential design force is set against base friction plus the passive term. For
        /// example, F_t = 60, F_n(Fk) = 300, tan(delta_k) = 0.5 and R_pd = 0 give 60 / (150 / 1.1)
        /// = 0.44.
        /// </summary>
        private bool Sliding(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
            // When the characteristic load has no angle relative to the base, the check does not
            // apply.
            if (Double.IsZero(Delta_s(Fk)))
            {
                return false;
            }

            utilisationFactor = F_t(Fd) / (R_Gld() + R_pd());
            return true;

        }

        /// <summary>
        /// Sliding builds a plain VerificationOut with no graphic, so no graphic helper may cast
        /// it.
        /// </summary>
        private bool Sliding(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;
            if (Sliding(out double utilisationFactor))
            {
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationOut
                {
                    Name = this.VerificationName,
                    Type = "Sliding",
                    Utilisation = Double.Round(utilisationFactor, 2)
                };

                vOut.Formula.Add(Double.Round(F_t(Fd), 2));
                vOut.Formula.Add(" / (");
                vOut.Formula.Add(Double.Round(R_Gld(), 2));
                vOut.Formula.Add(" + ");
                vOut.Formula.Add(Double.Round(R_pd(), 2));
                vOut.Formula.Add(")");

                vOut.Info.Add(("Ftd", Double.Round(F_t(Fd), 2)));
                vOut.Info.Add(("R_Gld", Double.Round(R_Gld(), 2)));
                vOut.Info.Add(("R_pd", Double.Round(R_pd(), 2)));
                vOut.Info.Add(("Fnk", Double.Round(F_n(Fk), 2)));
                vOut.Info.Add(("GammaRGl", Double.Round(GammaR_Gl(), 2)));

                return true;
            }
            return false;

        }

        /// <summary>
        /// Undrained sliding resistance is A' · cu / GammaR_Gl, with no friction or passive term.
        /// </summary>
        private bool SlidingShortTerm(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
            // The product is zero if either the load angle or cu is zero, so one test covers both
            // cases.
            if (Double.IsZero(Delta_s(Fk) * Ground.cu))
            {
                return false;
            }

            utilisationFactor = F_t(Fd) / R_Gld_ShortTerm();
            return true;

        }

        private bool SlidingShortTerm(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;
            if (SlidingShortTerm(out double utilisationFactor))
            {
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationOut
                {
                    Name = this.VerificationName,
                    Type = "SlidingShortTerm",
                    Utilisation = Double.Round(utilisationFactor, 2)
                };

                vOut.Formula.Add(Double.Round(F_t(Fd), 2));
                vOut.Formula.Add(" / ");
                vOut.Formula.Add(Double.Round(R_Gld_ShortTerm(), 2));

                vOut.Info.Add(("Ftd", Double.Round(F_t(Fd), 2)));
                vOut.Info.Add(("R_Gld", Double.Round(R_Gld_ShortTerm(), 2)));
                vOut.Info.Add(("AStrich", Double.Round(AStrich() * 10000, 2)));
                vOut.Info.Add(("bStrich", Double.Round(bStrich() * 100, 2)));
                vOut.Info.Add(("lStrich", Double.Round(lStrich() * 100, 2)));
                vOut.Info.Add(("GammaRGl", Double.Round(GammaR_Gl(), 2)));

                return true;
            }
            return false;

        }

        /// <summary>
        /// Compares the squared relative eccentricity with R_e. The check is skipped when e is zero
        /// or in situation BS3.
        /// </summary>
        private bool Toppling(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
            if (Double.IsZero(new Vector2(e.X, e.Y).Length) || Design_Situation == DesignSituation.BS3)
            {
                return false;
            }

            // For example, e.X = 0.3 on a 2.0 wide foundation with e.Y = 0 gives (0.15)² = 0.0225,
            // and 0.0225 / (1/9) = 0.2025.
            utilisationFactor = E_e() / R_e();
            return true;

        }

        private bool Toppling(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;
            if (Toppling(out double utilisationFactor))
            {
                // Graphic subtype, because TopplingGraphic casts it to add the core area and
                // pressure points.
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationGraphicOut
                {
                    Name = this.VerificationName,
                    Type = "Toppling",
                    Utilisation = Double.Round(utilisationFactor, 2)
                };
                vOut.Formula.Add(Double.Round(E_e(), 3));
                vOut.Formula.Add(" / ");
                vOut.Formula.Add(Double.Round(R_e(), 3));
                vOut.Info.Add(("E_e", Double.Round(E_e(), 3)));
                vOut.Info.Add(("R_e", Double.Round(R_e(), 3)));
                vOut.Info.Add(("eX", Double.Round(e.X * 100, 2)));
                vOut.Info.Add(("eY", Double.Round(e.Y * 100, 2)));

                TopplingGraphic((pritaro.GeotechnicalDesign.Export.VerificationGraphicOut)vOut);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Permanent-load variant: a linear sum of relative eccentricities against 1/6, skipped
        /// when e_p is zero or in BS3.
        /// </summary>
        private bool TopplingPermanent(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
            if (Double.IsZero(new Vector2(e_p.X, e_p.Y).Length) || Design_Situation == DesignSituation.BS3)
            {
                return false;
            }


            // For example, e_p = (0.2, 0) on a foundation 2.0 wide gives 0.1 / (1/6) = 0.6.
            utilisationFactor = E_ep() / R_ep();
            return true;
        }

        private bool TopplingPermanent(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;
            if (TopplingPermanent(out double utilisationFactor))
            {
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationGraphicOut();
                vOut.Name = this.VerificationName;
                vOut.Type = "TopplingPermanent";
                vOut.Utilisation = Double.Round(utilisationFactor, 2);
                vOut.Formula.Add(Double.Round(E_ep(), 3));
                vOut.Formula.Add(" / ");
                vOut.Formula.Add(Double.Round(R_ep(), 3)); 
                vOut.Info.Add(("E_ep", Double.Round(E_ep(), 3)));
                vOut.Info.Add(("R_ep", Double.Round(R_ep(), 3)));
                vOut.Info.Add(("epX", Double.Round(e_p.X*100, 2)));
                vOut.Info.Add(("epY", Double.Round(e_p.Y*100, 2)));

                TopplingPermanentGraphic((pritaro.GeotechnicalDesign.Export.VerificationGraphicOut)vOut);

                return true;
            }
            return false;
    }

        /// <summary>
        /// Ratio of the computed settlement under the K point to the allowed settlement in
        /// Resistance.R_sges.
        /// </summary>
        private bool Settlement(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
            if (Double.IsZero(Resistance.R_sges))
            {
                return false;
            }

            // Get_sges returns positive infinity when no PressK entry exists, for example when the
            // reduced area is zero, so the ratio becomes infinite.
            utilisationFactor = Get_sges() / Resistance.R_sges;

            return true;

        }


        /// <summary>
        /// For example, s = 0.012 against 0.03 gives 0.4, shown as "1.2 / 3" because both are
        /// multiplied by 100.
        /// </summary>
        private bool Settlement(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;

            if (Settlement(out double utilisationFactor))
            {
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationGraphicOut();
                vOut.Name = this.VerificationName;
                vOut.Type = "Settlement";
                vOut.Utilisation = Double.Round(utilisationFactor, 2);

                vOut.Formula.Add(Double.Round(Get_sges() * 100, 2));
                vOut.Formula.Add(" / ");
                vOut.Formula.Add(Double.Round(Resistance.R_sges * 100, 2));

                vOut.Info.Add(("s", Double.Round(Get_sges() * 100, 2)));

        

                vOut.Info.Add(("Kx", Double.Round(K().X*100, 1)));
                vOut.Info.Add(("Ky", Double.Round(K().Y*100, 1)));
                vOut.Info.Add(("tG", Double.Round(Get_tG() * 100, 1)));
                vOut.Info.Add(("Fnk", Double.Round(F_n(Fk), 2)));
                vOut.Info.Add(("eX", Double.Round(e.X * 100, 2)));
                vOut.Info.Add(("eY", Double.Round(e.Y * 100, 2)));
                vOut.Info.Add(("bStrich", Double.Round(bStrich() * 100, 2)));
                vOut.Info.Add(("lStrich", Double.Round(lStrich() * 100, 2)));

                SettlementGraphic((pritaro.GeotechnicalDesign.Export.VerificationGraphicOut)vOut);

                return true;
            }
            return false;

        }



        /// <summary>
        /// Utilisation is tan(rotation) · R_rotation, which treats R_rotation as the denominator n
        /// of an allowed slope 1/n.
        /// </summary>
        private bool Rotation(out double utilisationFactor)
        {
            utilisationFactor = 0.0;
            // The check is skipped when there is no limit, or when the settlement plane has no
            // tilt and the inverse slope below would be infinite.
            if (Double.IsZero(Resistance.R_rotation) || Double.IsZero(Double.Tan(Get_rotation())))
            {
                return false;
            }

            // For example, tan = 0.002 (1/500) against R_rotation = 300 gives 0.002 · 300 = 0.6.
            utilisationFactor = Double.Tan(Get_rotation()) / (1.0 / Resistance.R_rotation);

            return true;

        }


        /// <summary>
        /// Shown as "(1/500) / (1/300)", with both inverse slopes rounded to whole numbers.
        /// </summary>
        private bool Rotation(out pritaro.GeotechnicalDesign.Export.VerificationOut vOut)
        {
            vOut = null;

            if(Rotation(out double utilisationFactor))
            {
                vOut = new pritaro.GeotechnicalDesign.Export.VerificationOut
                {
                    Name = this.VerificationName,
                    Type = "Rotation",
                    Utilisation = Double.Round(utilisationFactor, 2)
                };

                vOut.Formula.Add("(1/");
                vOut.Formula.Add(Double.Round(1.0 / Double.Tan(Get_rotation()),0));
                vOut.Formula.Add(") / (1/");
                vOut.Formula.Add(Double.Round(Resistance.R_rotation, 0));
                vOut.Formula.Add(")");


                vOut.Info.Add(("E_r", Double.Round(1.0/Double.Tan(Get_rotation()), 0)));
                vOut.Info.Add(("R_r", Double.Round(Resistance.R_rotation, 0)));

                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes one object holding a Name tag and a Value tag; the writer must be positioned
        /// where an object may start.
        /// </summary>
        private void NameValue(string name, double value, IWriter writer)
        {
            writer.BeginObject();
            writer.WriteTag("Name");
            writer.Write(name);
            writer.WriteTag("Value");
            writer.Write(value);
            writer.EndObject();
        }

        


        //Value function

        private double GammaR()
        {
            // Partial factor for the drained bearing resistance, chosen by the design situation.
            switch (BS)
            {
                case DesignSituation.BS1:
                    return 1.4;

                case DesignSituation.BS2:
                    return 1.3;

                case DesignSituation.BS3:
                    return 1.2;

                default:
                    return 0.0;
            }

        }
        /// <summary>
        /// Partial factor for the undrained bearing resistance, chosen by the design situation.
        /// </summary>
        private double GammaRu()
        {
            switch (BS)
            {
                case DesignSituation.BS1:
                    return 1.6;

                case DesignSituation.BS2:
                    return 1.45;

                case DesignSituation.BS3:
                    return 1.35;

                default:
                    return 0.0;
            }
        }
        /// <summary>
        /// Sliding factor; it is the same in all three mapped situations.
        /// </summary>
        private double GammaR_Gl()
        {
            switch (BS)
            {
                case DesignSituation.BS1:
                    return 1.1;

                case DesignSituation.BS2:
                    return 1.1;

                case DesignSituation.BS3:
                    return 1.1;

                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Factor on the passive term R_pk, with the same values as GammaR.
        /// </summary>
        private double GammaR_E()
        {
            switch (BS)
            {
                case DesignSituation.BS1:
                    return 1.4;

                case DesignSituation.BS2:
                    return 1.3;

                case DesignSituation.BS3:
                    return 1.2;

                default:
                    return 0.0;
            }
        }
        /// <summary>
        /// Angle of the base plane derived from its normal. The normal is first rotated about Z by
        /// MakeXZ so that its tilt can be read from the X and Z components alone.
        /// </summary>
        private double BaseAngle()
        {
            // The base plane must be defined; a NaN plane stops every check that depends on the
            // base angle.
            if(Geometry.BaseArea.IsNaN())
            {
                throw new System.Exception("emty Plane");
            }

            var n = Geometry.BaseArea.Normal * MakeXZ(Geometry.BaseArea.Normal);
            var alpha0 = new Vector2(n.X, n.Z).Angle;
            // NormalizeAnglePlane brings the angle into [0, π) regardless of the normal's sign,
            // and subtracting π/2 measures it from the direction whose Vector2 angle is π/2.
            return NormalizeAnglePlane(alpha0) - Double.HalfPI;
        }


        /// <summary>
        /// Angle between the horizontal load and the direction of b'. The axis chosen by
        /// Is_bStrich_X decides which component is the numerator, and the zero tests avoid dividing
        /// by zero. For example, F = (3, 3, z) gives π/4 either way.
        /// </summary>
        private double KAngle(Point3 F)
        {
            if(Is_bStrich_X())
            {
                if(Double.IsZero(F.Y))
                {
                    return 0.0;

                }
                else if(Double.IsZero(F.X))
                {
                    return Double.HalfPI;
                }
                return Double.Abs(Double.Atan(F.Y / F.X));
            }
            else
            {
                if (Double.IsZero(F.X))
                {
                    return 0.0;

                }
                else if (Double.IsZero(F.Y))
                {
                    return Double.HalfPI;
                }
                return Double.Abs(Double.Atan(F.X / F.Y));
            }



        }

        /// <summary>
        /// Inclination of the resultant from the Z axis: atan(horizontal magnitude / F.Z). For
        /// example, F = (3, 4, 10) gives atan(0.5) ≈ 0.464.
        /// </summary>
        private double ForceAngle(Point3 F)
        {
            var FH = Double.Sqrt(Double.Pow(F.X, 2.0) + Double.Pow(F.Y, 2.0));
            // With no Z component, a tiny divisor is used instead of zero and the angle is
            // rounded.
            if(Double.IsZero(F.Z))
            {
                return Double.Round(Double.Atan(FH / 0.00001));
            }
            return Double.Atan(FH / F.Z);
        }


        /// <summary>
        /// Embedment depth: the largest of the three stored depths and the depth of the base plane
        /// under the foundation corner at (X/2, −Y/2).
        /// </summary>
        private double d()
        {
            Point3 pPlane = default;

            var plane = Geometry.BaseArea;
            // The corner depth is found by intersecting the base plane with a vertical line
            // through that corner, spanning the full int range in Z.
            plane.Intersect(new Point3(Geometry.foundation.X/2.0, -Geometry.foundation.Y / 2.0, - int.MaxValue), new Point3(Geometry.foundation.X / 2.0, -Geometry.foundation.Y / 2.0, int.MaxValue), ref pPlane);
            var z0 = -pPlane.Z;
            // For example, dLH = 1.2, dLV = 0.8, dRH = 1.0 and z0 = 1.5 give d = 1.5.
            return Double.Max(Double.Max(Geometry.dLH, Geometry.dLV), Double.Max(Geometry.dRH, z0));


        }


        /// <summary>
        /// Load inclination relative to the base. Its sign picks the branch in iGamma and iq, and
        /// zero disables the sliding checks.
        /// </summary>
        private double Delta_s(Point3 F)
        {
            return ForceAngle(F) - BaseAngle();
        }

        /// <summary>
        /// Passes the unit weight through unchanged, so every caller uses the raw Ground value.
        /// </summary>
        private double GammaStrich(double gamma)
        {
            return gamma;
        }

        /// <summary>
        /// Reduced width along X: the full width minus twice |e.X|, never below 0. For example, 2.0
        /// − 2 · 0.3 = 1.4; with e.X = 1.2 it gives 0.
        /// </summary>
        private double XStrich()
        {
            return Double.Max(Geometry.foundation.X - 2.0 * Double.Abs(e.X), 0.0);
            
        }

        private double YStrich()
        {
            return Double.Max(Geometry.foundation.Y - 2.0 * Double.Abs(e.Y), 0.0);
        }

        /// <summary>
        /// A strip foundation always uses X as b'. Otherwise the smaller reduced side is b', and a
        /// tie makes Y the b' side.
        /// </summary>
        private bool Is_bStrich_X()
        {
            if(Geometry.Type == SpreadFoundation.Strip)
            {
                return true;
            }
            return XStrich() < YStrich();
        }
        /// <summary>
        /// l' and b' swap axes together, so b' is never the longer side except for strips.
        /// </summary>
        private double lStrich()
        {
            if(Is_bStrich_X())
            {
                return YStrich();
            }
            else
            {
                return XStrich();
            }
        }

        private double bStrich()
        {
            if (Is_bStrich_X())
            {
                return XStrich();
            }
            else
            {
                return YStrich();
            }
        }

        private double AStrich()
        {
            return lStrich() * bStrich();
        }

        /// <summary>
        /// Rotates F into the frame built from the base normal. The rotated X and Y components form
        /// the tangential magnitude, and F_n reads Z as the normal part.
        /// </summary>
        private double F_t(Point3 F)
        {
            var projection = MakeProjection(Geometry.BaseArea.Normal);
            var F_p = (Vector3)(F * projection);
            return Double.Sqrt(Double.Pow(F_p .X, 2.0) + Double.Pow(F_p.Y, 2.0));
        }

        private double F_n(Point3 F)
        {
            var projection = MakeProjection(Geometry.BaseArea.Normal);
            var F_p = (Vector3)(F * projection);
            return F_p.Z;
        }

        /// <summary>
        /// Length of the whole force vector, shown only as information.
        /// </summary>
        private double F_d(Point3 F)
        {
            return ((Vector3)F).Length;
        }


        /// <summary>
        /// Characteristic mean contact stress on the reduced area A'.
        /// </summary>
        private double SigmaE_k()
        {
            return F_n(Fk)/AStrich();
        }

        private double E_dBearing()
        {
            return F_n(Fd);
        }

        /// <summary>
        /// Design resistance is the characteristic resistance divided by the situation factor
        /// GammaR.
        /// </summary>
        private double R_dBearing()
        {
            return R_Grk() / GammaR();
        }


        private double R_dBearing_ShortTerm()
        {
            return R_Gruk() / GammaRu();
        }

        /// <summary>
        /// A' times the sum of the weight, surcharge and cohesion terms, each built from the
        /// matching N factor below. The weight term uses gamma_u and b'; the surcharge term uses
        /// gamma_o and d().
        /// </summary>
        private double R_Grk()
        {
            return AStrich() * (GammaStrich(Ground.gamma_u) * bStrich() * N_Gamma() + GammaStrich(Ground.gamma_o) * d() * N_q() + Ground.c * N_c());
        }

        /// <summary>
        /// Undrained version: a surcharge term with N_q_u plus a cohesion term with cu and N_c_u,
        /// and no weight term.
        /// </summary>
        private double R_Gruk()
        {
            return AStrich() * (GammaStrich(Ground.gamma_o) * d() * N_q_u() + Ground.cu * N_c_u());
        }

        /// <summary>
        /// Each N factor is its base value times the inclination, slope, base-tilt and shape
        /// corrections.
        /// </summary>
        private double N_Gamma()
        {
            return N_Gamma0() * iGamma() * gGamma() * t_() * sGamma();
        }

        private double N_q()
        {
            return N_q0() * iq() * gq() * t_() * sq();
        }

        private double N_c()
        {
            return N_c0() * ic() * gc() * t_() * sc();
        }

        /// <summary>
        /// For phi = 30°: (1 + 0.5) / (1 − 0.5) = 3, and e^(π · 0.5774) ≈ 6.134, so N_q0 ≈ 18.40.
        /// </summary>
        private double N_q0()
        {
            return (1.0 + Double.Sin(Ground.phi)) / (1.0 - Double.Sin(Ground.phi)) * Double.Pow(Double.e, Double.PI * Double.Tan(Ground.phi));
        }

        /// <summary>
        /// For phi = 30° this gives 17.40 · 0.5774 ≈ 10.05.
        /// </summary>
        private double N_Gamma0()
        {
            return (N_q0() - 1.0) * Double.Tan(Ground.phi);
        }

        /// <summary>
        /// For phi = 30° this gives 17.40 / 0.5774 ≈ 30.14.
        /// </summary>
        private double N_c0()
        {
            return (N_q0() - 1.0) * (1.0 / Double.Tan(Ground.phi));
        }

        /// <summary>
        /// Undrained surcharge factor, taken from the slope angle alone.
        /// </summary>
        private double N_q_u()
        {
            return Double.Cos(Geometry.Beta);
        }

        private double N_c_u()
        {
            // Undrained cohesion factor: a fixed base value times the undrained corrections, using
            // tc_u instead of t_.
            return N_c0_u() * ic_u() * gc_u() * tc_u() * sc_u();
        }

        private double N_c0_u()
        {
            return 5.14;
        }

        /// <summary>
        /// Inclination correction for the weight term. The load angle's sign selects the formula,
        /// and the exponent m + 1 links it to the load direction through m.
        /// </summary>
        private double iGamma()
        {
            var delta_s = Delta_s(Fk);
            if(delta_s >= 0.0)
            {
                // For example, delta_s = 0.2, tan = 0.2027 and m = 2 give 0.7973³ ≈ 0.507.
                return Double.Pow(1.0 - Double.Tan(delta_s), m(Fk) + 1.0);
            }
            else
            {
                return Double.Cos(delta_s) * Double.Pow(1.0 - 2.29 * delta_s, 0.64 + 1.6 * Ground.phi);
            }
        }

        private double iq()
        {
            var delta_s = Delta_s(Fk);
            if (delta_s >= 0.0)
            {
                // With the same numbers the exponent is m = 2, so 0.7973² ≈ 0.636.
                return Double.Pow(1.0 - Double.Tan(delta_s), m(Fk));
            }
            else
            {
                return Double.Cos(delta_s) * Double.Pow(1.0 - 1.4 * delta_s, 0.03 + 2.29 * Ground.phi);
            }
        }

        /// <summary>
        /// Derived from iq and N_q0. For example, iq = 0.636 with N_q0 = 18.40 gives (11.70 − 1) /
        /// 17.40 ≈ 0.615.
        /// </summary>
        private double ic()
        {
            return (iq() * N_q0() - 1.0) / (N_q0() - 1.0);
        }

        /// <summary>
        /// Undrained inclination factor. It is real only while F_t(Fk) ≤ A' · cu; for example, F_t
        /// = 50, A' = 4 and cu = 25 give 0.5 + 0.5 · √0.5 ≈ 0.854.
        /// </summary>
        private double ic_u()
        {
            return 0.5 + 0.5 * Double.Pow(1 - F_t(Fk) / (AStrich() * Ground.cu), 0.5);
        }
        

        /// <summary>
        /// Exponent for iGamma and iq: fixed at 2 for strips, otherwise weighted by the load angle
        /// from KAngle. For example, b' = 1 and l' = 2 give 1.667 at angle 0 and 1.333 at π/2.
        /// </summary>
        private double m(Point3 F)
        {
            if(Geometry.Type == SpreadFoundation.Strip)
            {
                return 2.0;
            }
            else
            {
                return (2.0 * bStrich() + lStrich()) / (bStrich() + lStrich()) * Double.Pow(Double.Sin(KAngle(F)), 2.0) + (bStrich() + 2.0 * lStrich()) / (bStrich() + lStrich()) * Double.Pow(Double.Cos(KAngle(F)), 2.0);
            }
        }

        /// <summary>
        /// Slope corrections depend only on Geometry.Beta; at Beta = 0 gGamma, gq and gc are all 1.
        /// </summary>
        private double gGamma()
        {
            return Double.Pow(1.0 - 0.5 * Double.Tan(Geometry.Beta), 6.0);
        }

        private double gq()
        {
            return Double.Pow(1.0 - Double.Tan(Geometry.Beta),1.9);
        }

        /// <summary>
        /// Uses the same N_q0 as the drained factors, so it changes with phi as well as with Beta.
        /// </summary>
        private double gc()
        {
            return (N_q0() * Double.Pow(Double.e, -2.0 * Geometry.Beta * Double.Tan(Ground.phi)) - 1.0) / (N_q0() - 1.0);
        }

        private double gc_u()
        {
            return 1.0 - 0.4 * Double.Tan(Geometry.Beta);
        }


        /// <summary>
        /// Base tilt correction from BaseAngle; a level base gives e^0 = 1.
        /// </summary>
        private double t_()
        {
            return Double.Pow(Double.e, -2.58 * BaseAngle() * Double.Tan(Ground.phi));
        }

        /// <summary>
        /// Undrained base tilt correction, linear in BaseAngle and 1 for a level base.
        /// </summary>
        private double tc_u()
        {
            return 1.0 - 0.39 * BaseAngle();
        }

        /// <summary>
        /// Shape factors are 1 for strips and whenever l'/b' ≥ 5. Otherwise, for b' = 1 and l' = 2,
        /// this gives 1 − 0.15 = 0.85.
        /// </summary>
        private double sGamma()
        {
            if (lStrich() / bStrich() >= 5.0 || Geometry.Type == SpreadFoundation.Strip)
            {
                return 1.0;
            }
            else
            {
                return 1.0 - 0.3 * bStrich() / lStrich();       
            }    
        }

        /// <summary>
        /// For b' = 1, l' = 2 and phi = 30°: 1 + 0.5 · 0.5 = 1.25.
        /// </summary>
        private double sq()
        {
            if (lStrich() / bStrich() >= 5.0 || Geometry.Type == SpreadFoundation.Strip)
            {
                return 1.0;
            }
            else
            {
                return 1.0 + bStrich() / lStrich() * Double.Sin(Ground.phi);
            }
        }

        /// <summary>
        /// Built from sq. With sq = 1.25 and N_q0 = 18.40: (23.0 − 1) / 17.40 ≈ 1.264.
        /// </summary>
        private double sc()
        {
            if (lStrich() / bStrich() >= 5.0 || Geometry.Type == SpreadFoundation.Strip)
            {
                return 1.0;
            }
            else
            {
                return (N_q0() * sq() - 1.0) / (N_q0() - 1.0);
            }
        }

        /// <summary>
        /// For b' = 1 and l' = 2 this gives 1 + 0.2 · 0.5 = 1.1.
        /// </summary>
        private double sc_u()
        {
            if (lStrich() / bStrich() >= 5.0 || Geometry.Type == SpreadFoundation.Strip)
            {
                return 1.0;
            }
            else
            {
                return 1.0 + 0.2 * bStrich() / lStrich();
            }
        }



        /// <summary>
        /// Friction resistance from the characteristic normal force and the base friction angle
        /// Ground.delta_k.
        /// </summary>
        private double R_Gld()
        {
            return F_n(Fk)*Double.Tan(Ground.delta_k)/GammaR_Gl();
        }

        /// <summary>
        /// Design passive term: the stored value from MobilisedEffectiveActiveEarthPressure divided
        /// by GammaR_E.
        /// </summary>
        private double R_pd()
        {
            return R_pk() / GammaR_E();
        }

        private double R_pk()
        {
            return this.r_pk;
        }
        /// <summary>
        /// Undrained sliding resistance over the reduced area, with no passive term.
        /// </summary>
        private double R_Gld_ShortTerm()
        {
            return AStrich() * Ground.cu / GammaR_Gl();
        }

        /// <summary>
        /// Sum of |e_p| divided by the width in each direction; Sliding and Bearing do not use it.
        /// </summary>
        private double E_ep()
        {
            return Double.Abs(e_p.X) / Geometry.foundation.X + Double.Abs(e_p.Y) / Geometry.foundation.Y;
        }

        private double R_ep()
        {
            return 1.0 / 6.0;
        }

        /// <summary>
        /// Squared relative eccentricities. R_e = 1/9 is compared with this, and its root of 1/3
        /// sizes the plotted core.
        /// </summary>
        private double E_e()
        {
            return Double.Pow(Double.Abs(e.X) / Geometry.foundation.X, 2.0) + Double.Pow(Double.Abs(e.Y) / Geometry.foundation.Y, 2.0);

        }

        private double R_e()
        {
            return 1.0 / 9.0;
        }

        /// <summary>
        /// Lazy accessor: the integration runs only while tG is still 0.0, so input changes after
        /// the first run are not picked up by the settlement checks.
        /// </summary>
        private double Get_tG()
        {
            if (Double.IsZero(this.tG))
            {
                calcSettlementListAnd_tG();
            }

            return this.tG;
        }
        /// <summary>
        /// Returns the settlement of the entry flagged PressK. If several carry the flag, the last
        /// one wins; if none does, the result is positive infinity.
        /// </summary>
        private double Get_sges()
        {
            Get_tG();
            var s = double.PositiveInfinity;

            settlementList.ForEach(settlement =>
            {
                if (settlement.Item1.Flags == GeotechnicalDesign.PressK)
                {

                    s = settlement.Item2;
                }
            });

            return s;
        }

        /// <summary>
        /// Fits a plane through the first three entries, using their X and Y with the settlement as
        /// Z. The rotation is then read from its normal the same way BaseAngle reads the base.
        /// </summary>
        private double Get_rotation()
        {
            Get_tG();
            var pl = new Plane3();
            // With fewer than three entries, a default Plane3 is used instead.
            if (settlementList.Count > 2)
            {

                pl = new Plane3(new Point3(settlementList[0].Item1.X, settlementList[0].Item1.Y, settlementList[0].Item2),
                                               new Point3(settlementList[1].Item1.X, settlementList[1].Item1.Y, settlementList[1].Item2),
                                               new Point3(settlementList[2].Item1.X, settlementList[2].Item1.Y, settlementList[2].Item2));

            }
            var n = pl.Normal * MakeXZ(pl.Normal);
            var alpha0 = new Vector2(n.X, n.Z).Angle;
            return Double.HalfPI - Double.Abs(NormalizeAnglePlane(alpha0));
        }



        /// <summary>
        /// Integrates settlement with depth under a set of contact pressure points until the added
        /// stress falls to 20 % of the overburden. It also sets tG to the depth reached.
        /// </summary>
        private void calcSettlementListAnd_tG()
        {
            settlementList = new List<(Point3, double)>();
            // With a zero reduced area, the list stays empty and tG keeps its old value.
            if (!Double.IsZero(XStrich() * YStrich()))
            {
                // Step size is 2 % of the shorter reduced side; for example, X' = 1.4 and Y' = 2
                // give 0.028.
                var deltaZ = Double.Min(XStrich(), YStrich()) * 2.0 / 100.0;
                tG = 0.0;


                // Pressure points are computed for the reduced rectangle with zero eccentricity,
                // then moved by e into foundation coordinates.
                BearingPressure(new Point2(XStrich(), YStrich()), Fk.Z, new Point2(0.0, 0.0), out var _, out var pressurePoints);
                for (int i = 0; i < pressurePoints.Count; i++)
                {
                    pressurePoints[i] = new Point3(pressurePoints[i].X + e.X, pressurePoints[i].Y + e.Y, pressurePoints[i].Z);
                }

                // Adds the K point on the side toward which e points, loaded with the mean
                // pressure Sigma0 and flagged for Get_sges and SettlementGraphic.
                pressurePoints.Add(new Point3(((e.X < 0.0) ? -1:1) * K().X + e.X, ((e.Y < 0.0) ? -1 : 1) * K().Y + e.Y, Sigma0(), GeotechnicalDesign.PressK));

                pressurePoints.ForEach(p =>
                {
                    settlementList.Add((p, 0.0));
                });


                double sigmaZ1;
                double sigmaz;
                // Each pass deepens tG and adds stress / EStern · deltaZ at every point. tG > 0
                // keeps the corner formula free of division by zero. For example, a stress of 40
                // with EStern = 20000 adds 0.000056 per step.
                do
                {
                    tG += deltaZ;
                    sigmaZ1 = SigmaZ1(tG);
                    sigmaz = SigmaZ(XStrich(), YStrich(), new Point2(K().X , K().Y) , tG, Sigma0());


                    settlementList = settlementList.Select(settlement =>
                    {

                        // Each point's own pressure is used as its load intensity, and e is
                        // subtracted again so SigmaZ receives a position relative to the reduced
                        // rectangle's centre.
                        return (settlement.Item1, settlement.Item2 + SigmaZ(XStrich(), YStrich(), new Point2(settlement.Item1.X - e.X, settlement.Item1.Y - e.Y), tG, settlement.Item1.Z) / Ground.EStern * deltaZ);
                    }).ToList();
                } while ((sigmaZ1 * 0.2) < sigmaz);
                
            }
        }

        /// <summary>
        /// Offsets of the K point from the centre of the reduced rectangle. For example, X' = 1.4
        /// and Y' = 2 give (0.518, 0.74).
        /// </summary>
        private Point2 K()
        {
            return new Point2(XStrich()*0.74/2.0, YStrich() * 0.74 / 2.0);
        }

        //sigmaZ

        private double SigmaV()
        {
            // Overburden at base level: surcharge weight over depth d() plus the stored
            // ExcavationOfGround value. For example, 18 · 1.5 + 0 = 27.
            return GammaStrich(Ground.gamma_o)*d()+ this.sigmaV;
        }

        /// <summary>
        /// Adds the weight of soil below the base; at z = 2 with gamma_u = 19 this gives 27 + 38 =
        /// 65, so the loop stops once the added stress is at most 13.
        /// </summary>
        private double SigmaZ1(double z)
        {
            return SigmaV() + GammaStrich(Ground.gamma_u) * z;
        }

        /// <summary>
        /// Mean contact pressure on the reduced rectangle, or 0 when its area is zero. For example,
        /// 280 / 2.8 = 100.
        /// </summary>
        private double Sigma0()
        {
            if(!Double.IsZero(XStrich() * YStrich()))
            {
                return F_n(Fk) / (XStrich() * YStrich());
            }
            return 0.0;
        }

        /// <summary>
        /// Superposes four corner solutions. Point P splits the x by y rectangle into four with
        /// sides x/2 ± P.X and y/2 ± P.Y. For a point outside the rectangle, one side turns
        /// negative and that rectangle's term subtracts. Swapping the sign of P only reorders the
        /// terms.
        /// </summary>
        private double SigmaZ(double x, double y, Point2 P, double z, double sigma0)
        {
            var sigma1 = SigmaZ_x(x / 2.0 - P.X, y / 2.0 + P.Y, z, sigma0);
            var sigma2 = SigmaZ_x(x / 2.0 + P.X, y / 2.0 + P.Y, z, sigma0);
            var sigma3 = SigmaZ_x(x / 2.0 - P.X, y / 2.0 - P.Y, z, sigma0);
            var sigma4 = SigmaZ_x(x / 2.0 + P.X, y / 2.0 - P.Y, z, sigma0);
            return sigma1 + sigma2 + sigma3 + sigma4;
            
        }

        /// <summary>
        /// Vertical stress at depth z under a corner of a uniformly loaded l by b rectangle. An odd
        /// sign in l or b flips the sign of the result.
        /// </summary>
        private double SigmaZ_x(double l, double b, double z, double sigma0)
        {
            var help = 1.0 / (Double.Sqr(l) + Double.Sqr(z)) + 1.0 / (Double.Sqr(b) + Double.Sqr(z));
            help = Double.Atan(l * b / (z * R(l,b,z))) + l * b * z / R(l, b, z) * help;
            return sigma0 / Double.TwoPI * help;
        }

        private double R(double l, double b, double z)
        {
            return Double.Sqrt(Double.Sqr(l) + Double.Sqr(b) + Double.Sqr(z));
        }


        //arithmetic functions

        internal Matrix4 MakeXZ(Vector3 v)
        {
            // The vector is unified first so the vertical test below compares a unit Z component.
            v = v.Unify();
            // A vertical vector has no horizontal direction to rotate by, so the identity is
            // returned.
            if (!Double.IsEqual(Double.Abs(v.Z), 1.0))
            {
                var rotateZ = new Vector2(v.X, v.Y).Angle;
                return Matrix4.MakeRotateZ(rotateZ);
            }
            return Matrix4.Identity;
        }

        /// <summary>
        /// Builds the rotation about Y and then X that F_t and F_n apply to forces. Both angles
        /// come from the negated unit normal, and the X angle is taken after the Y rotation is
        /// applied.
        /// </summary>
        internal Matrix4 MakeProjection(Vector3 v)
        {
            v = v.Unify();

            v = v * -1.0;
            var rotateY = new Vector2(v.X, v.Z).Angle - Double.HalfPI;

            v = v * Matrix4.MakeRotateY(rotateY);

            var rotateX = new Vector2(-v.Y, v.Z).Angle - Double.HalfPI;
            return Matrix4.MakeRotateX(rotateX) * Matrix4.MakeRotateY(rotateY);
        }

        /// <summary>
        /// Brings an angle into (−π, π] in steps of 2π; for example, 4 becomes 4 − 2π ≈ −2.283.
        /// </summary>
        internal double NormalizeAngle(double angle)
        {
            if (angle > Double.PI)
            {
                angle = NormalizeAngle(angle - Double.TwoPI);
            }
            else if (angle <= -Double.PI)
            {
                angle = NormalizeAngle(angle + Double.TwoPI);
            }
            return angle;
        }


        /// <summary>
        /// Brings an angle into [0, π) in steps of π, so opposite normals give the same value. For
        /// example, −0.5 becomes 2.642.
        /// </summary>
        internal double NormalizeAnglePlane(double angle)
        {
            if (angle >= Double.PI)
            {
                angle = NormalizeAnglePlane(angle - Double.PI);
            }
            else if (angle < 0.0)
            {
                angle = NormalizeAnglePlane(angle + Double.PI);
            }
            return angle;
        }

        /// <summary>
        /// Writes a "Point" tag followed by an object with x and y.
        /// </summary>
        void Point(IWriter writer, double x, double y)
        {
            writer.WriteTag("Point");
            writer.BeginObject();
            writer.WriteTag("x");
            writer.Write(x);
            writer.WriteTag("y");
            writer.Write(y);
            writer.EndObject();
        }




        /// <summary>
        /// Draws the reduced rectangle centred on e as a block whose height is the mean design
        /// pressure. Corners are scaled by 100, so e.X = 0.1 and X' = 1.8 give x = 100 and −80.
        /// </summary>
        private void BearingGraphic(pritaro.GeotechnicalDesign.Export.VerificationGraphicOut vOut)
        {
            var deltaZ = Double.Round(Fd.Z / AStrich(),2);
            vOut.Graphic.Body.Add(new pritaro.GeotechnicalDesign.Import.P3(Double.Round((e.X + XStrich()/2.0) * 100, 2), Double.Round((e.Y + YStrich() / 2.0) * 100, 2), deltaZ));
            vOut.Graphic.Body.Add(new pritaro.GeotechnicalDesign.Import.P3(Double.Round((e.X - XStrich() / 2.0) * 100, 2), Double.Round((e.Y + YStrich() / 2.0) * 100, 2), deltaZ));
            vOut.Graphic.Body.Add(new pritaro.GeotechnicalDesign.Import.P3(Double.Round((e.X - XStrich() / 2.0) * 100, 2), Double.Round((e.Y - YStrich() / 2.0) * 100, 2), deltaZ));
            vOut.Graphic.Body.Add(new pritaro.GeotechnicalDesign.Import.P3(Double.Round((e.X + XStrich() / 2.0) * 100, 2), Double.Round((e.Y - YStrich() / 2.0) * 100, 2), deltaZ));
            vOut.Graphic.Point = new pritaro.GeotechnicalDesign.Import.P2(Double.Round(e.X * 100, 2), Double.Round(e.Y * 100 , 2));
        }



        /// <summary>
        /// The core area is drawn with the root of R_e (1/3), so its outline matches the
        /// squared-eccentricity check.
        /// </summary>
        private void TopplingGraphic(pritaro.GeotechnicalDesign.Export.VerificationGraphicOut vOut)
        {
            if (Geometry.Type == SpreadFoundation.Pad)
            {
                CoreGraphicPad(vOut, Double.Sqrt(R_e()));
            }
            else
            {
                CoreGraphicStrip(vOut, Double.Sqrt(R_e()));
            }




            

            // Pressure points here use the full foundation and the real eccentricity, unlike the
            // settlement integration.
            BearingPressure(Geometry.foundation, Fk.Z, e, out var _, out var pressurePoints);

            pressurePoints.ForEach(p =>
            {
                vOut.Graphic.Body.Add(new pritaro.GeotechnicalDesign.Import.P3(Double.Round(p.X * 100, 2), Double.Round(p.Y * 100, 2), Double.Round(p.Z, 2)));
            });

            vOut.Graphic.Point = new pritaro.GeotechnicalDesign.Import.P2(Double.Round(e.X * 100, 2), Double.Round(e.Y * 100, 2));
        }

        /// <summary>
        /// Same layout as TopplingGraphic, but with R_ep, Fk_p and e_p.
        /// </summary>
        private void TopplingPermanentGraphic(pritaro.GeotechnicalDesign.Export.VerificationGraphicOut vOut)
        {
            if (Geometry.Type == SpreadFoundation.Pad)
            {
                CoreGraphicPad(vOut, R_ep());
            }
            else
            {
                CoreGraphicStrip(vOut, R_ep());
            }



         
            BearingPressure(Geometry.foundation, Fk_p.Z, e_p, out var _, out var pressurePoints);

            pressurePoints.ForEach(p =>
            {
                vOut.Graphic.Body.Add(new pritaro.GeotechnicalDesign.Import.P3(Double.Round(p.X * 100, 2), Double.Round(p.Y * 100, 2), Double.Round(p.Z, 2)));
            });

            vOut.Graphic.Point = new pritaro.GeotechnicalDesign.Import.P2(Double.Round(e_p.X * 100, 2), Double.Round(e_p.Y * 100, 2));
        }

        /// <summary>
        /// Core as a diamond with vertices at ±X · r_e and ±Y · r_e; for example, X = 2 and r_e =
        /// 1/3 give 0.67.
        /// </summary>
        private void CoreGraphicPad(pritaro.GeotechnicalDesign.Export.VerificationGraphicOut vOut, double r_e)
        {
        

            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(Double.Round(Geometry.Foundation.X * r_e,2), 0.0));
            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(0.0, Double.Round(Geometry.Foundation.Y * r_e, 2)));
            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(Double.Round(-Geometry.Foundation.X * r_e, 2), 0.0));
            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(0.0, Double.Round(-Geometry.Foundation.Y * r_e, 2)));
        }
        /// <summary>
        /// Strip core: a band of half-width X · r_e spanning the full length Y.
        /// </summary>
        private void CoreGraphicStrip(pritaro.GeotechnicalDesign.Export.VerificationGraphicOut vOut, double r_e)
        {
            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(Double.Round(Geometry.Foundation.X * r_e, 2), Double.Round(-Geometry.Foundation.Y / 2.0, 2)));
            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(Double.Round(Geometry.Foundation.X * r_e, 2), Double.Round(Geometry.Foundation.Y / 2.0, 2)));
            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(Double.Round(-Geometry.Foundation.X * r_e,2), Double.Round(Geometry.Foundation.Y / 2.0, 2)));
            vOut.Graphic.Area.Add(new pritaro.GeotechnicalDesign.Import.P2(Double.Round(-Geometry.Foundation.X * r_e, 2), Double.Round(-Geometry.Foundation.Y / 2.0, 2)));
        }

        /// <summary>
        /// Get_tG ensures settlementList exists before it is read. Settlements are scaled by 100
        /// like the coordinates.
        /// </summary>
        private void SettlementGraphic(pritaro.GeotechnicalDesign.Export.VerificationGraphicOut vOut)
        {
            Get_tG();

            settlementList.ForEach(settlement =>
            {
                // The PressK entry becomes the labelled point; every other entry goes into the
                // body outline.
                if (settlement.Item1.Flags == GeotechnicalDesign.PressK)
                {
                    vOut.Graphic.PointTxt = new pritaro.GeotechnicalDesign.Import.P3(Double.Round(settlement.Item1.X * 100, 2), 
                                                                                     Double.Round(settlement.Item1.Y * 100, 2), 
                                                                                     Double.Round(settlement.Item2 * 100, 2));
                }
                else
                {

                    vOut.Graphic.Body.Add(new pritaro.GeotechnicalDesign.Import.P3(Double.Round(settlement.Item1.X * 100, 2), 
                                                                                   Double.Round(settlement.Item1.Y * 100, 2), 
                                                                                   Double.Round(settlement.Item2 * 100, 2)));
                }
            });
            vOut.Graphic.Point = new pritaro.GeotechnicalDesign.Import.P2(Double.Round(e.X * 100, 2), Double.Round(e.Y * 100,2));
        }






    }


}
