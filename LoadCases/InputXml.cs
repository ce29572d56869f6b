/*
 * Reads the same statuses, loads and standard as the JSON reader, but from an XmlDocument through
 * absolute XPath paths under /pritaro. Loads hands each Load element to a builder chosen by which
 * child elements it has. Each builder parses its required children with the en-US culture in
 * Setting.fmt, fills the shared fields through GetBasics and then calls setLoad. Reading loads
 * also updates the static Setting.SnowOver1000 flag, which keeps its value until Setting.Reset.
 */
using System.Collections.Generic;

namespace Melvavo.pritaro.LoadCases
{
    using Load;
    using Status;
    using System;
    using System.Xml;

    partial class InputXml
    {
        /// <summary>
        /// Id, Typ and Label are required attributes. A missing one makes GetNamedItem return null,
        /// and the resulting NullReferenceException is reported as "Error reading in a status". Typ
        /// is converted directly, without the Translation.Key step the JSON reader applies.
        /// </summary>
        public static List<InputStatus> Statuses(XmlDocument xmlStatuses)
        {
            var statuses = new List<InputStatus>();
            XmlNodeList statusNodes = xmlStatuses.SelectNodes($"/pritaro/Statuses/Status");
            if (statusNodes.Count > 0)
            {
                foreach (XmlNode statusNode in statusNodes)
                {
                    try
                    {
                        var status = new InputStatus();
                        status.Id = statusNode.Attributes.GetNamedItem("Id").Value;
                        status.Scenario = TypConvert.ToScenario.Typ(statusNode.Attributes.GetNamedItem("Typ").Value);
                        status.Label = statusNode.Attributes.GetNamedItem("Label").Value;
                        statuses.Add(status);
                    }
                    catch { throw new LoadCasesException("Error reading in a status"); }
                }
            }
            else
            {
                throw new LoadCasesException("no valid status available");
            }
            return statuses;
        }

        public static List<InputLoad> Loads(XmlDocument xmlLoads, bool basics = false)
        {
            var loads = new List<InputLoad>();
            XmlNode loadsNode = xmlLoads.SelectSingleNode("/pritaro/Loads");
            // This runs before any load is read: an Over1000 child overwrites the static snow
            // flag, and when it is absent the flag keeps whatever value an earlier read left.
            if (loadsNode?.SelectSingleNode("Over1000") != null) { Setting.SnowOver1000 = TypConvert.ToBool.Typ(loadsNode.SelectSingleNode("Over1000").InnerText); }
            XmlNodeList loadNodes = xmlLoads.SelectNodes($"/pritaro/Loads/Load");
            // Only the absence of Load elements throws. If elements exist but none matches a
            // builder, an empty list is returned, unlike the JSON reader.
            if (loadNodes.Count > 0)
            {
                foreach (XmlNode loadNode in loadNodes)
                {
                    try
                    {
                        InputLoad load = null;
                        // In basics mode GetBasics receives a null reference, and the load is
                        // added only if that reference is non-null afterwards. Dispatch order is
                        // N, Fz, Pos, PosX, so a Pos element with neither Size nor Begin leaves
                        // load null and is dropped.
                        if (basics) { GetBasics(loadNode, ref load); }
                        else if (loadNode.SelectSingleNode("N") != null) { load = ActionEffect(loadNode); }
                        else if (loadNode.SelectSingleNode("Fz") != null) { load = Force(loadNode); }
                        else if (loadNode.SelectSingleNode("Pos") != null)
                        {
                            if (loadNode.SelectSingleNode("Size") != null) load = ConcentratedLoad(loadNode);
                            else if (loadNode.SelectSingleNode("Begin") != null) load = LineLoad(loadNode);
                        }
                        else if (loadNode.SelectSingleNode("PosX") != null) { load = DistributedLoad(loadNode); }
                        if (load != null) loads.Add(load);
                    }
                    catch { throw new LoadCasesException("Error reading in a load"); }
                }
            }
            else
            {
                throw new LoadCasesException("no valid load present");
            }
            return loads;
        }

        public static Standard GetStandard(XmlDocument xmlStandard)
        {
            if (xmlStandard.SelectSingleNode("/pritaro/Standard") != null)
            {
                return TypConvert.ToStandad.Typ(xmlStandard.SelectSingleNode("/pritaro/Standard").InnerText);
            }
            throw new LoadCasesException("no valid standard present");
        }


        /// <summary>
        /// All six children are required. The names map by index, V2 to vy, V3 to vz, M1 to mx, M2
        /// to my and M3 to mz, and setLoad receives them in the order n, vy, vz, my, mz, mx.
        /// </summary>
        static InputActionEffect ActionEffect(XmlNode node)
        {

            double n = Convert.ToDouble(node.SelectSingleNode("N").InnerText, Setting.fmt);
            double vy = Convert.ToDouble(node.SelectSingleNode("V2").InnerText, Setting.fmt);
            double vz = Convert.ToDouble(node.SelectSingleNode("V3").InnerText, Setting.fmt);
            double my = Convert.ToDouble(node.SelectSingleNode("M2").InnerText, Setting.fmt);
            double mz = Convert.ToDouble(node.SelectSingleNode("M3").InnerText, Setting.fmt);
            double mx = Convert.ToDouble(node.SelectSingleNode("M1").InnerText, Setting.fmt);

            var load = new InputActionEffect();
            GetBasics(node, ref load);
            load.setLoad(n, vy, vz, my, mz, mx);
            return load;
        }

        static InputForce Force(XmlNode node)
        {
            double fz = Convert.ToDouble(node.SelectSingleNode("Fz").InnerText, Setting.fmt);
            // Fy is required here, whereas the JSON reader defaults it to zero.
            double fy = Convert.ToDouble(node.SelectSingleNode("Fy").InnerText, Setting.fmt);

            var load = new InputForce();
            GetBasics(node, ref load);
            load.setLoad(fz, fy);
            return load;
        }

        static InputConcentratedLoad ConcentratedLoad(XmlNode node)
        {
            double size = Convert.ToDouble(node.SelectSingleNode("Size").InnerText, Setting.fmt);
            string field = node.SelectSingleNode("Field").InnerText;
            string pos = node.SelectSingleNode("Pos").InnerText;

            var load = new InputConcentratedLoad();
            // GetBasics must run before GetVariations because it sets load.Typ, which decides the
            // flag. The last setLoad argument is always false here, while the JSON reader passes
            // its Influence value.
            GetBasics(node, ref load);
            load.Variations = GetVariations(load.Typ);
            load.setLoad(field, size, pos, false);
            return load;
        }

        static InputLineLoad LineLoad(XmlNode node)
        {
            double begin = Convert.ToDouble(node.SelectSingleNode("Begin").InnerText, Setting.fmt);
            string field = node.SelectSingleNode("Field").InnerText;
            double end = Convert.ToDouble(node.SelectSingleNode("End").InnerText, Setting.fmt);
            string pos = node.SelectSingleNode("Pos").InnerText;
            // End and Length are required, so a line load without an end value cannot be read from
            // XML.
            string length = node.SelectSingleNode("Length").InnerText;

            var load = new InputLineLoad();
            GetBasics(node, ref load);
            load.Variations = GetVariations(load.Typ);
            load.setLoad(field, begin, end, pos, length, false);
            return load;
        }

        static InputDistributedLoad DistributedLoad(XmlNode node)
        {
            double area = Convert.ToDouble(node.SelectSingleNode("Action").InnerText, Setting.fmt);
            string field = node.SelectSingleNode("Field").InnerText;
            string px = node.SelectSingleNode("PosX").InnerText;
            string py = node.SelectSingleNode("PosY").InnerText;
            // PosY and both lengths are required children here, while the JSON path gives them
            // defaults.
            double lx = Convert.ToDouble(node.SelectSingleNode("LenthX").InnerText, Setting.fmt);
            double ly = Convert.ToDouble(node.SelectSingleNode("LenthY").InnerText, Setting.fmt);

            var load = new InputDistributedLoad();
            GetBasics(node, ref load);
            load.Variations = GetVariations(load.Typ);
            load.setLoad(field, area, px, py, lx, ly);
            return load;
        }

        /// <summary>
        /// Returns false for G, S, P and W and true for every other action type; for example, a
        /// load of type W gets Variations false.
        /// </summary>
        static bool GetVariations(ActionTyp typ)
        {
            switch (typ)
            {
                case ActionTyp.G:
                    return false;
                case ActionTyp.S:
                    return false;
                case ActionTyp.P:
                    return false;
                case ActionTyp.W:
                    return false;
                default: break;
            }
            return true;
        }
    }
}
