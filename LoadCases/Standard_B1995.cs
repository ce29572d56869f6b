/*
 * Derives from Standard_EN1995 and adds no members of its own.
 */
using static Melvavo.pritaro.LoadCases.Standard_EN1995;
namespace Melvavo.pritaro.LoadCases
{
    class Standard_B1995 : Standard_EN1995
    {
    }
}
