/*
 * Drives the data-management facade against the test database. CreateUser and DropUser manage
 * Firebird server accounts, which the test checks through SearchAccountList and by opening a
 * connection as the new account. Util's export methods return string rows for one stored
 * measurement. The member and analysis are created directly through the API, with the result
 * packet built by RemoteAnalyzeProtocolTests.Packet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braledor.Api.RemoteDB;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace Braledor.Tests
{
    // What the data-management settings page (SettingDataManagerView) runs through the facade: DB accounts are
    // Firebird users on the real server, and the NEIS / measurement-list exports take their rows from Util.
    [Collection("Braledor.Api static state")]
    public class SettingDataManagerTests : IClassFixture<DbFixture>
    {
        private readonly DbFixture _db;
        private RemoteDbApi Api => _db.Api;

        public SettingDataManagerTests(DbFixture db) => _db = db;

        /// <summary>
        /// The account name is the first column of each row SearchAccountList returns.
        /// </summary>
        private List<string> Accounts() => Api.SearchAccountList().Select(row => row[0].ToString()).ToList();

        [Fact]
        public void DbAccountIsAServerUserThatOpensTheDatabaseUntilDropped()
        {
            // "BR" plus ten upper-case hex digits from a fresh GUID gives a 12-character name that
            // is unlikely to exist already.
            string id = "BR" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();

            Assert.True(Api.CreateUser(id, "pw-1"));
            // The account is dropped in finally, so a failing assertion does not leave it on the
            // server.
            try
            {
                Assert.Contains(id, Accounts());
                // The fixture's connection string with only the user and password swapped, so a
                // successful Open shows the new account can reach the database.
                var asAccount = new FbConnectionStringBuilder(RemoteDbApi.GetConnectionString("127.0.0.1", _db.Folder)) { UserID = id, Password = "pw-1" };
                using (var connection = new FbConnection(asAccount.ToString()))
                {
                    connection.Open();
                }
            }
            finally
            {
                Api.DropUser(id);
            }
            Assert.DoesNotContain(id, Accounts());
        }

        [Fact]
        public void NeisAndMeasurementListExportsWriteOneRowPerMeasurement()
        {
            string memberId = Api.Member.Create(string.Empty, new Dictionary<string, object>
            {
                ["idNumber"] = "3X02X15X20150304", ["name"] = "한별", ["birthday"] = "20150304", ["sex"] = "2", ["height"] = 140m,
                ["groupName"] = "", ["email"] = "", ["phone"] = "", ["weight"] = 35m, ["goalWeight"] = 0m, ["goalDate"] = "",
                ["priority"] = "0", ["isKgLb"] = "0", ["user_activity"] = 2, ["ACCESSIONNUMBER"] = "",
                ["neis_hakyunyear"] = "2024", ["neis_hakyun"] = "3", ["neis_banname"] = "2반", ["neis_bancode"] = "02", ["neis_hakbunnumber"] = "15",
                ["neis_gwajungname"] = "", ["neis_gyeyualname"] = "", ["neis_hakgwaname"] = "",
            }).Data.MemberId;
            // Only one analysis is stored, so each export is expected to hold a header row, one
            // data row and then null.
            Api.Analysis.Create(memberId, new Dictionary<string, object>
            {
                ["analysisData"] = Packet("202405061230", "0452"), ["stdDate"] = "20240506123000", ["analysisDate"] = "202405061230", ["printFormat"] = null,
            });
            // The same list of 20 identical entries is passed nine times; the assertions check
            // only the leading fields of each row.
            List<string> types = Enumerable.Repeat("type", 20).ToList();

            // as SettingDataManagerView: page 1 (header + up to 20000 rows, the rest null), elementary school (0);
            // ExcelExporter.ExportDataTextToXLSX2 writes the ';'-separated rows up to the first null
            string[] neis = Api.Util.NeisData(1, 0);
            string[] list = Api.Util.MeasureDataListData(1, "title", "title-jp", ";", types, types, types, types, types, types, types, types, types);

            Assert.StartsWith("학년도;학년;반명;", neis[0]);
            // The packet's weight field "0452" appears as 45.2 in both exports, after the height
            // of 140 given when the member was created.
            Assert.Equal("2024;3;2반;02;한별;140;45.2", string.Join(";", neis[1].Split(';').Take(7)));
            Assert.Null(neis[2]);
            Assert.StartsWith("한별;3X02X15X20150304;2024-05-06;12:30:00;140;45.2;", list[1]);
            Assert.Null(list[2]);
        }

        /// <summary>A REV3 result packet in config.xml's field order; unnamed fields are "0" (RemoteAnalyzeProtocolTests.Packet).</summary>
        private static string Packet(string date, string weight) =>
            RemoteAnalyzeProtocolTests.Packet("REV3", new Dictionary<string, string>
                {
                    ["machine_code"] = "Mg", ["ap_version"] = "KR0102", ["received_date"] = date.Substring(2), ["sex"] = "2", ["age"] = "9",
                    ["height"] = "1400", ["weight_value"] = weight, ["machine_mode"] = "000010",
                });
    }
}
