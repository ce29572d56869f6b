/*
 * Holds a model's load cases and status cases and converts them between several input and output
 * forms. Input can be ready-made lists, raw InputLoad and InputStatus lists with a Standard, XML
 * in two element-name schemes, JSON, or a string whose first character picks XML or JSON. Every
 * input path ends in one of the SetActions overloads. Raw inputs are run through Standard_EN1990
 * to build load cases before status combinations. Output is XML in either scheme or a JSON
 * envelope that SetActions(JsonDocument) reads back. The JSON converters at the end map enums and
 * bools to string keys through TypConvert tables.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Melvavo.pritaro.Load;
using Melvavo.pritaro.Status;

namespace Melvavo.pritaro.LoadCases
{
    [Serializable]
    public class Actions
    {
        /// <summary>
        /// Both lists start empty, so an instance from the parameterless constructor writes empty
        /// containers in its XML and JSON output.
        /// </summary>
        private List<LoadCase> loadCases = new List<LoadCase>();
        private List<StatusCase> statusCases = new List<StatusCase>();
        /// <summary>
        /// IncludeFields makes public fields serialize as well as properties. The encoder writes
        /// Basic Latin and Latin-1 Supplement characters literally, so ä is written as is and
        /// characters outside those ranges are escaped. The serializer uses the first converter in
        /// the list that can handle a type, so the specific converters win and
        /// JsonStringEnumConverter only covers the remaining enums, which it writes as names.
        /// </summary>
        private JsonSerializerOptions jsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.Create(UnicodeRanges.BasicLatin, UnicodeRanges.Latin1Supplement),

            Converters =
            {
                new ActionTypJsonConverter(),
                new BoolJsonConverter(),
                new SourceJsonConverter(),
                new ScenarioJsonConverter(),
                new CombinationTypJsonConverter(),
                new ActionCombinationJsonConverter(),
                new JsonStringEnumConverter()
            }
        };
        public Actions()
        {
            // Setting is shared static state that readers write to (InputPritaroXml.Loads sets
            // Setting.SnowOver1000), so each constructor calls Setting.Reset() before any input is
            // read.
            Setting.Reset();
        }
        public Actions(List<StatusCase> statusCases, List<LoadCase> loadCases)
        {
            Setting.Reset();
            SetActions(statusCases, loadCases);
        }
        public Actions(List<InputStatus> status, List<InputLoad> loads, Standard standard)
        {
            Setting.Reset();
            SetActions(status, loads, standard);
        }
        public Actions(System.Xml.XmlDocument inputXML)
        {
            Setting.Reset();
            SetActions(inputXML);
        }
        public Actions(JsonDocument inputJson, Standard? standard = null)
        {
            Setting.Reset();
            SetActions(inputJson, standard);
        }
        public Actions(string inputStr)
        {
            Setting.Reset();
            SetActions(inputStr);
        }

        internal void SetActions(List<InputStatus> statuses, List<InputLoad> loads, Standard standard)
        {
            // Loads must be converted first, because Set(statuses) builds every status's
            // combinations from the loadCases list that this call fills. Reversing the two calls
            // would combine against the previous list.
            this.Set(loads, standard);
            this.Set(statuses, standard);
        }
        internal void SetActions(List<StatusCase> pStatusCases, List<LoadCase> pLoadCases)
        {
            // The caller's lists are stored by reference and not copied, so later changes made
            // through either side are visible to the other.
            this.loadCases = pLoadCases;
            this.statusCases = pStatusCases;
        }

        internal void SetActions(System.Xml.XmlDocument inputXML)
        {
            // Arguments are evaluated left to right, so statuses are read before loads and the
            // standard, and each helper throws if its section is missing.
            this.SetActions(GetStatuses(inputXML), GetLoads(inputXML), GetStandard(inputXML));
        }
        internal void SetActions(JsonDocument inputJson, Standard? standard = null)
        {
            JsonElement root = inputJson.RootElement;
            // Without a top-level "pritaro" property nothing is set, and both lists keep their
            // earlier contents.
            if (root.TryGetProperty("pritaro", out JsonElement pritaro))
            {
                // A "LoadCases" object marks the envelope written by GetJsonStr, so the lists are
                // deserialized directly. Otherwise the JSON is treated as raw input and rebuilt
                // through Standard_EN1990.
                if (pritaro.TryGetProperty("LoadCases", out JsonElement LoadCases))
                {
                    if (LoadCases.TryGetProperty("LoadCases", out JsonElement loadCases))
                    {
                        if (loadCases.TryGetProperty("LoadCase", out JsonElement loadCase))
                        {
                            // The element's JSON text is deserialized again with jsonOptions, so
                            // the same converters as in GetJsonStr apply. A missing inner property
                            // leaves that list unchanged.
                            this.loadCases = JsonSerializer.Deserialize<List<LoadCase>>(loadCase.ToString(), jsonOptions);
                        }
                    }
                    if (LoadCases.TryGetProperty("StatusCases", out JsonElement statusCases))
                    {
                        if (statusCases.TryGetProperty("StatusCase", out JsonElement statusCase))
                        {
                            this.statusCases = JsonSerializer.Deserialize<List<StatusCase>>(statusCase.ToString(), jsonOptions);
                        }
                    }
                }
                else
                {
                    // A standard passed by the caller takes precedence over the one read from the
                    // JSON.
                    this.SetActions(GetStatuses(inputJson), GetLoads(inputJson), standard ?? GetStandard(inputJson));
                }
            }
        }
        internal void SetActions(string inputStr)
        {
            // Only the first character decides the format. "<root/>" goes to XML, while anything
            // else, including text with whitespace before "<", is parsed as JSON.
            if (inputStr.StartsWith('<'))
            {
                System.Xml.XmlDocument xmldat = new System.Xml.XmlDocument();
                xmldat.LoadXml(inputStr);
                this.SetActions(xmldat);
            }
            else
            {
                using JsonDocument doc = JsonDocument.Parse(inputStr);
                // The using declaration disposes the document when this method returns, after
                // SetActions has finished with it.
                this.SetActions(doc);
            }

        }

        public string GetXmlStr(Language lg = Language.ger)
        {
            Setting.lg = lg;
            // The string is built by concatenation, and Setting.lg keeps the given language after
            // the call. With no cases the inner part is
            // "<LoadCases></LoadCases><StatusCases></StatusCases>".
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><pritaro><LoadCases>" + GetXmlLoads() + GetXmlStatuses()
                   + "</LoadCases></pritaro>";
        }
        public string GetXmlStrPritaro()
        {
            // Uses the German element names Lastfälle and Zustände directly under pritaro. It does
            // not set Setting.lg, so whatever language is already set applies.
            return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><pritaro>" + GetXmlLoadsPritaro() + GetXmlStatusesPritaro() + "</pritaro>";
        }
        public System.Xml.XmlDocument GetXmlDoc()
        {
            System.Xml.XmlDocument xmldat = new System.Xml.XmlDocument();
            // GetXmlStr runs with its default, so Setting.lg is left at Language.ger.
            xmldat.LoadXml(GetXmlStr());
            return xmldat;
        }
        public System.Xml.XmlDocument GetXmlDocPritaro()
        {
            System.Xml.XmlDocument xmldat = new System.Xml.XmlDocument();
            xmldat.LoadXml(GetXmlStrPritaro());
            return xmldat;
        }
        public string GetJsonStr()
        {
            // The nesting pritaro / LoadCases / LoadCases.LoadCase and StatusCases.StatusCase
            // matches the path read by SetActions(JsonDocument), so this output can be passed back
            // to the JSON constructor.
            return "{\"pritaro\":{\"LoadCases\":{\"LoadCases\":{\"LoadCase\":" + JsonSerializer.Serialize(loadCases, jsonOptions) +
                   "},\"StatusCases\":{\"StatusCase\":" + JsonSerializer.Serialize(statusCases, jsonOptions) + "}}}}";
        }
        public JsonDocument GetJsonDoc(Language lg = Language.ger)
        {
            Setting.lg = lg;
            return JsonDocument.Parse(GetJsonStr());
        }
        private void Set(List<InputLoad> inputLoads, Standard standard)
        {
            loadCases = Standard_EN1990.getLoadCases(standard, inputLoads);
        }
        private void Set(List<InputStatus> statuses, Standard standard)
        {
            // Every status gets combinations from the same call with the same standard and
            // loadCases, since nothing from temp enters getLoadCombination. New status cases are
            // appended to the existing list rather than replacing it.
            statuses.ForEach(temp =>
            {
                StatusCase statuscase = new StatusCase();
                statuscase.Id = temp.Id;
                statuscase.Label = temp.Label;
                statuscase.Scenario = temp.Scenario;
                statuscase.Combinations = Standard_EN1990.getLoadCombination(standard, loadCases);
                statusCases.Add(statuscase.DeepCopy());
            });
        }
        private List<InputStatus> GetStatuses(System.Xml.XmlDocument xmlStatus)
        {
            // The German element is checked first, so a document that has both Zustände and
            // Statuses is read with InputPritaroXml.
            if (xmlStatus.SelectSingleNode("/pritaro/Zustände") != null)
            {
                return InputPritaroXml.Statuses(xmlStatus);
            }
            else if (xmlStatus.SelectSingleNode("/pritaro/Statuses") != null)
            {
                return InputXml.Statuses(xmlStatus);
            }
            else
            {
                // Missing statuses raise LoadCasesException, whereas GetLoads and GetStandard
                // raise a plain Exception for their missing sections.
                throw new LoadCasesException("no statuses in XML");
            }
        }
        private List<InputLoad> GetLoads(System.Xml.XmlDocument xmlLoads)
        {
            if (xmlLoads.SelectSingleNode("/pritaro/Lasten") != null)
            {
                return InputPritaroXml.Loads(xmlLoads);
            }
            else if (xmlLoads.SelectSingleNode("/pritaro/Loads") != null)
            {
                return InputXml.Loads(xmlLoads);
            }
            else
            {
                throw new Exception("no loads in XML");
            }
        }
        private Standard GetStandard(System.Xml.XmlDocument xmlStandard)
        {
            if (xmlStandard.SelectSingleNode("/pritaro/Nachweis") != null)
            {
                return InputPritaroXml.GetStandard(xmlStandard);
            }
            else if (xmlStandard.SelectSingleNode("/pritaro/Standard") != null)
            {
                return InputXml.GetStandard(xmlStandard);
            }
            else
            {
                throw new Exception("no standard in XML");
            }
        }
        private string GetXmlLoads()
        {
            string xmlStr = "<LoadCases>";
            // Each case appends its own XML fragment, and += creates a new string for every case.
            loadCases.ForEach(loadcase => xmlStr += loadcase.GetXml());
            xmlStr += "</LoadCases>";
            return xmlStr;
        }
        private string GetXmlLoadsPritaro()
        {
            string xmlStr = "<Lastfälle>";
            loadCases.ForEach(loadcase => xmlStr += loadcase.GetXmlPritaro());
            xmlStr += "</Lastfälle>";
            return xmlStr;
        }
        private string GetXmlStatuses()
        {
            string xmlStr = "<StatusCases>";
            statusCases.ForEach(statuscase => xmlStr += statuscase.GetXml());
            xmlStr += "</StatusCases>";
            return xmlStr;
        }
        private string GetXmlStatusesPritaro()
        {
            string xmlStr = "<Zustände>";
            statusCases.ForEach(statuscase => xmlStr += statuscase.GetXmlPritaro());
            xmlStr += "</Zustände>";
            return xmlStr;
        }
        private List<InputStatus> GetStatuses(JsonDocument jsonLoads)
        {
            return InputJson.Statuses(jsonLoads);
        }
        private List<InputLoad> GetLoads(JsonDocument jsonLoads)
        {
            return InputJson.Loads(jsonLoads);
        }
        private Standard GetStandard(JsonDocument jsonLoads)
        {
            return InputJson.GetStandard(jsonLoads);
        }
        public bool FieldEquals(Actions obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The comparison is positional, so the same cases in another order compare as unequal.
            // For example, [A,B] against [B,A] returns false at index 0.
            if (this.loadCases.Count != obj.loadCases.Count)
            {
                return false;
            }
            for (int i = 0; i < obj.loadCases.Count; i++)
            {
                if (!(obj.loadCases[i].FieldEquals(this.loadCases[i])))
                {
                    return false;
                }
            }
            if (this.statusCases.Count != obj.statusCases.Count)
            {
                return false;
            }
            for (int i = 0; i < obj.statusCases.Count; i++)
            {
                if (!(obj.statusCases[i].FieldEquals(this.statusCases[i])))
                {
                    return false;
                }
            }
            return true;
        }

        public Actions DeepCopy()
        {
            // MemberwiseClone copies every field shallowly, so the copy shares the jsonOptions
            // instance with the original. Only the two lists are replaced below.
            Actions copy = (Actions)this.MemberwiseClone();
            // The copy gets fresh lists of per-element deep copies, so editing a case in the copy
            // does not reach the original's cases.
            copy.loadCases = new List<LoadCase>();
            foreach (LoadCase loadcase in this.loadCases)
            {
                copy.loadCases.Add(loadcase.DeepCopy());
            }
            copy.statusCases = new List<StatusCase>();
            foreach (StatusCase statuscase in this.statusCases)
            {
                copy.statusCases.Add(statuscase.DeepCopy());
            }

            return copy;
        }
    }
    /// <summary>
    /// Reads a JSON string and maps it to an ActionTyp through the TypConvert table. Writing looks
    /// up the key for the value in the same table.
    /// </summary>
    public class ActionTypJsonConverter : JsonConverter<Melvavo.pritaro.Load.ActionTyp>
    {
        public override Melvavo.pritaro.Load.ActionTyp Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Utf8JsonReader.GetString throws for tokens other than strings and null, so a value
            // stored as a number cannot be read.
            string? value = reader.GetString();
            return TypConvert.ToActionTyp.Typ(value);
        }
        public override void Write(Utf8JsonWriter writer, Melvavo.pritaro.Load.ActionTyp Value, JsonSerializerOptions options)
            => writer.WriteStringValue(TypConvert.ToActionTyp.Key(Value));
    }
    /// <summary>
    /// Because this converter is registered for bool, every bool field is written as a string key
    /// instead of true or false. Reads go through TypConvert.ToBool, while writes go through
    /// TypConvert.ToBool0.
    /// </summary>
    public class BoolJsonConverter : JsonConverter<bool>
    {
        public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string? value = reader.GetString();
            return TypConvert.ToBool.Typ(value);
        }
        public override void Write(Utf8JsonWriter writer, bool Value, JsonSerializerOptions options)
            => writer.WriteStringValue(TypConvert.ToBool0.Key(Value));
    }
    public class SourceJsonConverter : JsonConverter<Melvavo.pritaro.Load.Source>
    {
        public override Melvavo.pritaro.Load.Source Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string? value = reader.GetString();
            return TypConvert.ToSource.Typ(value);
        }
        public override void Write(Utf8JsonWriter writer, Melvavo.pritaro.Load.Source Value, JsonSerializerOptions options)
            => writer.WriteStringValue(TypConvert.ToSource.Key(Value));
    }
    public class ScenarioJsonConverter : JsonConverter<Status.Scenario>
    {
        public override Scenario Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return TypConvert.ToScenario.Typ(reader.GetString());
        }
        public override void Write(Utf8JsonWriter writer, Scenario Value, JsonSerializerOptions options)
            => writer.WriteStringValue(TypConvert.ToScenario.Key(Value));
    }
    public class CombinationTypJsonConverter : JsonConverter<CombinationTyp>
    {
        public override CombinationTyp Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string? value = reader.GetString();
            return TypConvert.ToCombinationType.Typ(value);
        }
        public override void Write(Utf8JsonWriter writer, CombinationTyp Value, JsonSerializerOptions options)
            => writer.WriteStringValue(TypConvert.ToCombinationType.Key(Value));
    }
    public class ActionCombinationJsonConverter : JsonConverter<ActionCombination>
    {
        public override ActionCombination Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string? value = reader.GetString();
            return TypConvert.ToActionCombination.Typ(value);
        }
        public override void Write(Utf8JsonWriter writer, ActionCombination Value, JsonSerializerOptions options)
            => writer.WriteStringValue(TypConvert.ToActionCombination.Key(Value));
    }

    /// <summary>
    /// Provides two-way lookup between string keys and values of T over one dictionary, which the
    /// caller supplies and which is kept by reference.
    /// </summary>
    public class Converter<T>
    {
        private Dictionary<string, T> data;
        public Converter(Dictionary<string, T> list)
        {
            data = list;
        }
        public T Typ(string name)
        {
            // Key lookup is exact under the dictionary's comparer, and an unknown name raises
            // LoadCasesException.
            if (data.ContainsKey(name)) return data[name];
            throw new LoadCasesException("Converter failed, no Key found");
        }
        public string Key(T name)
        {
            // The reverse lookup is a linear scan with Equals, so it makes one comparison per
            // entry. If several keys share a value, the key enumerated first is returned.
            foreach (KeyValuePair<string, T> entry in this.data)
            {
                if (entry.Value.Equals(name))
                {
                    return entry.Key;
                }
            }
            throw new LoadCasesException("Converter failed, no Typ found");
        }
    }
}
