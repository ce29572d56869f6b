// Runs the library's two jobs on an input file and prints the result:
//   loadcases FILE [xml|pritaro|json]    load cases and combinations (Actions)
//   geotechnic FILE [json|xml]           spread-foundation verification (GeotechnicalDesign)
using Melvavo.pritaro.GeotechnicalDesign;
using Melvavo.pritaro.LoadCases;

try
{
    string text = File.ReadAllText(args[1]);
    string format = args.Length > 2 ? args[2] : "";
    Console.WriteLine(args[0] switch
    {
        "loadcases" => format switch
        {
            "pritaro" => new Actions(text).GetXmlStrPritaro(),
            "json" => new Actions(text).GetJsonStr(),
            _ => new Actions(text).GetXmlStr()
        },
        "geotechnic" => format == "xml" ? new GeotechnicalDesign(text).Write(text) : new GeotechnicalDesign(text).Write(),
        _ => throw new ArgumentException("usage: loadcases FILE [xml|pritaro|json] | geotechnic FILE [json|xml]")
    });
    return 0;
}
catch (Exception exception)
{
    Console.Error.WriteLine(exception.Message);
    return 1;
}
