/*
 * Derives from Standard_EN1993 and adds no members of its own.
 */
using static Melvavo.pritaro.LoadCases.Standard_EN1993;
namespace Melvavo.pritaro.LoadCases
{
    class Standard_B1993 : Standard_EN1993
    {

    }
}
