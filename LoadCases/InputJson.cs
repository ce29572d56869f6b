/*
 * Reads status and load definitions and the design standard from a JSON document whose root object
 * holds a "pritaro" property. Statuses and Loads each walk one array under that property, fill
 * absent fields with defaults and turn each element into an input object, while GetStandard reads
 * a single string. Any exception while converting one element ends the whole read with a
 * LoadCasesException that carries no inner exception. Both list readers throw when nothing was
 * collected, so they never return an empty list. The three methods are independent and can be
 * called in any order on the same document.
 */
using System.Collections.Generic;

namespace Melvavo.pritaro.LoadCases
{
    using Load;
    using Status;
    using System.Text.Json;

    class InputJson
    {
        /// <summary>
        /// Expects pritaro.Statuses.Status to be an array; if any property on that path is missing,
        /// the loop is skipped and the method ends in the "no valid status present" exception. If
        /// Status exists but is not an array, EnumerateArray throws outside the try, so that error
        /// is not wrapped.
        /// </summary>
        public static List<InputStatus> Statuses(JsonDocument jsonLoads)
        {
            var statuses = new List<InputStatus>();
            var rootJE = jsonLoads.RootElement;
            if (rootJE.TryGetProperty("pritaro", out var pritaroJE) &&
                pritaroJE.TryGetProperty("Statuses", out var statusesJE) &&
                statusesJE.TryGetProperty("Status", out var statusJE))
            {
                foreach (JsonElement statusChildJE in statusJE.EnumerateArray())
                {
                    try
                    {
                        JsonElement childJE;
                        // Id and Label default to empty strings and the scenario to cold, so an
                        // element such as {} still yields a status instead of being rejected.
                        var id = "";
                        var label = "";
                        Scenario scenario = Scenario.cold;
                        if (statusChildJE.TryGetProperty("Id", out childJE)) { id = childJE.GetString(); }
                        // The Typ text is mapped through Translation.Key before it is converted to
                        // a Scenario; a non-string value makes GetString throw, which the catch
                        // turns into "Error reading status".
                        if (statusChildJE.TryGetProperty("Typ", out childJE)) { scenario = TypConvert.ToScenario.Typ(Translation.Key(childJE.GetString())); }
                        if (statusChildJE.TryGetProperty("Label", out childJE)) { label = childJE.GetString(); }
                        statuses.Add(new InputStatus(id, scenario, label));
                    }
                    catch { throw new LoadCasesException("Error reading status"); }
                }
            }
            if (statuses.Count > 0)
            {
                return statuses;
            }
            throw new LoadCasesException("no valid status present");
        }

        /// <summary>
        /// With basics set, every array element becomes a plain InputLoad holding only Id, Label,
        /// Typ and Group. Otherwise the first of N, Fz or Field that is present decides the load
        /// kind. Elements matching none of them, a Field without Pos or PosX, and a Pos without
        /// Size or Begin are skipped without any error.
        /// </summary>
        public static List<InputLoad> Loads(JsonDocument jsonLoads, bool basics = false)
        {
            var loads = new List<InputLoad>();
            var rootJE = jsonLoads.RootElement;
            if (rootJE.TryGetProperty("pritaro", out var pritaroJE) &&
                pritaroJE.TryGetProperty("Loads", out var loadsJE) &&
                loadsJE.TryGetProperty("Load", out var loadJE))
            {
                foreach (JsonElement loadChildJE in loadJE.EnumerateArray())
                {
                    try
                    {
                        JsonElement childJE;
                        var id = "";
                        var label = "";
                        // These defaults apply when a property is absent: a permanent load type
                        // and the first source group. The load Typ string goes straight to its
                        // converter, without the Translation.Key step used for statuses.
                        var typ = LoadTyp.permanent;
                        var group = Source.first;
                        if (loadChildJE.TryGetProperty("Id", out childJE)) { id = childJE.GetString(); }
                        if (loadChildJE.TryGetProperty("Label", out childJE)) { label = childJE.GetString(); }
                        if (loadChildJE.TryGetProperty("Typ", out childJE)) { typ = TypConvert.ToLoadTyp.Typ(childJE.GetString()); }
                        if (loadChildJE.TryGetProperty("Group", out childJE)) { group = TypConvert.ToSource.Typ(childJE.GetString()); }
                        if (basics)
                        {
                            loads.Add(new InputLoad(id, label, typ, group));
                        }
                        else if (loadChildJE.TryGetProperty("N", out childJE))
                        {
                            // N is checked first, so an element carrying both N and Fz becomes an
                            // action effect. Only N is required; the other five components default
                            // to zero, and each must be a JSON number because GetDouble throws on
                            // strings.
                            double n = childJE.GetDouble();
                            double vx = 0;
                            double vy = 0;
                            double mx = 0;
                            double my = 0;
                            double mz = 0;
                            if (loadChildJE.TryGetProperty("Vx", out childJE)) { vx = childJE.GetDouble(); }
                            if (loadChildJE.TryGetProperty("Vy", out childJE)) { vy = childJE.GetDouble(); }
                            if (loadChildJE.TryGetProperty("Mx", out childJE)) { mx = childJE.GetDouble(); }
                            if (loadChildJE.TryGetProperty("My", out childJE)) { my = childJE.GetDouble(); }
                            if (loadChildJE.TryGetProperty("Mz", out childJE)) { mz = childJE.GetDouble(); }
                            loads.Add(new InputActionEffect(id, label, typ, n, vx, vy, mx, my, mz, group));
                        }
                        else if (loadChildJE.TryGetProperty("Fz", out childJE))
                        {
                            // This branch needs Fz, while Fy is optional and defaults to zero.
                            double fz = childJE.GetDouble();
                            double fy = 0;
                            if (loadChildJE.TryGetProperty("Fy", out childJE)) { fy = childJE.GetDouble(); }
                            loads.Add(new InputForce(id, label, typ, fz, fy, group));
                        }
                        else if (loadChildJE.TryGetProperty("Field", out childJE))
                        {
                            string field = childJE.GetString();
                            if (loadChildJE.TryGetProperty("Pos", out childJE))
                            {
                                string pos = childJE.GetString();
                                // Influence is read as a string and converted by
                                // TypConvert.ToBool, so it stays false when the property is
                                // absent.
                                bool influence = false;
                                if (loadChildJE.TryGetProperty("Influence", out childJE)) { influence = TypConvert.ToBool.Typ(childJE.GetString()); }
                                if (loadChildJE.TryGetProperty("Size", out childJE))
                                {
                                    // Size takes precedence over Begin, so an element carrying
                                    // both becomes a concentrated load.
                                    double size = childJE.GetDouble();
                                    loads.Add(new InputConcentratedLoad(id, field, label, typ, size, pos, group, influence));
                                }
                                else if (loadChildJE.TryGetProperty("Begin", out childJE))
                                {
                                    double start = childJE.GetDouble();
                                    string length = "";
                                    if (loadChildJE.TryGetProperty("Length", out childJE)) { length = childJE.GetString(); }
                                    // End picks the constructor overload. For example,
                                    // {"Field":"1","Pos":"a","Begin":0.5} has no End and no
                                    // Length, so the overload without an end value is used with
                                    // length "".
                                    if (loadChildJE.TryGetProperty("End", out childJE))
                                    {
                                        double end = childJE.GetDouble();
                                        loads.Add(new InputLineLoad(id, field, label, typ, start, end, pos, length, group, influence));
                                    }
                                    else
                                    {
                                        loads.Add(new InputLineLoad(id, field, label, typ, start, pos, length, group, influence));
                                    }
                                }
                            }
                            else if (loadChildJE.TryGetProperty("PosX", out childJE))
                            {
                                // This branch is reached only when Pos is absent. PosY, Action and
                                // both lengths default to empty or zero, and the lengths come from
                                // the keys LenthX and LenthY.
                                string posX = childJE.GetString();
                                string posY = "";
                                double action = 0;
                                double lengthX = 0;
                                double lengthY = 0;
                                if (loadChildJE.TryGetProperty("Action", out childJE)) { action = childJE.GetDouble(); }
                                if (loadChildJE.TryGetProperty("PosY", out childJE)) { posY = childJE.GetString(); }
                                if (loadChildJE.TryGetProperty("LenthX", out childJE)) { lengthX = childJE.GetDouble(); }
                                if (loadChildJE.TryGetProperty("LenthY", out childJE)) { lengthY = childJE.GetDouble(); }
                                loads.Add(new InputDistributedLoad(id, field, label, typ, action, posX, posY, lengthX, lengthY, group));
                            }
                        }
                    }
                    catch
                    {
                        // The original exception is discarded, so one bad element anywhere in the
                        // array stops the whole read, and the message does not say which element
                        // or field failed.
                        throw new LoadCasesException("Error reading load");
                    }
                }
            }
            if (loads.Count > 0)
            {
                return loads;
            }
            throw new LoadCasesException("no valid loads present");
        }

        /// <summary>
        /// Returns the converted Standard string. A missing pritaro property and a missing Standard
        /// property raise different messages, so the two cases can be told apart.
        /// </summary>
        public static Standard GetStandard(JsonDocument jsonLoads)
        {
            JsonElement rootJE = jsonLoads.RootElement;
            if (rootJE.TryGetProperty("pritaro", out var pritaroJE))
            {
                if (pritaroJE.TryGetProperty("Standard", out var standardJE))
                {
                    return TypConvert.ToStandad.Typ(standardJE.GetString());
                }
                throw new LoadCasesException("no valid standard present");
            }
            throw new LoadCasesException("no valid pritaro file");

        }
    }
}
