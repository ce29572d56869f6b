/*
 * Defines the two scenarios, with cold as zero and default.
 */
namespace Melvavo.pritaro.Status;

public enum Scenario
{
    cold = 0,
    fire = 1
}
