/*
 * Derives from Standard_EN1999 and adds no members of its own.
 */
using static Melvavo.pritaro.LoadCases.Standard_EN1999;
namespace Melvavo.pritaro.LoadCases
{
    class Standard_B1999 : Standard_EN1999
    {
    }
}
