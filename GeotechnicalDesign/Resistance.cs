using Melvavo.Runtime;

namespace Melvavo.pritaro.GeotechnicalDesign {

    // ====================================================================================

    /// <summary>
    /// A resistance object with fields defining resistance parameters.
    /// </summary>
    internal class Resistance
    {
        /// <summary>
        /// Exposed in centimetres while R_sges holds metres: setting 2.5 stores 0.025, and reading
        /// multiplies back by 100.
        /// </summary>
        internal double SettlementResistance { get { return R_sges * 100; } set { R_sges = value / 100; } }

        internal double RotationResistance { get { return R_rotation; } set { R_rotation = value; } }

        /// <summary>
        /// total settlement in m
        /// </summary>
        internal double R_sges { get; private set; }

        /// <summary>
        /// rotation in rad
        /// </summary>
        internal double R_rotation { get; private set; }

    }//~class
}//~namespace
