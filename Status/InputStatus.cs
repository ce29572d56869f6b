/*
 * Holds an input's identifier, scenario and label as settable properties, built empty or from all
 * three values.
 */
namespace Melvavo.pritaro.Status;

public class InputStatus
{
    /// <summary>
    /// Leaves Id and Label null and Scenario at its default, cold.
    /// </summary>
    public InputStatus()
    {
    }

    public InputStatus(string id, Scenario scenario, string label)
    {
        Id       = id;
        Scenario = scenario;
        Label    = label;
    }

    public string   Id       { get; set; }
    public Scenario Scenario { get; set; }
    public string   Label    { get; set; }
}
