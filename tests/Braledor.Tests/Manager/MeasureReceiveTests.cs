/*
 * Runs one measurement from the analyser process through SerialManager into the database. The test
 * connects, reads the serial number, sends the member and previous results, then polls the device
 * state until the result is shown and requests the result frame. The frame's payload passes
 * through BraledorWindowController.GetAnalysisParameters into Analysis.Create. The stored row is
 * then read back by member id and stdDate. RemoteDbApi.DeviceVersion and the global device serial
 * number are static: they are set during the test and emptied in Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Braledor.Io;
using Braledor.Manager.Views.Home;
using Xunit;

namespace Braledor.Tests
{
    // The measuring end of BraledorWindowController without its window (WPF): the result frame the analyser stand-in sends,
    // read by SerialManager, turned into Analysis.Create's values by the controller's own GetAnalysisParameters (as
    // MeasureCompleted does, with RemoteDbApi.DeviceVersion set as ConnectedChangedEvent sets it), stored and found again.
    [Collection("Braledor.Api static state")]
    public class MeasureReceiveTests : IClassFixture<DbFixture>, IDisposable
    {
        /// <summary>
        /// Shared database fixture, created once for the class through IClassFixture.
        /// </summary>
        private readonly DbFixture _db;
        private readonly PtyPair _pair = new PtyPair();
        private readonly Process _device;
        private readonly SerialManager _manager = new SerialManager();

        public MeasureReceiveTests(DbFixture db)
        {
            _db = db;
            _device = _pair.StartDevice();
        }

        public void Dispose()
        {
            // Disconnects while the device and pty still exist. It then empties the static device
            // version and serial number so later tests in the collection do not inherit them.
            _manager.Disconnect(false);
            RemoteDbApi.DeviceVersion = string.Empty;
            gGLOBAL_VAR.Set_DeviceSerialNo(string.Empty);
            _device.Kill();
            _device.WaitForExit();
            _pair.Dispose();
        }

        /// <summary>
        /// Ten seconds per wait, since connecting and measuring go through the separate device
        /// process.
        /// </summary>
        private static void Until(Func<bool> condition, string what) => Assert.True(SpinWait.SpinUntil(condition, 10000), what);

        [Fact]
        public void ResultFrameFromTheAnalyserIsStoredAsTheMembersAnalysis()
        {
            var api = _db.Api;
            // Create returns the new member's id, which both Member.Find and Analysis.Create use
            // below.
            string memberId = api.Member.Create(string.Empty, new Dictionary<string, object>
            {
                ["idNumber"] = "M10-0001", ["name"] = "박측정", ["birthday"] = "19850412", ["sex"] = "1", ["height"] = 175.5m,
                ["groupName"] = "", ["email"] = "", ["phone"] = "", ["weight"] = 72.4m, ["goalWeight"] = 0m, ["goalDate"] = "",
                ["priority"] = "0", ["isKgLb"] = "0", ["user_activity"] = 2, ["ACCESSIONNUMBER"] = "",
                ["neis_hakyunyear"] = "", ["neis_gwajungname"] = "", ["neis_gyeyualname"] = "", ["neis_hakyun"] = "",
                ["neis_hakgwaname"] = "", ["neis_banname"] = "", ["neis_bancode"] = "", ["neis_hakbunnumber"] = "",
            }).Data.MemberId;
            Member member = api.Member.Find(memberId).Data;

            var frames = new BlockingCollection<byte[]>();
            _manager.SerialReceiveEvent += frames.Add;
            var connected = new TaskCompletionSource<bool>();
            _manager.ConnectAsyncAll(ConnectionDevice.USBSerial, _pair.Host, string.Empty, (isConnected, device) => connected.TrySetResult(isConnected));
            Assert.True(connected.Task.Wait(10000) && connected.Task.Result, "not connected");
            // Copied into the static RemoteDbApi.DeviceVersion before the result frame is parsed
            // and stored.
            RemoteDbApi.DeviceVersion = _manager.DeviceVersion.ToString();
            _manager.TransmitDeviceSerialNoRead();   // as ConnectedChangedEvent asks for the serial
            Until(() => !string.IsNullOrEmpty(_manager.SerialNumber), "no serial number");

            // TransmitCurrentMember, then the accumulation on the member's ack; poll until the device shows its result
            _manager.TransmitMemberInfomation(member, null, "AgeFull");
            Until(() => _manager.TransmitState == TransmitState.StateTransmitPreviousMemberInformation, "member not acknowledged");
            _manager.TransmitAccumulateMeasureResult(string.Empty);
            Until(() => { _manager.RequestDeviceState(); Thread.Sleep(150); return _manager.DeviceState == DeviceOnState.StateOnCompleteDisplay; }, "no result on the device");
            _manager.RequestMeasureResult();
            byte[] frame;
            // Frames are dropped until one whose second byte is 'M', the result frame.
            do Assert.True(frames.TryTake(out frame, 5000), "no result frame"); while (frame[1] != (byte)'M');

            gGLOBAL_VAR.Set_DeviceSerialNo(_manager.SerialNumber);   // as MeasureCompleted hands it on
            // Only the frame's payload, read as ASCII, is passed, together with the manager's
            // print format.
            Dictionary<string, object> parameters = BraledorWindowController.GetAnalysisParameters(
                Encoding.ASCII.GetString(_manager.ExtractPureMesureResultData(frame)), _manager.PrintFormat);
            Assert.Equal(HttpStatusCode.OK, api.Analysis.Create(memberId, parameters).StatusCode);

            // The stdDate carried in the parameters is the key the stored analysis is found by.
            Analysis analysis = api.Analysis.Find(memberId, (string)parameters["stdDate"]).Data;
            Assert.Equal("M10-0001", analysis.IdNumber);
            Assert.Equal(175.5m, analysis.Height);
            Assert.Equal(72.4m, analysis.Weight.Value);
            Assert.Equal("BC000001-20240115", analysis.DEVICE_SERIAL_NO);
            // The part of the stored serial number after '-' must parse as a yyyyMMdd date.
            Assert.Equal(new DateTime(2024, 1, 15), DateTime.ParseExact(analysis.DEVICE_SERIAL_NO.Split('-')[1], "yyyyMMdd", null));   // as InterfaceDataSave reads it
            // Measured values come from the device process, so only plausible ranges are checked.
            Assert.InRange(analysis.PhaseAngle.RightHandLeftHand50K, 40, 80);
            Assert.InRange(analysis.Rohrer.Value, 100m, 160m);
            // The analysis date must begin with the date the test runs on, as yyyyMMdd.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), analysis.AnalysisDate.Substring(0, 8));
        }
    }
}
