/*
 * Holds process-wide mutable settings: the en-US culture for parsing and formatting numbers, the
 * output language and the snow flag. Reset restores all three to their starting values.
 */
namespace Melvavo.pritaro.LoadCases
{
    internal class Setting
    {
        public static void Reset()
        {
            fmt = new System.Globalization.CultureInfo("en-US");
            lg = Language.ger;
            SnowOver1000 = false;
        }
        public static System.Globalization.CultureInfo fmt = new System.Globalization.CultureInfo("en-US");
        public static Language lg = Language.ger;
        public static bool SnowOver1000 = false;
    }
}
