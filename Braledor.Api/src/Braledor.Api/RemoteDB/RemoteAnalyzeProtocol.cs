/*
 * Converts comma-separated measurement records from body-composition devices into JSON, builds
 * fixed-width history strings and a delimiter-free QR payload from stored Analysis objects, and
 * classifies a device header into a machine-type name. The constructor picks a JSON template and,
 * from the embedded XML config, the ordered field names and their int/double/string rules for one
 * machine type. ConvertToJsonString then splits a record, optionally rewrites its weight field,
 * pairs each value with a field name by position, converts it by rule and substitutes it into a
 * fresh copy of the template. The static members work only from their arguments,
 * RemoteDbApi.DeviceVersion and GLOBAL_VAR. IsBCSeriesProtocolType also stores a revision code in
 * global state, and the names it returns are the same strings the constructor and
 * ConvertToJsonString branch on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using Braledor.Api.Model;
using Braledor.Api.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using FirebirdSql.Data.FirebirdClient;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// Each instance is tied to the machine type given to its constructor. The template text and
    /// the field list are read-only afterwards, so records from a different machine type need their
    /// own instance.
    /// </summary>
    public class RemoteAnalyzeProtocol
    {
        /// <summary>
        /// Raw template text rather than a parsed JObject, so every CreateJson call parses a fresh
        /// tree and substitutions from one record never leak into the next.
        /// </summary>
        private readonly string _analysisJson;
        /// <summary>
        /// Field names in the order of the selected config element's children. GetProtocolData
        /// pairs them with comma-separated values purely by position, so reordering the config
        /// moves every value to a different name.
        /// </summary>
        private readonly List<string> _protocolList;
        /// <summary>
        /// Conversion rule per field name, looked up by GetProtocolValue; a name missing here is
        /// emitted as an empty string.
        /// </summary>
        private readonly Dictionary<string, DataType> _protocolDataType;
        /// <summary>
        /// Reads the node's "type" attribute. Exactly "int" or "double" (case-sensitive) select
        /// those types, and any other text selects String. A missing attribute, or a node with no
        /// attribute collection such as a comment or text node, throws NullReferenceException in
        /// the indexer chain; that is caught and also yields String.
        /// </summary>
        private Type GetType(XmlNode node)
        {
            try
            {
                if (node.Attributes["type"].Value.Equals("int"))
                {
                    return Type.Int;
                }
                if (node.Attributes["type"].Value.Equals("double"))
                {
                    return Type.Double;
                }
                return Type.String;
            }
            catch (NullReferenceException)
            {
                return Type.String;
            }
        }

        /// <summary>
        /// Reads the "point" attribute as the number of implied decimal places used by ParseDouble.
        /// A missing attribute (NullReferenceException) and a non-integer value both give 0, so the
        /// number is taken as written.
        /// </summary>
        private int GetPoint(XmlNode node)
        {
            try
            {
                return ParseInt(node.Attributes["point"].Value);
            }
            catch (NullReferenceException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Null, empty or non-integer text returns 0, so a malformed field cannot be told apart
        /// from a real zero.
        /// </summary>
        private static int ParseInt(string value)
        {
            return int.TryParse(value, out var result) ? result : 0;
        }

        /// <summary>
        /// Falls back to 0 in the same way as ParseInt, but uses the 64-bit range so the ten-digit
        /// date numbers handled by GetDateSerialized fit.
        /// </summary>
        private static long ParseLong(string value)
        {
            return long.TryParse(value, out var result) ? result : 0;
        }

        /// <summary>
        /// Scales a device integer by implied decimal places. A divide of 1, 2 or 3 divides by 10,
        /// 100 or 1000; any other value, including 0, returns the number unchanged. For example
        /// "1234" gives 123.4 with divide 1 and 1.234 with divide 3. Parsing uses the current
        /// culture, and unparsable text becomes 0.
        /// </summary>
        private static double ParseDouble(string value, int divide)
        {
            var result = double.TryParse(value, out var parsed) ? parsed : 0d;
            switch (divide)
            {
                case 1:
                    return result / 10d;
                case 2:
                    return result / 100d;
                case 3:
                    return result / 1000d;
                default:
                    return result;
            }
        }

        /// <summary>
        /// History cap for non-Rev3 accumulation strings.
        /// </summary>
        private const int LimitPreviousDataCount = 6;

        /// <summary>
        /// Base history cap for Rev3. GetAccumulation raises it to 7 or 8 for some zones, device
        /// versions, regions and machine codes.
        /// </summary>
        private const int LimitPreviousDataCountRev3 = 6;

        /// <summary>
        /// History cap for the kids accumulation string built by GetKikoAccumulation.
        /// </summary>
        private const int LimitKikoPreviousDataCount = 5;


        /// <summary>
        /// Builds the per-machine configuration. It first chooses the JSON template, then reads the
        /// embedded XML config: each root child carries a "path" attribute naming a machine type,
        /// and that child's own children are the fields in record order. The name list and the type
        /// map are assigned only at the end, after all parsing has succeeded.
        /// </summary>
        public RemoteAnalyzeProtocol(string sTmpMachineType)
        {

            if (sTmpMachineType.Equals("REV4") || sTmpMachineType.Equals("REV4_CN0113"))
            {
                // REV4 and REV4_CN0113 share one template. Every other machine type uses the other
                // one, including REV2, the REV3 variants, REV4_BC721 and the X-series names.
                this._analysisJson = Encoding.UTF8.GetString(Properties.Resources.analysis_BC560C, 0, Resources.analysis_BC560C.Length);
            }
            else
            {
                this._analysisJson = Encoding.UTF8.GetString(Resources.analysis_ALGO60, 0, Resources.analysis_ALGO60.Length);
            }



              
            var doc = new XmlDocument();
            // Resources.config is XML text. LoadXml throws XmlException if it is malformed, and
            // nothing here catches it.
            doc.LoadXml(Resources.config);
            var protocolList = new List<string>();
            var protocolDataType = new Dictionary<string, DataType>();
           
            var configNodes = doc.DocumentElement;
            // With no root element the constructor returns before assigning the name list and the
            // type map, so both stay null.
            if (configNodes == null)
            {
                return;
            }

            using (var nodes = configNodes.ChildNodes)
            {
                XmlNode selectedNodes = null;
                // There is no break, so when several config elements share a path the last one
                // wins. Every child element must carry a path attribute, because a missing one
                // throws NullReferenceException here.
                foreach (XmlNode node in nodes)
                {
                    if (node.Attributes["path"].Value.Equals(sTmpMachineType))
                    {
                        selectedNodes = node;
                    }
                }

                // Names are taken in document order, which must match the field order of the
                // device record. If no element matched, selectedNodes is still null and Cast
                // throws ArgumentNullException.
                protocolList.AddRange(
                    selectedNodes.Cast<XmlNode>().Select(node => node.Name));
                foreach (XmlNode node in selectedNodes)
                {
                    // A repeated element name overwrites its earlier rule here but stays in the
                    // name list twice. GetProtocolData's ToDictionary then throws
                    // ArgumentException on the duplicate key.
                    protocolDataType[node.Name] = new DataType { ValueType = GetType(node), Point = GetPoint(node) };
                }
            }

            this._protocolDataType = protocolDataType;
            this._protocolList = protocolList;
        }

        /// <summary>
        /// Turns a ten-digit YYMMDDhhmm number into bare ISO 8601 timestamp text. The leading two
        /// digits are added to 2000, each further pair is peeled off by division and remainder, and
        /// seconds are 0. A shorter number lands in year 2000. An unparsable field becomes 0, which
        /// gives month 0, and the DateTime constructor rejects that with
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetDateSerialized(string data)
        {
            var value = ParseLong(data);
            var year = value / 100000000 + 2000;
            value = value % 100000000;
            var month = value / 1000000;
            value = value % 1000000;
            var day = value / 10000;
            value = value % 10000;
            var hour = value / 100;
            var minute = value % 100;
            // JsonConvert renders the DateTime as a JSON string literal, that is, the ISO form
            // wrapped in double quotes; an unspecified kind adds no offset.
            var result = JsonConvert.SerializeObject(new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minute, 0));
            // Removes the first quote, then the first quote of the shortened text (the original
            // closing one). What remains is the bare timestamp, which ReplaceValue stores as a
            // JSON string.
            var bIdx = result.IndexOf("\"");
            var tmpStr = result.Remove(bIdx, 1);
            bIdx = tmpStr.IndexOf("\"");
            var ret = tmpStr.Remove(bIdx, 1);
            return ret;
        }

        /// <summary>
        /// Device code 2 maps to "female"; 1, any other number and unparsable text all map to
        /// "male".
        /// </summary>
        private string GetGenderSerialized(string data)
        {
            switch (ParseInt(data))
            {
                case 1:
                    return "male";
                case 2:
                    return "female";
                default:
                    return "male";
            }
        }
        public class MachineInfo { public string MachineName; public string ProtocolVersion; public string AltorighmVersion; }
        /// <summary>
        /// Byte values of the ASCII control characters named by their standard abbreviations.
        /// </summary>
        public class ProtocolValue
        {
            public const byte Stx = 0x02;
            public const byte Etx = 0x03;
            public const byte Eot = 0x04;
            public const byte Enq = 0x05;
            public const byte Ack = 0x06;
            public const byte Nak = 0x15;
        }
        /// <summary>
        /// Conversion chosen per field in GetProtocolValue; String passes the raw text through
        /// unchanged.
        /// </summary>
        public enum Type
        {
            Int,
            Double,
            String
        }
        /// <summary>
        /// Per-field rule read from config. Point is the implied decimal count that ParseDouble
        /// applies to Double fields; Int and String fields ignore it.
        /// </summary>
        public class DataType
        {
            public Type ValueType;
            public int Point;
        }



        /// <summary>
        /// Walks the template tree depth-first and replaces every leaf whose text names a protocol
        /// field with that field's converted value. Objects, arrays and properties with children
        /// are recursed into. A property's child is its value, so in a template like {"w":"weight"}
        /// the "weight" leaf is replaced while the property name stays.
        /// </summary>
        private void ReplaceValue(Dictionary<string, object> protocolData, JToken nodes)
        {
            foreach (var jToken in nodes)
            {
                // HasValues is false for plain values and also for an empty object or array. Those
                // are looked up as well, under their text such as "{}", and so end up replaced by
                // 0.
                if (!jToken.HasValues)
                {
                    object value = null;
                    try
                    {
                        // The key is the token's text: a template string "weight" looks up
                        // "weight", and a template number 5 looks up "5".
                        value = protocolData[jToken.ToString()];
                    }
                    catch (Exception ex)
                    {
                        // A placeholder with no matching field, for example because the record had
                        // fewer values than the name list, becomes the integer 0. The exception
                        // text is written to the console.
                        value = 0;
                        Console.WriteLine(ex.ToString());
                    }
                    // GetProtocolValue produces only int, double or string, so one of these three
                    // branches applies; a value of any other type would leave the leaf unchanged.
                    if (value is int)
                    {
                        jToken.Replace((int) value);
                    }
                    if (value is double)
                    {
                        jToken.Replace((double) value);
                    }
                    if (value is string)
                    {
                        jToken.Replace((string) value);
                    }
                }
                else
                {
                    // Containers recurse with the same dictionary, so a field name may appear at
                    // several places in the template and each copy is filled.
                    ReplaceValue(protocolData, jToken);
                }
            }
        }

        /// <summary>
        /// Parses the stored template afresh and fills it in place, so the returned JObject is
        /// independent of earlier calls.
        /// </summary>
        private JObject CreateJson(Dictionary<string, object> protocolData)
        {
            var analysis = JObject.Parse(this._analysisJson);
            ReplaceValue(protocolData, analysis);
            return analysis;
        }

        /// <summary>
        /// Pairs the config field names with the split record values by position. Zip stops at the
        /// shorter sequence: surplus values are dropped, and surplus names get no entry, which
        /// ReplaceValue later turns into 0.
        /// </summary>
        public Dictionary<string, object> GetProtocolData(string[] responseData)
        {
            return this._protocolList.Zip(responseData, (key, protocol) => new { key, value = this.GetProtocolValue(key, protocol) })
                .ToDictionary(x => x.key, x => x.value);
        }

        /// <summary>
        /// Converts one raw field by name. Three names are handled before the rule table:
        /// received_date becomes timestamp text, sex becomes "male" or "female", and id_number is
        /// blanked whatever the data. Other names follow their configured rule, and a name with no
        /// config entry yields an empty string.
        /// </summary>
        public object GetProtocolValue(string protocol, string data)
        {
            if (protocol.Equals("received_date"))
            {
                return GetDateSerialized(data);
            }
            if (protocol.Equals("sex"))
            {
                return GetGenderSerialized(data);
            }

            if (protocol.Equals("id_number"))
            {
                return "";
            }

            if (!_protocolDataType.TryGetValue(protocol, out var type))
            {
                return "";
            }

            // With Point 2, a Double field "1550" becomes 15.5, an Int field "abc" becomes 0, and
            // a String field stays text. The JSON value types therefore follow the config, not the
            // data.
            switch (type.ValueType)
            {
                case Type.Int:
                    return ParseInt(data);
                case Type.Double:
                    return ParseDouble(data, type.Point);
                default:
                    return data;
            }
        }

        /// <summary>
        /// Converts one comma-separated device record into the filled template JSON. The machine
        /// type passed here selects only the weight index and rewrite. The field names and template
        /// come from the type given to the constructor, so passing a different type pairs one
        /// machine's weight rule with another's field list. Types not listed below, such as REV3_3,
        /// skip the weight step.
        /// </summary>
        public string ConvertToJsonString(string analysisDataString, string IsKgLbTmp ,string sTmpMachineType, bool pretty = false)
        {
            // Quoting is not recognised, so a value containing a comma shifts every later field.
            // When a branch below applies, the weight index (6 or 5) must exist, otherwise
            // IndexOutOfRangeException is thrown.
            var tmp = analysisDataString.Split(',');

            if (sTmpMachineType.Equals("REV2"))
            {
                var stWeight = tmp[6];
                // Only "1" triggers the rewrite; any other text, including "0" and empty, keeps
                // the field as sent.
                if (IsKgLbTmp == "1")
                {
                    // Splits the value at the thousands and combines the thousands part times 120
                    // with the remainder. For "75300": 75300/1000 = 75.3, truncated to 75, times
                    // 120 = 9000; 75300 % 1000 = 300; result "9300". float.Parse uses the current
                    // culture and throws on non-numeric text.
                    var stWeightInt = (int)((float.Parse(stWeight) / 1000)) * 120;
                    var stWeightFloat = float.Parse(stWeight) % 1000;
                    stWeight = (stWeightInt + stWeightFloat).ToString();
                }
                tmp[6] = stWeight;

            }
            else if (sTmpMachineType.Equals("REV3") || sTmpMachineType.Equals("REV4") || sTmpMachineType.Equals("REV4_CN0113")
                || sTmpMachineType.Equals("REV3_1") || sTmpMachineType.Equals("REV3_2") || sTmpMachineType.Equals("REV4_BC721"))
            {
                // Same rewrite as the REV2 branch, on the same index 6.
                var stWeight = tmp[6];
                if (IsKgLbTmp == "1")
                {
                    var stWeightInt = (int)((float.Parse(stWeight) / 1000)) * 120;
                    var stWeightFloat = float.Parse(stWeight) % 1000;
                    stWeight = (stWeightInt + stWeightFloat).ToString();
                }
                tmp[6] = stWeight;
            }
            else if (sTmpMachineType.Equals("XC356") || sTmpMachineType.Equals("XC357S") || sTmpMachineType.Equals("XSP970")
                || sTmpMachineType.Equals("XSP950")|| sTmpMachineType.Equals("XSP970XSP950") || sTmpMachineType.Equals("XT")
                || sTmpMachineType.Equals("X7") || sTmpMachineType.Equals("I3"))
            {
                // X-series records carry weight one position earlier, at index 5; the rewrite
                // itself is identical.
                var stWeight = tmp[5];
                if (IsKgLbTmp == "1")
                {
                    var stWeightInt = (int)((float.Parse(stWeight) / 1000)) * 120;
                    var stWeightFloat = float.Parse(stWeight) % 1000;
                    stWeight = (stWeightInt + stWeightFloat).ToString();
                }
                tmp[5] = stWeight;
            }
            

            // Conversion runs after the weight rewrite, so a Double weight field is scaled by its
            // configured point from the rewritten number.
            var protocolData = this.GetProtocolData(tmp);
            // Indentation and newlines are added only when pretty is true; the content is the same
            // either way.
            return CreateJson(protocolData)
                .ToString(pretty ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }

        

        /// <summary>
        /// Produces the history strings sent with a measurement. An empty input returns a default
        /// Accumulate; otherwise both the general string and the kids string are built from the
        /// same list.
        /// </summary>
        public static Accumulate GetPreviousMeasureResult(IEnumerable<Analysis> analysises, bool IsRev3Protocol)
        {
            // Materialises the sequence once when it is not already a list, because the builders
            // count, sort and enumerate it separately.
            var analysisList = analysises as IList<Analysis> ?? analysises.ToList();

            if (analysisList.Count == 0)
            {
                return new Accumulate();
            }

            return GeneratePreviousMemberInformation(analysisList, IsRev3Protocol);
        }

        private static Accumulate GeneratePreviousMemberInformation(IList<Analysis> analysisList, bool IsRev3Protocol)
        {
            return new Accumulate
            {
                Accumulation = GetAccumulation(analysisList, IsRev3Protocol),
                AccumulationKiko = GetKikoAccumulation(analysisList),
            };
        }

        //今回データ＋過去データ
        private static string GetAccumulation(IEnumerable<Analysis> analysisList, bool IsRev3Protocol)
        {
            // Builds one count digit, then that many newest records in fixed-width fields, then a
            // second block with one entry per record in the same order. A non-Rev3 record is 8
            // four-digit fields plus a ten-character date, 42 characters in all. A Rev3 record
            // adds 6 more four-digit fields, 66 characters in all. These widths hold only while
            // each scaled value is non-negative and below 10000.
            var listCount = analysisList.Count();
            var retListCount = 0;
            var accumulationRev2 = string.Empty;
            if (IsRev3Protocol)
            {
                // Rev3 starts at the cap of 6, which the checks below may raise. With 10 stored
                // records, the prefix becomes "6", "7" or "8" depending on the branch taken.
                retListCount = (listCount < LimitPreviousDataCountRev3) ? listCount : LimitPreviousDataCountRev3;

                // 九州対応
                if (listCount > 0)
                {
                    // LastOrDefault takes the last record in input order, not the newest by date.
                    // Its machine's region and code decide the overseas case below.
                    var analysis = analysisList.LastOrDefault();
                    // Zone code 3 takes precedence over the other Rev3 rules and allows up to 8
                    // records.
                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3)) // 福岡支部のみ
                    {
                        retListCount = (listCount < 8) ? listCount : 8;
                    }
                    else if (RemoteAnalyzeProtocol.GetDeviceVersionToAlgorithmVer(RemoteDbApi.DeviceVersion.ToString()) >= 3)
                    {
                        
                        // GetDeviceVersionToAlgorithmVer returns 3 when the device version cannot
                        // be parsed, so an unparsable version also lands here and gets 7. The
                        // region check is reached only with a parsed third segment below 3 and a
                        // fourth segment below 3.
                        retListCount = (listCount < 7) ? listCount : 7;
                    }
                    else if (analysis.Machine.REGIONCODE.Equals("TW") || analysis.Machine.MachineCode.Equals("Mg") || analysis.Machine.MachineCode.Equals("Mi") || analysis.Machine.MachineCode.Equals("Mj"))
                    {
                        retListCount = (listCount < 7) ? listCount : 7; // 海外は7にする
                    }
                }
            }
            else
            {
                retListCount = (listCount < LimitPreviousDataCount) ? listCount : LimitPreviousDataCount;
            }


            // The count is written before any record. The cap is at most 8, so it is a single
            // digit.
            accumulationRev2 = retListCount.ToString();

            var analysisPreviousData = string.Empty;

            // Records are ordered newest first by AnalysisDate, which must be exactly
            // yyyyMMddHHmm. Any other text makes ParseExact throw FormatException and aborts the
            // whole string.
            foreach (var item in from x in analysisList
                                 let parsedDate = DateTime.ParseExact(x.AnalysisDate, "yyyyMMddHHmm",
                                     CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal)
                                 orderby parsedDate descending
                                 select x)
            {
                var utcToLocalTime = DateTime.ParseExact(item.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
                // Each value is scaled to an integer: ×10 for one decimal, ×1000 for edema, ×100
                // for the waist-hip ratio. The custom format 0000 rounds any remaining fraction
                // and pads to four digits, so 23.47 ×10 = 234.7 becomes "0235".
                accumulationRev2 += $"{item.BodyFatRate.Value * 10:0000}";
                accumulationRev2 += $"{item.MuscleMass.Value * 10:0000}";
                accumulationRev2 += $"{item.Weight.Value * 10:0000}";
                accumulationRev2 += $"{item.Edema.Value * 1000:0000}";
                accumulationRev2 += $"{item.SkelMusMass.Value * 10:0000}";
                accumulationRev2 += $"{item.BodyFatMass.Value * 10:0000}";
                accumulationRev2 += $"{item.BodyMassIdx.Value * 10:0000}";
                accumulationRev2 += $"{item.WaistHipRatio.Value * 100:0000}";
                if (IsRev3Protocol)
                {
                    // A missing visceral fat ratio is written as 0000 so the record keeps its
                    // width.
                    if (item.VisFatRatio == null)
                    {
                        accumulationRev2 += $"{0:0000}";
                    }
                    else
                    {
                        // Unlike the neighbouring values, the ratio is written without scaling.
                        accumulationRev2 += $"{item.VisFatRatio.Value:0000}";
                    }
                    // The basal metabolic rate is also written as is, without scaling.
                    accumulationRev2 += $"{item.BasalMetabolicRate:0000}";
                    accumulationRev2 += $"{item.Protein.Value * 10:0000}";
                    accumulationRev2 += $"{item.TotBodyWater.Value * 10:0000}";
                    accumulationRev2 += $"{item.ExtCellWater.Value * 10:0000}";
                    accumulationRev2 += $"{item.IntCellWater.Value * 10:0000}";
                }
                // The date is re-rendered as ten characters. A format item has no effect on a
                // string, so the interpolation below appends dateStr unchanged.
                var dateStr = utcToLocalTime.ToString("yyMMddHHmm", CultureInfo.InvariantCulture);

                accumulationRev2 += $"{dateStr:yyMMddHHmm}";
                // 複数人対応
                analysisPreviousData += $"{item.BMIFORKIKO:0000}";
                // This block is collected separately and appended after all main records. The
                // result is N main records followed by N entries of 14 characters each (4+3+3+4).
                analysisPreviousData += $"{item.WeightForKiko:000}";
                analysisPreviousData += $"{item.HeightForKiko:000}";
                analysisPreviousData += $"{item.PhaseangleQuantity * 10:0000}";
                // Pre-decrement: the loop stops after the record that brings the count to zero, so
                // exactly the capped number of newest records is written.
                if (--retListCount == 0)
                {
                    break;
                }
            }
            accumulationRev2 = accumulationRev2 + analysisPreviousData;
            return accumulationRev2;
        }

        //キッズ対応
        //今回データ＋過去データ
        private static string GetKikoAccumulation(IEnumerable<Analysis> analysisList)
        {
            // Builds the kids history: only records with a positive kids height or weight, newest
            // first, at most 5. The result is a count digit followed by 32-character records:
            // height and weight ×10 in four digits each, a 14-character timestamp, kids height and
            // weight ×10 in three digits each, and a fixed 0000. With no qualifying record the
            // result is an empty string, without even the count digit.
            var analysisListKiko = analysisList.Where(x => x.HeightForKiko > 0 || x.WeightForKiko > 0); // 0は除外



            // The filter is a deferred query, so it is evaluated once for this count and again by
            // the loop below.
            var listCount = analysisListKiko.Count();

            
            if (listCount == 0)
            {
                return string.Empty;
            }

            // For example, 8 qualifying records give the prefix "5" and the five newest entries.
            var retListCount = (listCount < LimitKikoPreviousDataCount) ? listCount : LimitKikoPreviousDataCount;
            string accumulationKiko = retListCount.ToString();

            foreach (var item in from x in analysisListKiko
                                 let parsedDate = DateTime.ParseExact(x.AnalysisDate, "yyyyMMddHHmm",
                                     CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal)
                                 orderby parsedDate descending
                                 select x)
            {
                var utcToLocalTime = DateTime.ParseExact(item.AnalysisDate, "yyyyMMddHHmm",
                    CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);

                accumulationKiko += $"{item.Height * 10:0000}";
                accumulationKiko += $"{item.Weight.Value * 10:0000}";
                // The stored dates carry minutes only, so the seconds in this 14-character stamp
                // are 00.
                var dateStr = utcToLocalTime.ToString("yyyyMMddHHmmss", CultureInfo.CurrentCulture);
                accumulationKiko += $"{dateStr:yyyyMMddHHmmss}";

                // Three digits hold scaled values up to 999, that is kids height or weight up to
                // 99.9; larger values print more digits.
                accumulationKiko += $"{item.HeightForKiko * 10:000}";
                accumulationKiko += $"{item.WeightForKiko * 10:000}";

                // The constant keeps the record at its fixed width.
                accumulationKiko += $"{"0000"}";  // 年齢（月）は今のところ要らないため



                // Stops after the capped number of records, as in GetAccumulation.
                if (--retListCount == 0)
                {
                    break;
                }
            }

            return accumulationKiko;
        }

        #region 変換処理系
        /// <summary>
        /// Formats a value as an unsigned, zero-padded integer field. numPoint is a multiplier, not
        /// a digit count: 10 keeps one decimal, 100 two, 1000 three, and 0 or 1 none. The product
        /// is truncated toward zero, the sign is dropped, and the result is padded to at least
        /// length digits. For example, 65.37 with (10, 4) becomes 653.7, then 653, then "0653", and
        /// -2.56 becomes "0025". Callers put the sign in front with MakeMark where it matters.
        /// </summary>
        private static string ConvertDoubleForQr(decimal value, int numPoint, int length)
        {
            int retValue;
            if (numPoint != 0)
            {
                // Truncation rather than rounding, so 0.99 ×10 becomes 9, not 10. The cast to int
                // throws OverflowException for products outside the int range.
                retValue = (int)Math.Truncate(value * numPoint);
            }
            else
            {
                retValue = (int)Math.Truncate(value);
            }
            if (retValue < 0)
            {
                retValue *= -1;
            }
            // "D0" plus the length yields D04 or D03. D sets a minimum width, so a value with more
            // digits than length is written in full.
            string replaceStr = "D0" + length;
            return retValue.ToString(replaceStr);
        }

        /// <summary>
        /// Zero counts as positive, so a zero control value is written as "+0000".
        /// </summary>
        private static string MakeMark(decimal value)
        {
            if (value >= 0)
                return "+";
            else
                return "-";
        }
        #endregion
        /// <summary>
        /// Concatenates the stored result into one QR payload. It begins with the machine code, app
        /// version, timestamp, ID, gender and age, and goes on with body-composition values and
        /// their boundaries, grades, kids values, blood pressure, machine settings and the kg/lb
        /// flag. There are no separators, so each field's position depends on the widths of all
        /// fields before it. Only minimum widths are enforced, so an overlong value shifts every
        /// later field.
        /// </summary>
        public static string QrCodeBcaData(Analysis analysis)
        {
            string ret = string.Empty;

            //機種(ヘッダー)
            ret += analysis.Machine.MachineCode;
            //アプリバージョン
            ret += analysis.Machine.ApVersion;
            //kiko対策
            var kidsFat = "000" + analysis.KikoFatXy;
            // Left-pads the kids fat value with zeros and keeps the last three characters: 7
            // becomes "007" and 1234 becomes "234". A null value also gives "000". The result is
            // appended near the end, after the growth stage.
            try { kidsFat = kidsFat.Substring(kidsFat.Length - 3, 3); }
            catch { kidsFat = "000"; }

            //脂肪タイプＸ成分点
            var fatTypeXY = "000" + analysis.FatXY;

            // Same padding, keeping two characters: 5 gives "05" and 123 gives "23". The result is
            // appended after the fat type.
            try { fatTypeXY = fatTypeXY.Substring(fatTypeXY.Length - 2, 2); }
            catch { fatTypeXY = "000"; }
            //测定年月日、时间
            var dttime = DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", null);
            //年
            ret += dttime.ToString("yyMMddHHmm");
            //人ＩＤ
            ret += analysis.IdNumber;
            //人ＩＤ最大２０文字
            for (var i = analysis.IdNumber.Length; i < 20; i++)
            {
                // Pads the person ID with '*' to 20 characters. An ID of 20 or more characters is
                // written in full and lengthens the payload.
                ret += "*";
            }

            //性別
            ret += analysis.Gender.ToLower().Equals("male") ? "1" : "2";
            //实年(満)　年齢
            ret += $"{GetRealAge(analysis.Member.Birthday, analysis.AnalysisDate):D03}";

            //身長
            ret += ConvertDoubleForQr(analysis.Height, 10, 4);

            //目標体重
            ret += ConvertDoubleForQr(analysis.Weight.Value, 10, 4);

            // 体重(与えられたデータ)限度値肥満
            ret += ConvertDoubleForQr(analysis.Weight.BoundaryMin, 10, 4);

            // 体重(与えられたデータ)基準値過体重-
            ret += ConvertDoubleForQr(analysis.Weight.BoundaryLow, 10, 4);

            //  体重(与えられたデータ)基準値正常
            ret += ConvertDoubleForQr(analysis.Weight.BoundaryStandard, 10, 4);

            //体重(与えられたデータ)限度値
            ret += ConvertDoubleForQr(analysis.Weight.BoundaryTop, 10, 4);

            //体重(与えられたデータ)
            ret += ConvertDoubleForQr(analysis.Weight.BoundaryMax, 10, 4);

            // 体重
            ret += ConvertDoubleForQr(analysis.Weight.WeightRecommend, 10, 4);

            //体内水分量
            ret += ConvertDoubleForQr(analysis.LeanBodyMass.Value, 10, 4);

            //体内水分量(与えられたデータ)限度値低
            ret += ConvertDoubleForQr(analysis.LeanBodyMass.BoundaryLow, 10, 4);

            //　体内水分量(与えられたデータ)限度値高
            ret += ConvertDoubleForQr(analysis.LeanBodyMass.BoundaryTop, 10, 4);

            // 筋肉量
            ret += ConvertDoubleForQr(analysis.MuscleMass.Value, 10, 4);

            //筋肉量(与えられたデータ)限度値筋肉不足
            ret += ConvertDoubleForQr(analysis.MuscleMass.BoundaryMin, 10, 4);

            // 筋肉量(与えられたデータ)限度値標準-
            ret += ConvertDoubleForQr(analysis.MuscleMass.BoundaryLow, 10, 4);

            //筋肉量(与えられたデータ)基準値標準
            ret += ConvertDoubleForQr(analysis.MuscleMass.BoundaryStandard, 10, 4);

            //筋肉量(与えられたデータ)限度値標準+
            ret += ConvertDoubleForQr(analysis.MuscleMass.BoundaryTop, 10, 4);

            //筋肉量(与えられたデータ)筋肉過多
            ret += ConvertDoubleForQr(analysis.MuscleMass.BoundaryMax, 10, 4);

            //体内総水分量
            ret += ConvertDoubleForQr(analysis.TotBodyWater.Value, 10, 4);

            //体内総水分量(与えられたデータ)限度値低
            ret += ConvertDoubleForQr(analysis.TotBodyWater.BoundaryMin, 10, 4);

            //体内総水分量(与えられたデータ)限度値低
            ret += ConvertDoubleForQr(analysis.TotBodyWater.BoundaryLow, 10, 4);

            //体内総水分量(与えられたデータ)限度値高
            ret += ConvertDoubleForQr(analysis.TotBodyWater.BoundaryTop, 10, 4);

            //体内総水分量(与えられたデータ)限度値高高
            ret += ConvertDoubleForQr(analysis.TotBodyWater.BoundaryMax, 10, 4);

            // タンパク質
            ret += ConvertDoubleForQr(analysis.Protein.Value, 10, 4);

            //タンパク質(与えられたデータ)限度値低
            ret += ConvertDoubleForQr(analysis.Protein.BoundaryLow, 10, 4);

            //タンパク質(与えられたデータ)限度値高
            ret += ConvertDoubleForQr(analysis.Protein.BoundaryTop, 10, 4);

            // ミネラル
            ret += ConvertDoubleForQr(analysis.Mineral.Value, 10, 4);

            //ミネラル(与えられたデータ)限度値低
            ret += ConvertDoubleForQr(analysis.Mineral.BoundaryLow, 10, 4);

            //ミネラル(与えられたデータ)限度値高
            ret += ConvertDoubleForQr(analysis.Mineral.BoundaryTop, 10, 4);

            //　体脂肪量
            ret += ConvertDoubleForQr(analysis.BodyFatMass.Value, 10, 4);

            //体脂肪量(与えられたデータ)限度値肥満
            ret += ConvertDoubleForQr(analysis.BodyFatMass.BoundaryMin, 10, 4);

            //体脂肪量(与えられたデータ)限度値過体重-
            ret += ConvertDoubleForQr(analysis.BodyFatMass.BoundaryLow, 10, 4);

            //体脂肪量(与えられたデータ)基準値標準
            ret += ConvertDoubleForQr(analysis.BodyFatMass.BoundaryStandard, 10, 4);

            //体脂肪量(与えられたデータ)限度値過体重+
            ret += ConvertDoubleForQr(analysis.BodyFatMass.BoundaryTop, 10, 4);

            //体脂肪量(与えられたデータ)限度値体脂肪過多
            ret += ConvertDoubleForQr(analysis.BodyFatMass.BoundaryMax, 10, 4);

            // 骨格筋量（ＳＭＭ）
            ret += ConvertDoubleForQr(analysis.SkelMusMass.Value, 10, 4);

            // 骨格筋量（ＳＭＭ）(与えられたデータ)限度値　筋肉不足
            ret += ConvertDoubleForQr(analysis.SkelMusMass.BoundaryMin, 10, 4);

            //骨格筋量（ＳＭＭ）(与えられたデータ)限度値　筋肉あり
            ret += ConvertDoubleForQr(analysis.SkelMusMass.BoundaryLow, 10, 4);

            //骨格筋量（ＳＭＭ）(与えられたデータ)限度値　筋肉あり＋
            ret += ConvertDoubleForQr(analysis.SkelMusMass.BoundaryTop, 10, 4);

            //骨格筋量（ＳＭＭ）(与えられたデータ)限度値　筋肉過多
            ret += ConvertDoubleForQr(analysis.SkelMusMass.BoundaryMax, 10, 4);

            // ＢＭＩ
            ret += ConvertDoubleForQr(analysis.BodyMassIdx.Value, 10, 4);

            // ＢＭＩ(与えられたデータ)限度値　痩身
            ret += ConvertDoubleForQr(analysis.BodyMassIdx.BoundaryMin, 10, 4);

            // ＢＭＩ(与えられたデータ)限度値　肥満-
            ret += ConvertDoubleForQr(analysis.BodyMassIdx.BoundaryLow, 10, 4);

            // ＢＭＩ(与えられたデータ)限度値　標準
            ret += ConvertDoubleForQr(analysis.BodyMassIdx.BoundaryTop, 10, 4);

            //ＢＭＩ(与えられたデータ)限度値
            ret += ConvertDoubleForQr(analysis.BodyMassIdx.TopmaxLimit, 10, 4);

            //ＢＭＩ(与えられたデータ)肥満
            ret += ConvertDoubleForQr(analysis.BodyMassIdx.BoundaryMax, 10, 4);

            //体脂肪率
            ret += ConvertDoubleForQr(analysis.BodyFatRate.Value, 10, 4);

            // 体脂肪率(与えられたデータ)限度値　標準-
            ret += ConvertDoubleForQr(analysis.BodyFatRate.BoundaryMin, 10, 4);

            // 体脂肪率(与えられたデータ)限度値　標準　＋
            ret += ConvertDoubleForQr(analysis.BodyFatRate.BoundaryLow, 10, 4);

            // 体脂肪率(与えられたデータ)限度値　肥満-
            // 体脂肪率(与えられたデータ)限度値　標準
            ret += ConvertDoubleForQr(analysis.BodyFatRate.BoundaryTop, 10, 4);

            //体脂肪率(与えられたデータ)限度値
            ret += ConvertDoubleForQr(analysis.BodyFatRate.TopmaxLimit, 10, 4);

            // 体脂肪率( 肥満 )
            ret += ConvertDoubleForQr(analysis.BodyFatRate.BoundaryMax, 10, 4);

            // WHR
            ret += ConvertDoubleForQr(analysis.WaistHipRatio.Value, 100, 3);

            // WHR(与えられたデータ)限度値　適性過低-
            ret += ConvertDoubleForQr(analysis.WaistHipRatio.BoundaryMin, 100, 3);

            //WHR(与えられたデータ)限度値　適正下限
            ret += ConvertDoubleForQr(analysis.WaistHipRatio.BoundaryLow, 100, 3);

            // WHR(与えられたデータ)限度値　適正上限
            ret += ConvertDoubleForQr(analysis.WaistHipRatio.BoundaryTop, 100, 3);

            // WHR(与えられたデータ)限度値　適性過高+
            ret += ConvertDoubleForQr(analysis.WaistHipRatio.BoundaryMax, 100, 3);

            // VFR
            ret += ConvertDoubleForQr(analysis.VisFatRatio.Value, 1000, 3);

            // VFR(与えられたデータ)限度値　適性過低-
            ret += ConvertDoubleForQr(analysis.VisFatRatio.BoundaryMin, 1000, 3);

            // VFR(与えられたデータ)限度値　適正下限
            ret += ConvertDoubleForQr(analysis.VisFatRatio.BoundaryLow, 1000, 3);

            // VFR(与えられたデータ)限度値　適正上限
            ret += ConvertDoubleForQr(analysis.VisFatRatio.BoundaryTop, 1000, 3);

            // VFR(与えられたデータ)限度値　適正過高+
            ret += ConvertDoubleForQr(analysis.VisFatRatio.BoundaryMax, 1000, 3);

            // WHR判定 タイプ
            ret += analysis.WaistHipRatio.Type;

            // WHR判定 レベル
            ret += $"{analysis.WaistHipRatio.Level:D02}";

            // 内臓脂肪面積
            ret += ConvertDoubleForQr(analysis.VisFatArea.Value, 1, 3);

            // 内臓脂肪面積(与えられたデータ)限度値　適性過低-
            ret += ConvertDoubleForQr(analysis.VisFatArea.BoundaryMin, 1, 3);

            // 内臓脂肪面積(与えられたデータ)限度値　適正下限
            ret += ConvertDoubleForQr(analysis.VisFatArea.BoundaryLow, 1, 3);

            //内臓脂肪面積(与えられたデータ)限度値　適正上限
            ret += ConvertDoubleForQr(analysis.VisFatArea.BoundaryTop, 1, 3);

            // 内臓脂肪面積(与えられたデータ)限度値　適正過高+
            ret += ConvertDoubleForQr(analysis.VisFatArea.BoundaryMax, 1, 3);

            // 内臓脂肪レベル
            ret += ConvertDoubleForQr(analysis.VisceralFat.Value, 10, 4);

            // 皮下脂肪量
            ret += ConvertDoubleForQr(analysis.SubcuFatMass.Value, 10, 4);

            // 皮下脂肪量(与えられたデータ)限度値　要注意 or  皮下脂肪過多
            ret += ConvertDoubleForQr(analysis.SubcuFatMass.BoundaryTop, 10, 4);

            // 体細胞内水分量画面表示用
            ret += ConvertDoubleForQr(analysis.IntCellWater.Value, 10, 4);

            // 体細胞外水分量
            ret += ConvertDoubleForQr(analysis.ExtCellWater.Value, 10, 4);

            //  浮腫度
            ret += ConvertDoubleForQr(analysis.Edema.Value, 1000, 3);

            //  浮腫度(与えられたデータ)限度値　0.000  (浮腫値マイナス４客観評価　数値結果画面で見ているもの？）
            ret += ConvertDoubleForQr(analysis.Edema.BoundaryMin, 1000, 3);

            // 浮腫度(与えられたデータ)限度値　浮腫値マイナス２客観評価　数値結果画面で見ているもの？）
            ret += ConvertDoubleForQr(analysis.Edema.BoundaryLow, 1000, 3);

            //浮腫度(与えられたデータ)限度値　浮腫値プラス２客観評価　数値結果画面で見ているもの？）
            ret += ConvertDoubleForQr(analysis.Edema.BoundaryTop, 1000, 3);

            // 浮腫度(与えられたデータ)限度値　浮腫値プラス４客観評価　数値結果画面で見ているもの？）
            ret += ConvertDoubleForQr(analysis.Edema.BoundaryMax, 1000, 4);

            // 脂肪タイプ
            ret += $"{analysis.FatType:D02}";

            //　脂肪タイプＸ成分点

            ret += fatTypeXY;

            //　体年齢
            ret += $"{analysis.BodyAge:D03}";

            //　基礎代謝値
            ret += $"{analysis.BasalMetabolicRate:D04}";

            // 摂取カロリー指導値
            ret += $"{analysis.Calory:D04}";

            // 部分肥満比較ガイドの段階数
            ret += analysis.BodyFatMass.ControlStep;

            // 体成分値（ＢＣＭ）
            ret += ConvertDoubleForQr(analysis.BodyCell.Value, 10, 4);

            // 目標値符号
            ret += MakeMark(analysis.Weight.ControlValue);
            // 目標値エリア
            ret += ConvertDoubleForQr(analysis.Weight.ControlValue, 10, 4);

            // 目標値FFM符号
            ret += MakeMark(analysis.MuscleMass.ControlValue);
            // 目標値FFMエリア
            ret += ConvertDoubleForQr(analysis.MuscleMass.ControlValue, 10, 4);

            // 目標値FM符号
            ret += MakeMark(analysis.BodyFatMass.ControlValue);
            // 目標値FMエリア
            ret += ConvertDoubleForQr(analysis.BodyFatMass.ControlValue, 10, 4);

            // 目標値ECW/TBW符号
            ret += MakeMark(analysis.LeanBodyMass.ControlValue);
            // 目標値ECW/TBWエリア
            ret += ConvertDoubleForQr(analysis.LeanBodyMass.ControlValue, 10, 4);

            // BCAと目標値との差符号
            ret += MakeMark(analysis.TargetToControl);
            // BCAと目標値との差エリア
            ret += ConvertDoubleForQr(analysis.TargetToControl, 10, 4);

            // 立体ガイド区分
            ret += analysis.ControlGuideForMe;

            // 摂取カロリー指導値等の計算に使用した週間
            ret += $"{analysis.WeekTimeForCalory:D03}";

            // 脂肪過不足符号
            ret += MakeMark(analysis.Fat);
            // 脂肪過不足エリア
            ret += ConvertDoubleForQr(analysis.Fat, 10, 4);

            // 脂肪過不足限度値符号
            ret += MakeMark(analysis.FatLow);
            // 脂肪過不足限度値エリア
            ret += ConvertDoubleForQr(analysis.FatLow, 10, 4);

            // 脂肪過不足限度値エリア
            ret += ConvertDoubleForQr(analysis.FatTop, 10, 4);

            // 腹囲[cm]
            ret += ConvertDoubleForQr(analysis.WaistMeasurement, 10, 4);

            // インピーダンス項目数
            ret += $"{analysis.ImpedanceQuantity:D04}";

            // Zc[Ω](LH-5k相当)
            ret += $"{analysis.Impedance.LeftHand5k:D03}";

            // Zc[Ω](RH-5k相当)
            ret += $"{analysis.Impedance.RightHand5k:D03}";

            // Zc[Ω](LF-5k相当)
            ret += $"{analysis.Impedance.LeftFoot5k:D03}";

            // Zc[Ω](RF-5k相当)
            ret += $"{analysis.Impedance.RightFoot5k:D03}";

            // Zc[Ω](TR-5k相当)
            ret += $"{analysis.Impedance.Trunk5k:D03}";

            // Zc[Ω](LH50k+5k相当)
            ret += $"{analysis.Impedance.LeftHand50k:D03}";

            // Zc[Ω](RH50k+5k相当)
            ret += $"{analysis.Impedance.RightHand50k:D03}";

            //Zc[Ω](LF50k+5k相当)
            ret += $"{analysis.Impedance.LeftFoot50k:D03}";

            //Zc[Ω](RF50k+5k相当)
            ret += $"{analysis.Impedance.RightFoot50k:D03}";

            //Zc[Ω](TR50k+5k相当)
            ret += $"{analysis.Impedance.Trunk50k:D03}";

            //Zc[Ω](LH250k+5k相当)
            ret += $"{analysis.Impedance.LeftHand250k:D03}";

            // Zc[Ω](RH250k+5k相当)
            ret += $"{analysis.Impedance.RightHand250k:D03}";

            // Zc[Ω](LF250k+5k相当)
            ret += $"{analysis.Impedance.LeftFoot250k:D03}";

            // Zc[Ω](RF250k+5k相当)
            ret += $"{analysis.Impedance.RightFoot250k:D03}";

            // Zc[Ω](TR250k+5k相当)
            ret += $"{analysis.Impedance.Trunk250k:D03}";

            // みため体重
            ret += ConvertDoubleForQr(analysis.BeautyWeight, 10, 4);

            // BCA総合評価点
            ret += $"{analysis.TotalScore:D03}";

            // 位相角
            ret += ConvertDoubleForQr(analysis.PhaseangleQuantity, 10, 3);

            // 体成分値（SMM/身長^2）男性基準値
            ret += ConvertDoubleForQr(analysis.MuscleMassP.Value, 1, 3);

            // BCAのモード⇒｟１．バーコンバット（種目入力有）２．通常（種目入力無）３．バーコンバット（種目入力無）
            ret += analysis.Machine.Mode;

            // タンパク質評価
            ret += analysis.Protein.Grade;

            // ミネラル評価
            ret += analysis.Mineral.Grade;

            // 浮腫評価
            ret += analysis.Edema.Grade;

            // ＳＭＭ評価番号
            ret += $"{analysis.MuscleMass.Grade:D05}";

            // 体脂肪率評価番号
            ret += $"{analysis.BodyFatMass.Grade:D05}";

            // 成長段階
            ret += $"{analysis.KikoKidsState:D01}";

            // キッズ脂肪タイプ成分点
            ret += kidsFat;

            // 前回身長
            ret += $"{analysis.WeightForKiko:D03}";

            // 前回体重
            ret += $"{analysis.HeightForKiko:D03}";

            // 右血圧推定収縮期血圧
            ret += $"{analysis.Pressure.RightSystolicPressure:D03}";

            // 右血圧推定平均血圧
            ret += $"{analysis.Pressure.RightMeanPressure:D03}";

            // 右血圧推定拡張期血圧
            ret += $"{analysis.Pressure.RightDiastolicPressure:D03}";

            // 血圧の脈拍数
            ret += $"{analysis.Pressure.Pulse:D03}";

            // 心筋酸素消費量
            ret += $"{analysis.Pressure.PressureRateProduct:D05}";

            // 左血圧推定収縮期血圧
            ret += $"{analysis.Pressure.LeftSystolicPressure:D03}";

            // 左血圧推定平均血圧
            ret += $"{analysis.Pressure.LeftMeanPressure:D03}";

            // 左血圧推定拡張期血圧
            ret += $"{analysis.Pressure.LeftDiastolicPressure:D03}";

            //　本体設定値⇒１．REV（BCA３、BC380）モードのみ
            //              ２．通常モード＋バーコンバットモードあり（BCA10周年機）
            //              ３．通常モードのみ（BCA10周年機）
            ret += analysis.Machine.BcaMainSet;

            //　DSX設定値⇒１．χモード
            //             ２．θmc モード
            ret += analysis.Machine.DexMode;

            //　BMR設定値⇒１．BMR 使用(REV3　BC360)
            //              ３．BMR 不使用
            ret += analysis.Machine.BmrMode;

            // 使用機器の kg / lb 設定 (0 は kg、1 は lb)
            ret += analysis.Machine.IsKgLb;
            // The '@' marks the end of the payload.
            ret += "@";
            return ret;
        }
        /// <summary>
        /// Whole years of age at the measurement time. birthDay must be yyyyMMdd and analysisDate
        /// yyyyMMddHHmm, both parsed with the current culture; other text throws FormatException.
        /// </summary>
        private static int GetRealAge(string birthDay, string analysisDate)
        {
            DateTime bd = DateTime.ParseExact(birthDay, "yyyyMMdd", null);
            DateTime hd = DateTime.ParseExact(analysisDate, "yyyyMMddHHmm", null);

            //生年月日が「１９６０年４月１０日」で、今日が、「２００３年４月９日」だったら、
            //２００３ ― １９６０ ＝ ４３ 
            //４月１０日 ＞ ４月９日なので、まだ年齢を重ねていない ４３ － １ ＝ ４２歳 
            int age = hd.Year - bd.Year;
            // Moves the measurement moment back by the year difference; a birthday later than that
            // has not yet come this year. A birthday on the same calendar day counts as reached,
            // because a birth date at midnight is not later than the measurement time.
            if (bd > hd.AddYears(-age))
            {
                age--;
            }
            return age;
        }

        /// <summary>
        /// Extracts an algorithm version from underscore-separated device version text. A third
        /// segment of 3 or more gives 5; otherwise the fourth segment is returned as is. Any
        /// failure gives 3: null text, too few segments, or a non-numeric segment.
        /// </summary>
        public static int GetDeviceVersionToAlgorithmVer(string sDeviceVersion)
        {
            int iVer = 3;
            try
            {
                string[] tmp = sDeviceVersion.Split('_');
                // Examples: BC380_AP_5_1 and BC560_AP_4_1 give 5, BC380_AP_1_0 gives 0, and
                // BC560_CN_1_12 gives 12.
                if (int.Parse(tmp[2]) >= 3)
                {
                    iVer = 5;
                }
                else
                {
                    iVer = int.Parse(tmp[3]);
                }
            }
            catch (Exception)
            {
                iVer = 3;
            }
            return iVer;
        }

        /// <summary>
        /// Classifies a device header, together with RemoteDbApi.DeviceVersion, into a machine-type
        /// name. As a side effect it stores the matching revision code in GLOBAL_VAR. Header
        /// comparisons are case-sensitive, so "Mf" and "MF" lead to different names.
        /// </summary>
        public static string IsBCSeriesProtocolType(string sHeader)
        {
            string ret = string.Empty;
            string DeviceVersion = string.Empty;
            // An empty device version falls back to BC380_AP_1_0. That takes the AP branch with
            // third segment 1 and fourth segment 0, which gives REV3 for the listed M-prefixed
            // headers.
            if (RemoteDbApi.DeviceVersion == string.Empty)
            {
                DeviceVersion = "BC380_AP_1_0";
            }
            else
            {
                DeviceVersion = RemoteDbApi.DeviceVersion;
                //path: BCA_ApVer_AltoVer形式で送られてくる。Altoが大きい場合、分析ロジック切り替えに利用
                //Eg:BC380_AP_5_1、BC380_AP_3_2、BC560_AP_3_3、BC560_AP_4_1
                //BC380_AP_5上のAltoVerで切り分けて　BC380_AP_5_X：REV3_X、BC380_AP_4_1：REV4、BC380_AP_3上の場合はそのまま　REV3で処理
            }

            string[] tmpArgs = DeviceVersion.Split('_');

            // "AP" is matched in any letter case. Only the second segment is checked for
            // existence, so a listed header with a version such as BC380_AP throws
            // IndexOutOfRangeException, and a non-numeric third segment makes long.Parse throw
            // FormatException.
            if (tmpArgs.Length > 1 && tmpArgs[1].ToUpper().Equals("AP"))
            {
                // BCAのプロトコルリビジョン分岐には、ヘッダーの3文字目(REVISION CODE)を使用する。
                if (sHeader.Equals("Ma") || sHeader.Equals("Mf") || sHeader.Equals("Mg") || sHeader.Equals("Mh") || sHeader.Equals("Mv")
                    || sHeader.Equals("Mb") || sHeader.Equals("Mw") || sHeader.Equals("Mx") || sHeader.Equals("Mi") || sHeader.Equals("Mo")
                    || sHeader.Equals("Mj") || sHeader.Equals("Mk") || sHeader.Equals("Mt") || sHeader.Equals("Ms") || sHeader.Equals("Mp")
                    || sHeader.Equals("Mm") || sHeader.Equals("Mn"))
                {

                    // Any third segment of 3 or more, including 4 and 5, selects a REV3_x variant
                    // from the fourth segment. REV4 is reached only with a third segment below 3.
                    if (long.Parse(tmpArgs[2]) >= 3)
                    {
                        // AltoVer=3の場合
                        // BCA10周年機、customize対応
                        // 新旧プロトコル判定typeをREV3_1,REV3_2,.REV3_3に対応
                        switch (long.Parse(tmpArgs[3]) - 1)
                        {
                            // The fourth segment minus one picks the variant. BC380_AP_5_2 gives 1
                            // and REV3_2, and BC560_AP_3_3 gives 2 and REV3_3. A fourth segment of
                            // 1 gives REV3_1, and so does the default for 0, negatives or values
                            // above 3.
                            case 0:
                                ret = "REV3_1";
                                break;
                            case 1:
                                ret = "REV3_2";
                                break;
                            case 2:
                                ret = "REV3_3";
                                break;
                            default:
                                ret = "REV3_1";
                                break;
                        }
                    }
                    else
                    {
                        // The fourth segment is compared as text here, so "04" does not count as
                        // 4.
                        if (tmpArgs[3] == "4" || tmpArgs[3] == "5")
                        {
                            // Mn is the only header mapped to REV4_BC721; it shares the 1_4
                            // revision code with REV4.
                            if (sHeader.Equals("Mn"))
                            {
                                ret = "REV4_BC721";
                            }
                            else
                            {
                                ret = "REV4";
                            }
                        }
                        else
                        {
                            // A third segment below 3 with any other fourth segment, as in the
                            // fallback BC380_AP_1_0, gives REV3.
                            ret = "REV3";
                        }
                    }

                }
                else if (sHeader.Equals("Mc") || sHeader.Equals("Me"))
                {
                    // Mc and Me give REV3 on AP versions whatever the segments. On non-AP versions
                    // Me gives REV2.
                    ret = "REV3";
                }
                else if (sHeader.Equals("Md")) // BC560対応
                {
                    // Md gives REV4 or REV4_CN0113 only for these two exact device versions; every
                    // other version gives REV3.
                    if (DeviceVersion.Equals("BC560_CN_1_12"))
                    {
                        ret = "REV4";
                    }
                    else if (DeviceVersion.Equals("BC560_CN_1_13"))
                    {
                        ret = "REV4_CN0113";
                    }
                    else
                    {
                        ret = "REV3";
                    }
                }
                else if (sHeader.Equals("MF"))
                {
                    // Upper-case headers select the X-series names. MW, ME, XT, X7 and I3 all give
                    // XSP970XSP950. None of these names has its own entry in the revision mapping
                    // below, so they get 1_2.
                    ret = "XC356";
                }
                else if (sHeader.Equals("MB"))
                {
                    ret = "XC357S";
                }
                else if (sHeader.Equals("MW"))
                {
                    ret = "XSP970XSP950";
                }
                else if (sHeader.Equals("ME"))
                {
                    ret = "XSP970XSP950";
                }
                else if (sHeader.Equals("XT") || sHeader.Equals("X7") || sHeader.Equals("I3"))
                {
                    ret = "XSP970XSP950";
                }
                else
                {
                    // Any unlisted header, including an empty one, is treated as REV3 on AP
                    // versions.
                    ret = "REV3";
                }
            }
            else
            {
                // Without an AP segment, a shorter list of M-prefixed headers maps to REV2 instead
                // of the REV3/REV4 family; Mc and Md keep their own handling.
                if (sHeader.Equals("Ma") || sHeader.Equals("Mf") || sHeader.Equals("Mg") || sHeader.Equals("Mb")
                    || sHeader.Equals("Mw") || sHeader.Equals("Mx") || sHeader.Equals("Mt") || sHeader.Equals("Me"))
                {
                    ret = "REV2";
                }
                else if (sHeader.Equals("Mc"))
                {
                    ret = "REV3";
                }
                else if (sHeader.Equals("Md"))
                {
                    if (DeviceVersion.Equals("BC560_CN_1_12"))
                    {
                        ret = "REV4";
                    }
                    else if (DeviceVersion.Equals("BC560_CN_1_13"))
                    {
                        ret = "REV4_CN0113";
                    }
                    else
                    {
                        ret = "REV3";
                    }
                }
                else if (sHeader.Equals("MF"))
                {
                    ret = "XC356";
                }
                else if (sHeader.Equals("MB"))
                {
                    ret = "XC357S";
                }
                else if (sHeader.Equals("MW"))
                {
                    ret = "XSP970XSP950";
                }

                else if (sHeader.Equals("ME"))
                {
                    ret = "XSP970XSP950";
                }
                else if (sHeader.Equals("XT") || sHeader.Equals("X7") || sHeader.Equals("I3"))
                {
                    ret = "XSP970XSP950";
                }
                else
                {
                    // Unknown headers default to REV2 here, unlike the REV3 default of the AP
                    // branch.
                    ret = "REV2";
                }
            }
            string sProtocol = string.Empty;
            // Maps the machine-type name to a revision code. REV3_x becomes 3_x, every REV4
            // variant becomes 1_4, and REV3 becomes 1_3. REV2 and the X-series names become 1_2.
            switch (ret)
            {
                case "REV3_1":
                    sProtocol = "3_1";
                    break;
                case "REV3_2":
                    sProtocol = "3_2";
                    break;
                case "REV3_3":
                    sProtocol = "3_3";
                    break;
                case "REV4":
                    sProtocol = "1_4";
                    break;
                case "REV4_BC721":
                    sProtocol = "1_4";
                    break;
                case "REV4_CN0113":
                    sProtocol = "1_4";
                    break;
                case "REV3":
                    sProtocol = "1_3";
                    break;
                default:
                    sProtocol = "1_2";
                    break;
            }
            // The code is written to global state on every call, so any later read of ProtocolsRev
            // sees the most recent classification.
            GLOBAL_VAR.gGLOBAL_VAR.Set_ProtocolsRev(sProtocol);

            return ret;
        }
    }
}
