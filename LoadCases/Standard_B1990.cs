/*
 * Derives from Standard_EN1990 and adds no members of its own.
 */
using static Melvavo.pritaro.LoadCases.Standard_EN1990;
namespace Melvavo.pritaro.LoadCases
{
    class Standard_B1990 : Standard_EN1990
    {
    }
}
