using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Xml;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Newtonsoft.Json;
using Xunit;

namespace Braledor.Tests
{
    // RemoteDbApi.DeviceVersion and gGLOBAL_VAR are static: these tests run one after another.
    [Collection("Braledor.Api static state")]
    public class RemoteAnalyzeProtocolTests
    {
        private static readonly XmlElement Config = LoadConfig();

        private static XmlElement LoadConfig()
        {
            var resources = new ResourceManager("Braledor.Api.Properties.Resources", typeof(RemoteAnalyzeProtocol).Assembly);
            var doc = new XmlDocument();
            doc.LoadXml(resources.GetString("config"));
            return doc.DocumentElement;
        }

        /// <summary>A result packet in the field order the protocol's config names; unnamed fields are "0".</summary>
        internal static string Packet(string protocol, Dictionary<string, string> values)
        {
            XmlNode node = Config.ChildNodes.Cast<XmlNode>().Single(n => n.Attributes["path"].Value == protocol);
            return string.Join(",", node.ChildNodes.Cast<XmlNode>().Select(n => values.TryGetValue(n.Name, out var v) ? v : "0"));
        }

        private static Dictionary<string, string> Mg(string date, string weight = "0583") => new Dictionary<string, string>
        {
            ["machine_code"] = "Mg", ["ap_version"] = "KR0102", ["received_date"] = date, ["sex"] = "2", ["age"] = "35",
            ["height"] = "1625", ["weight_value"] = weight, ["body_fat_rate_value"] = "0285", ["muscle_mass_value"] = "0401",
            ["edema_value"] = "0380", ["skel_mus_mass_value"] = "0220", ["body_fat_mass_value"] = "0166",
            ["body_mass_idx_value"] = "0221", ["waist_hip_ratio_value"] = "085",
            ["basal_metabolic_rate"] = "1250", ["protein_value"] = "0081", ["tot_body_water_value"] = "0305",
            ["ext_cell_water_value"] = "0116", ["int_cell_water_value"] = "0189", ["phaseangle_quantity"] = "056",
            ["machine_mode"] = "000010", ["kiko_fat_xy"] = "012", ["machine_regioncode"] = "KR",
            ["phase_angle"] = "58", ["reactance"] = "62", ["rohrer"] = "1358",
        };

        // as AnalysisRemoteDbApi.Create: header -> protocol type -> JSON -> Analysis
        private static Analysis Parse(string packet, string isKgLb = "0")
        {
            string protocolType = RemoteAnalyzeProtocol.IsBCSeriesProtocolType(packet.Split(',')[0]);
            return JsonConvert.DeserializeObject<Analysis>(new RemoteAnalyzeProtocol(protocolType).ConvertToJsonString(packet, isKgLb, protocolType));
        }

        private static Analysis Measured(string date, string weight = "0583")
        {
            Analysis analysis = Parse(Packet("REV3", Mg(date.Substring(2), weight)));
            analysis.AnalysisDate = date;
            return analysis;
        }

        [Fact]
        public void PacketBecomesAnalysisWithEveryPart()
        {
            RemoteDbApi.DeviceVersion = string.Empty;

            Analysis analysis = Parse(Packet("REV3", Mg("2401151030")));

            Assert.Equal("Mg", analysis.Machine.MachineCode);
            Assert.Equal("KR0102", analysis.Machine.ApVersion);
            Assert.Equal("000010", analysis.Machine.Mode);
            Assert.Equal("female", analysis.Gender);
            Assert.Equal(35, analysis.Age);
            Assert.Equal(162.5m, analysis.Height);
            Assert.Equal(58.3m, analysis.Weight.Value);
            Assert.Equal(0.38m, analysis.Edema.Value);
            Assert.Equal(0.85m, analysis.WaistHipRatio.Value);
            Assert.Equal(1250, analysis.BasalMetabolicRate);
            Assert.Equal(58, analysis.PhaseAngle.RightHandLeftHand50K);
            Assert.Equal(62, analysis.Reactance.LeftHand50k);
            Assert.Equal(135.8m, analysis.Rohrer.Value);
            // each part is stored in its own table and read back by an inner join
            Assert.DoesNotContain(typeof(Analysis).GetProperties().Where(p => p.PropertyType.Namespace == "Braledor.Api.Model" && p.Name != "Member"),
                p => p.GetValue(analysis) == null);
        }

        [Fact]
        public void HeightInFeetAndInchesIsConvertedForLbDevices()
        {
            RemoteDbApi.DeviceVersion = string.Empty;
            var values = Mg("2401151030");
            values["height"] = "5055"; // 5 ft 5.5 in

            Assert.Equal(65.5m, Parse(Packet("REV3", values), "1").Height);
            Assert.Equal(505.5m, Parse(Packet("REV3", values), "0").Height);
        }

        [Fact]
        public void XSeriesPacketHasNoApVersionAfterTheHeader()
        {
            RemoteDbApi.DeviceVersion = string.Empty;
            var values = Mg("2401151030");
            values["machine_code"] = "MF";
            values["ap_version"] = "EN0101";
            values["height"] = "5055";
            string packet = Packet("XC356", values);

            Assert.Equal("5055", packet.Split(',')[5]);
            Analysis analysis = Parse(packet, "1");
            Assert.Equal(65.5m, analysis.Height);
            Assert.Equal("EN0101", analysis.Machine.ApVersion);
        }

        [Theory]
        [InlineData("", "Mg", "REV3")]
        [InlineData("BC380_KR_1_0", "Mg", "REV2")]
        [InlineData("BC380P_AP_3_1", "Mi", "REV3_1")]
        [InlineData("BC380PRO_AP_3_3", "Mp", "REV3_3")]
        [InlineData("BC721_AP_1_4", "Mn", "REV4_BC721")]
        [InlineData("BC560_CN_1_12", "Md", "REV4")]
        [InlineData("BC360_AP_1_0", "MF", "XC356")]
        public void ProtocolTypeFollowsDeviceVersionAndHeader(string deviceVersion, string header, string protocolType)
        {
            RemoteDbApi.DeviceVersion = deviceVersion;
            try
            {
                Assert.Equal(protocolType, RemoteAnalyzeProtocol.IsBCSeriesProtocolType(header));
                Assert.NotNull(new RemoteAnalyzeProtocol(protocolType).GetProtocolData(new[] { header }));
            }
            finally
            {
                RemoteDbApi.DeviceVersion = string.Empty;
            }
        }

        [Fact]
        public void AccumulationListsLatestResultsFirst()
        {
            RemoteDbApi.DeviceVersion = string.Empty;
            gGLOBAL_VAR.Set_PrgZoneCode(0);
            var analyses = Enumerable.Range(1, 9).Select(day => Measured($"202401{day:00}1030", $"{580 + day:0000}")).ToList();
            analyses[8].VisFatRatio = null; // a result stored without its visceral fat ratio is sent as 0

            Accumulate accumulate = RemoteAnalyzeProtocol.GetPreviousMeasureResult(analyses, true);

            // Mg keeps 7 results; a Rev3 result is 14 values of 4 digits and yyMMddHHmm
            Assert.StartsWith("7" + "0285" + "0401" + "0589" + "0380" + "0220" + "0166" + "0221" + "0085"
                              + "0000" + "1250" + "0081" + "0305" + "0116" + "0189" + "2401091030"
                              + "0285" + "0401" + "0588", accumulate.Accumulation);
            Assert.DoesNotContain("2401021030", accumulate.Accumulation);
            Assert.EndsWith("0000" + "000" + "000" + "0056", accumulate.Accumulation);
            Assert.Equal(1 + 7 * 66 + 7 * 14, accumulate.Accumulation.Length);
            Assert.Equal(string.Empty, accumulate.AccumulationKiko);

            gGLOBAL_VAR.Set_PrgZoneCode(3);
            Assert.StartsWith("8", RemoteAnalyzeProtocol.GetPreviousMeasureResult(analyses, true).Accumulation);
            gGLOBAL_VAR.Set_PrgZoneCode(0);
            string rev2 = RemoteAnalyzeProtocol.GetPreviousMeasureResult(analyses, false).Accumulation;
            Assert.Equal(1 + 6 * 42 + 6 * 14, rev2.Length);
        }

        [Fact]
        public void KidsAccumulationKeepsOnlyKidsResults()
        {
            RemoteDbApi.DeviceVersion = string.Empty;
            Analysis adult = Measured("202401011030");
            Analysis kid = Measured("202401021030");
            kid.HeightForKiko = 12;
            kid.WeightForKiko = 3;

            Accumulate accumulate = RemoteAnalyzeProtocol.GetPreviousMeasureResult(new[] { adult, kid }, true);

            Assert.Equal("1" + "1625" + "0583" + "20240102103000" + "120" + "030" + "0000", accumulate.AccumulationKiko);
        }

        [Fact]
        public void QrTextCarriesTheResult()
        {
            RemoteDbApi.DeviceVersion = string.Empty;
            Analysis analysis = Measured("202401151030");
            // what Create adds from the member
            analysis.IdNumber = "A123";
            analysis.Member = new Member { Birthday = "19880116" };

            string qr = RemoteAnalyzeProtocol.QrCodeBcaData(analysis);

            Assert.StartsWith("Mg" + "KR0102" + "2401151030" + "A123" + new string('*', 16) + "2" + "035" + "1625" + "0583", qr);
            Assert.Contains("000010", qr);
            Assert.EndsWith("@", qr);
        }
    }
}
