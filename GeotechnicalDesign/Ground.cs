/*
 * Holds the soil parameters of one ground layer for design calculations. Other code can read the
 * raw fields, but only the wrapper properties can set them. Two angles are stored after passing
 * through Double.ToRad, and one modulus is stored multiplied by 1000.
 */
using Melvavo.Runtime;
using Double = Melvavo.Runtime.Double;

namespace Melvavo.pritaro.GeotechnicalDesign
{
    internal class Ground
    {
        /// <summary>
        /// The private setters mean code outside the class writes these values only through the
        /// named properties below.
        /// </summary>
        internal double gamma_o {get; private set; }
        internal double gamma_u {get; private set; }
        /// <summary>
        /// phi keeps the value converted by Double.ToRad, not the number given to
        /// AngleOfShearingResistance.
        /// </summary>
        internal double phi {get; private set; }
        internal double c {get; private set; }
        internal double cu {get; private set; }
        internal double delta_k {get; private set; }
        /// <summary>
        /// EStern is scaled by 1000; for example, setting ModulDesignValue to 25 stores 25000, and
        /// reading it divides back to 25.0.
        /// </summary>
        internal double EStern { get; private set; }

        /// <summary>
        /// This is a plain pass-through with no range check, so zero or negative values are stored
        /// as given.
        /// </summary>
        internal double WeightDensityOfGroundOverBase
        {
            get
            {
                return gamma_o;
            }
            set
            {
                gamma_o = value;
            }
        }

        internal double WeightDensityOfGroundUnderBase
        {
            get
            {
                return gamma_u;
            }
            set
            {
                gamma_u = value;
            }
        }

        internal double AngleOfShearingResistance
        {
            get
            {
                return Double.ToDeg(phi);
            }
            set
            {
                phi = Double.ToRad(value);
            }
        }

        internal double Cohesion
        {
            get
            {
                return c;
            }
            set
            {
                c = value;
            }
        }

        internal double UndrainedShearStrength
        {
            get
            {
                return cu;
            }
            set
            {
                cu = value;
            }
        }
        /// <summary>
        /// This uses the same conversion pair as AngleOfShearingResistance, with delta_k as its
        /// store.
        /// </summary>
        internal double FrictionAngle
        {
            get
            {
                return Double.ToDeg(delta_k);
            }
            set
            {
                delta_k = Double.ToRad(value);
            }
        }
        internal double ModulDesignValue
        {
            get
            {
                return EStern / 1000.0;
            }
            set
            {
                EStern = value * 1000.0;
            }
        }
    }
}
