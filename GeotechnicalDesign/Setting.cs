using Melvavo.Runtime;

using System.Globalization;
using System.Text.Json;

namespace Melvavo.pritaro.GeotechnicalDesign {
    // ====================================================================================

    /// <summary>
    /// Settings common to all classes in this assembly.
    /// </summary>
    internal class Setting
    {
        /// <summary>
        /// A fixed culture keeps number text independent of the machine's regional settings.
        /// </summary>
        internal static CultureInfo Fmt = new("en-US");

        /// <summary>
        /// Fields are serialized too, not only properties.
        /// </summary>
        internal static JsonSerializerOptions JsonOptions = new()
        {
            IncludeFields = true
        };
        internal static void Reset()
        {
            Fmt = new("en-US");
        }
    }//~class
}//~namespace
