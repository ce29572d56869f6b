/*
 * Reads the German-named XML layout into InputStatus, InputLoad and Standard values:
 * /pritaro/Zustände/Zustand, /pritaro/Lasten/Last, and the Name attribute of /pritaro/Nachweis.
 * Statuses and Loads walk their node lists and rethrow any per-node failure as LoadCasesException.
 * Loads also reads a category string and writes Setting.SnowOver1000 as a side effect. Each load
 * node is routed by its child elements to a typed builder, which parses numbers with en-US
 * formatting, fills shared data through GetBasics and then calls setLoad.
 */
using System.Globalization;
using System.Xml;
using Melvavo.pritaro.Load;
using Melvavo.pritaro.Status;

namespace Melvavo.pritaro.LoadCases
{
    public partial class InputPritaroXml
    {
        /// <summary>
        /// With en-US formatting "." is the decimal separator, so "2.5" parses as 2.5 whatever the
        /// machine culture is.
        /// </summary>
        private static CultureInfo fmt = new CultureInfo("en-US");
        public static List<InputStatus> Statuses(XmlDocument xmlStatuses)
        {
            List<InputStatus> statuses = new List<InputStatus>();
            // If SelectNodes returns null, the ?? supplies an empty node list from a blank
            // document, so the Count check below always has a list to test.
            XmlNodeList xmlStatus = xmlStatuses.SelectNodes("/pritaro/Zustände/Zustand") ?? new XmlDocument().SelectNodes("//empty");
            if (xmlStatus.Count > 0)
            {
                foreach (XmlNode node in xmlStatus)
                {
                    // Any failure inside one node, such as a missing attribute or an unknown
                    // scenario key, is replaced by a generic LoadCasesException and the original
                    // exception is discarded. A single bad node stops the whole read.
                    try
                    {
                        InputStatus status = new InputStatus();
                        status.Id = node.Attributes.GetNamedItem("Name").Value;
                        // The Typ text goes through Translation.Key first, and that result is then
                        // mapped to a Scenario.
                        status.Scenario = TypConvert.ToScenario.Typ(Translation.Key(node.Attributes.GetNamedItem("Typ").Value));
                        status.Label = Translation.Key(node.Attributes.GetNamedItem("Bezeichnung").Value);
                        statuses.Add(status);
                    }
                    catch
                    {
                        throw new LoadCasesException("Fehler beim einlesen eines Zustandes");
                    }
                }
            }
            else
            {
                // At least one Zustand is required, and zero nodes raise an exception instead of
                // returning an empty list.
                throw new LoadCasesException("keine gültiger Zustand vorhanden");
            }
            return statuses;
        }
        public static List<InputLoad> Loads(XmlDocument xmlLoads, bool basics = false)
        {
            List<InputLoad> loads = new List<InputLoad>();
            // Kategorien
            string category = "";
            // Without a Kategorie element every load gets the empty string as its category.
            if (xmlLoads.SelectSingleNode("/pritaro/AblaufParam/Lastfälle/Kategorie") != null)
            {
                category = xmlLoads.SelectSingleNode("/pritaro/AblaufParam/Lastfälle/Kategorie")!.InnerText;
            }
            if (xmlLoads.SelectSingleNode("/pritaro/AblaufParam/Lastfälle/Über1000") != null)
            {
                // This writes shared static state rather than a field of the result, which is why
                // Actions calls Setting.Reset() before reading.
                Setting.SnowOver1000 = TypConvert.ToBool.Typ(Translation.Key(xmlLoads.SelectSingleNode("/pritaro/AblaufParam/Lastfälle/Über1000")!.InnerText));
            }
            XmlNodeList xmlLoad = xmlLoads.SelectNodes("/pritaro/Lasten/Last") ?? new XmlDocument().SelectNodes("//empty");

            if (xmlLoad.Count > 0)
            {
                foreach (XmlNode node in xmlLoad)
                {
                    try
                    {
                        InputLoad? load = null;
                        // With basics set, only GetBasics runs. load stays null unless GetBasics
                        // assigns it through the ref, and null loads are not added.
                        if (basics)
                        {
                            GetBasics(node, category, ref load);
                        }
                        else
                        {
                            // Child elements are checked in the order N, Fz, Art, so a node with
                            // both N and Fz becomes an action effect.
                            if (node.SelectSingleNode("N") != null) load = ActionEffect(node, category);
                            else if (node.SelectSingleNode("Fz") != null) load = Force(node, category);
                            else if (node.SelectSingleNode("Art") != null)
                            {
                                // The Art checks are separate ifs rather than else-if, so a later
                                // match overwrites an earlier one. Art text that matches none of
                                // them leaves load null, and the node is skipped without error.
                                if (Translation.Key(node.SelectSingleNode("Art")!.InnerText) == "earthpressure") load = EarthPressure(node, category);
                                if (Translation.Key(node.SelectSingleNode("Art")!.InnerText) == "lineload")
                                {
                                    // More than one Abstand child (one per direction, x and y)
                                    // routes the node to DistributedLoad. A single Abstand routes
                                    // it to LineLoad.
                                    if (node.SelectNodes("Abstand")!.Count > 1)
                                    {
                                        load = DistributedLoad(node, category);
                                    }
                                    else
                                    {
                                        load = LineLoad(node, category);
                                    }
                                }
                                // This comparison uses the raw text without Translation.Key, so
                                // only that exact spelling matches.
                                if (node.SelectSingleNode("Art")!.InnerText == "Trapezlast")
                                    load = LineLoad(node, category);
                                if (Translation.Key(node.SelectSingleNode("Art")!.InnerText) == "concentratedload")
                                    load = ConcentratedLoad(node, category);
                            }
                        }
                        if (load != null) loads.Add(load);
                    }
                    catch
                    {
                        throw new LoadCasesException("Fehler beim einlesen einer Last");
                    }
                }
            }
            else
            {
                throw new LoadCasesException("keine gültige Last vorhanden");
            }
            return loads;
        }
        public static Standard GetStandard(XmlDocument xmlStandard)
        {
            if (xmlStandard.SelectSingleNode("/pritaro/Nachweis/@Name") != null)
            {
                // The attribute text is looked up directly, without Translation.Key.
                return TypConvert.ToStandad.Typ(xmlStandard.SelectSingleNode("/pritaro/Nachweis/@Name")!.InnerText);
            }
            else
            {
                throw new LoadCasesException("keine gültige Normenangabe vorhanden");
            }
        }
        private static InputActionEffect ActionEffect(XmlNode node, string category)
        {
            // A missing element makes the ! dereference throw, and Loads turns that into its
            // LoadCasesException.
            double N = Convert.ToDouble(node.SelectSingleNode("N")!.InnerText, fmt);
            double V2 = Convert.ToDouble(node.SelectSingleNode("V2")!.InnerText, fmt);
            double V3 = Convert.ToDouble(node.SelectSingleNode("V3")!.InnerText, fmt);
            double M2 = Convert.ToDouble(node.SelectSingleNode("M2")!.InnerText, fmt); //y
            double M3 = Convert.ToDouble(node.SelectSingleNode("M3")!.InnerText, fmt); //z
            double M1 = Convert.ToDouble(node.SelectSingleNode("M1")!.InnerText, fmt);
            InputActionEffect input = new InputActionEffect();
            GetBasics(node, category, ref input);
            input.setLoad(N, V2, V3, M2, M3, M1);
            return input;
        }
        private static InputForce Force(XmlNode node, string category)
        {
            // Fz becomes the first setLoad argument and Fy the second.
            double X = Convert.ToDouble(node.SelectSingleNode("Fz")!.InnerText, fmt);
            double Y = Convert.ToDouble(node.SelectSingleNode("Fy")!.InnerText, fmt);
            InputForce input = new InputForce();
            GetBasics(node, category, ref input);
            input.setLoad(X, Y);
            return input;
        }
        private static InputConcentratedLoad ConcentratedLoad(XmlNode node, string category)
        {
            double start = Convert.ToDouble(node.SelectSingleNode("Anfang")!.InnerText, fmt);
            string span = node.SelectSingleNode("Feld")!.InnerText;
            string distance = node.SelectSingleNode("Abstand")!.InnerText;
            InputConcentratedLoad input = new InputConcentratedLoad();
            GetBasics(node, category, ref input);
            // Variations depends on input.Typ, so it is computed only after GetBasics, which
            // receives input by ref.
            input.Variations = GetVariations(input.Typ);
            input.setLoad(span, start, distance, false);
            return input;
        }
        private static InputLineLoad LineLoad(XmlNode node, string category)
        {
            double start = Convert.ToDouble(node.SelectSingleNode("Anfang")!.InnerText, fmt);
            string span = node.SelectSingleNode("Feld")!.InnerText;
            double end = Convert.ToDouble(node.SelectSingleNode("Ende")!.InnerText, fmt);
            string distance = node.SelectSingleNode("Abstand")!.InnerText;
            string length = node.SelectSingleNode("Länge")!.InnerText;
            InputLineLoad input = new InputLineLoad();
            GetBasics(node, category, ref input);
            input.Variations = GetVariations(input.Typ);
            input.setLoad(span, start, end, distance, length, false);
            return input;
        }
        private static InputDistributedLoad DistributedLoad(XmlNode node, string category)
        {
            double load = Convert.ToDouble(node.SelectSingleNode("Einwirkung")!.InnerText, fmt);
            string span = node.SelectSingleNode("Feld")!.InnerText;
            // The x and y values are chosen by the Dir attribute. Distances are passed on as
            // strings, while lengths are parsed to doubles.
            string distance_x = node.SelectSingleNode("Abstand[@Dir='x']")!.InnerText;
            string distance_y = node.SelectSingleNode("Abstand[@Dir='y']")!.InnerText;
            double length_x = Convert.ToDouble(node.SelectSingleNode("Länge[@Dir='x']")!.InnerText, fmt);
            double length_y = Convert.ToDouble(node.SelectSingleNode("Länge[@Dir='y']")!.InnerText, fmt);
            InputDistributedLoad input = new InputDistributedLoad();
            GetBasics(node, category, ref input);
            input.Variations = GetVariations(input.Typ);
            input.setLoad(span, load, distance_x, distance_y, length_x, length_y);
            return input;
        }
        private static InputEarthPressure EarthPressure(XmlNode node, string category)
        {
            double start = Convert.ToDouble(node.SelectSingleNode("Anfang")!.InnerText, fmt);
            string span = node.SelectSingleNode("Feld")!.InnerText;
            string place = node.SelectSingleNode("Ort")!.InnerText;
            double end = Convert.ToDouble(node.SelectSingleNode("Ende")!.InnerText, fmt);
            string distance = node.SelectSingleNode("Abstand")!.InnerText;
            string length = node.SelectSingleNode("Länge")!.InnerText;
            InputEarthPressure input = new InputEarthPressure();
            GetBasics(node, category, ref input);
            input.Variations = GetVariations(input.Typ);
            input.setLoad(span, place, start, end, distance, length);
            return input;
        }
        private static Boolean GetVariations(Load.ActionTyp typ)
        {
            // Returns false for ActionTyp A, G, P and W, and true for every other type.
            if (typ == Load.ActionTyp.A ||
                typ == Load.ActionTyp.G ||
                typ == Load.ActionTyp.P ||
                typ == Load.ActionTyp.W) return false;
            return true;
        }
    }
}
