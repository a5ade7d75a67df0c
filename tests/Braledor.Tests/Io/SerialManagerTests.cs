/*
 * Exercises SerialManager end to end over a real pseudo-terminal. PtyPair runs socat to link two
 * pty ends under unique temp paths, and StartDevice launches a separate analyser process on the
 * device end. Each test connects a manager to the host end and sends a command. It then polls the
 * manager's properties, or collects its events, until the expected reply arrives. Dispose
 * disconnects every manager a test made before killing the device process and socat. The last two
 * tests open their own pair, then either remove it or write a raw frame to provoke errors.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Braledor.Api.Model;
using Braledor.Io;
using Xunit;

namespace Braledor.Tests
{
    /// <summary>A socat pseudo-terminal pair with links unique to the run: Host is the port name the program opens, Device the analyser's end.</summary>
    public sealed class PtyPair : IDisposable
    {
        /// <summary>
        /// The socat process that owns both pty ends; killing it in Dispose removes the ports.
        /// </summary>
        private readonly Process _socat;
        public string Host { get; }
        public string Device { get; }

        public PtyPair()
        {
            // Twelve hex digits of a fresh GUID make the link names unique, so concurrent runs or
            // leftover links do not clash.
            var stem = Path.Combine(Path.GetTempPath(), "braledor-io-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Host = stem + "-host";
            Device = stem + "-device";
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Host} pty,raw,echo=0,link={Device}") { UseShellExecute = false });
            // socat creates the links asynchronously, so this waits up to 5 s for both files
            // before any test can try to open the port.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Host) && File.Exists(Device), 5000), "socat made no pty pair");
        }

        /// <summary>Starts the analyser stand-in on the device end and waits for its first line.</summary>
        public Process StartDevice()
        {
            // Set by the first line the device process writes to stdout, whatever it says; that
            // line is taken as the sign the process is up.
            var started = new ManualResetEventSlim();
            var dll = Path.Combine(AppContext.BaseDirectory, "AnalyzerDevice.dll");
            // Uses the host named in DOTNET_HOST_PATH when it is set, else dotnet from the PATH;
            // the device end's path is the only argument.
            var device = new Process { StartInfo = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", $"\"{dll}\" {Device}") { UseShellExecute = false, RedirectStandardOutput = true } };
            device.OutputDataReceived += (s, e) => started.Set();
            device.Start();
            // Without BeginOutputReadLine no OutputDataReceived event fires, and the wait below
            // would always time out.
            device.BeginOutputReadLine();
            Assert.True(started.Wait(10000), "the analyser stand-in did not start");
            return device;
        }

        public void Dispose()
        {
            _socat.Kill();
            _socat.WaitForExit();
            File.Delete(Host);   // killed, socat leaves its links behind
            File.Delete(Device);
        }
    }

    /// <summary>SerialManager as the program drives it, against the analyser stand-in (stubs/AnalyzerDevice) on a socat pty pair.</summary>
    public class SerialManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own pty pair and device
        /// process.
        /// </summary>
        private readonly PtyPair _pair = new PtyPair();
        private readonly Process _device;
        /// <summary>
        /// Every manager a test creates, so Dispose can disconnect it even when the test fails
        /// partway.
        /// </summary>
        private readonly List<SerialManager> _managers = new List<SerialManager>();

        public SerialManagerTests()
        {
            _device = _pair.StartDevice();
        }

        public void Dispose()
        {
            // Managers are disconnected first, while the device and the pty still exist.
            foreach (var manager in _managers) manager.Disconnect(false);
            _device.Kill();
            _device.WaitForExit();
            _pair.Dispose();
        }

        /// <summary>
        /// beforeConnect runs before ConnectAsyncAll, so handlers attached there see the first
        /// connection change. The callback's result is true only when connected over USBSerial, and
        /// TrySetResult ignores any later call.
        /// </summary>
        private SerialManager Connect(Action<SerialManager> beforeConnect = null)
        {
            var manager = new SerialManager();
            _managers.Add(manager);
            beforeConnect?.Invoke(manager);
            var completed = new TaskCompletionSource<bool>();
            manager.ConnectAsyncAll(ConnectionDevice.USBSerial, _pair.Host, string.Empty, (isConnected, device) => completed.TrySetResult(isConnected && device == ConnectionDevice.USBSerial));
            Assert.True(completed.Task.Wait(10000) && completed.Task.Result, "not connected");
            return manager;
        }

        private static void Until(Func<bool> condition, string what) => Assert.True(SpinWait.SpinUntil(condition, 5000), what);

        [Fact]
        public void Connect_ByPortName_IdentifiesDevice()
        {
            var changes = new ConcurrentQueue<bool>();
            // Subscribed through beforeConnect, so the queue should hold exactly the single true
            // raised while connecting.
            var manager = Connect(m => m.ConnectedChangedEvent += changes.Enqueue);

            Assert.Equal(new[] { true }, changes);
            Assert.True(manager.IsConnected);
            Assert.Equal(DeviceVersion.BC380_AP_1_0, manager.DeviceVersion);
            Assert.Equal("K", manager.RegionCode);
        }

        [Fact]
        public void AuthenticationKeyAndTime()
        {
            var manager = Connect();

            manager.RequestAuthenticationKey();
            // The serial number arrives asynchronously after the request, so the property is
            // polled until it is non-empty.
            Until(() => !string.IsNullOrEmpty(manager.SerialNumber), "no serial number");
            Assert.Equal("BC000001-20240115", manager.SerialNumber);

            manager.TransmitCurrentTime();
            Until(() => manager.TransmitState == TransmitState.StateTransmitTimeWriteCompleted, "time write not acknowledged");
        }

        [Fact]
        public void Measure_MemberInStateThroughResult()
        {
            var manager = Connect();
            var frames = new BlockingCollection<byte[]>();
            manager.SerialReceiveEvent += frames.Add;
            var member = new Member { IdNumber = "IO-0001", Name = "Kim", Sex = "1", Birthday = "19850412", Height = 175.5m, Weight = 72.4m, IsKgLb = "0" };

            // Each step waits for the TransmitState the previous acknowledgement sets before
            // sending the next command.
            manager.TransmitMemberInfomation(member, null, "AGEGENERAL");
            Until(() => manager.TransmitState == TransmitState.StateTransmitPreviousMemberInformation, "member information not acknowledged");
            manager.TransmitAccumulateMeasureResult(string.Empty);
            Until(() => manager.TransmitState == TransmitState.StateTransmitMemberInformationCompleted, "previous results not acknowledged");

            var seen = new HashSet<DeviceOnState?>();
            // Asks for the device state every 150 ms, for up to 10 s, and records each state seen.
            // The device must pass through weighing and body composition before it reaches
            // StateOnCompleteDisplay.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                manager.RequestDeviceState();
                Thread.Sleep(150);
                seen.Add(manager.DeviceState);
                return manager.DeviceState == DeviceOnState.StateOnCompleteDisplay;
            }, 10000), "measurement never completed");
            Assert.Superset(new HashSet<DeviceOnState?> { DeviceOnState.StateOnMeasuringWeight, DeviceOnState.StateOnMeasuringBodyComposition }, seen);
            Assert.True(manager.IsPersonOnEquipment && manager.HasMeasureResult);

            manager.RequestMeasureResult();
            byte[] frame;
            // Other frames can still be queued, so frames are dropped until one whose second byte
            // is 'M'.
            do Assert.True(frames.TryTake(out frame, 5000), "no result frame"); while (frame[1] != (byte)'M');
            var fields = Encoding.ASCII.GetString(manager.ExtractPureMesureResultData(frame)).Split(',');

            Assert.Equal(IoCommon.DeviceVersionToMachineCode(manager.DeviceVersion), fields[0]);
            // The range 3..5 takes fields 3 and 4, the member's id number and sex. Field 6 is the
            // height times ten: 175.5 is sent as "1755".
            Assert.Equal(new[] { "IO-0001", "1" }, fields[3..5]);
            Assert.Equal("1755", fields[6]);
            Assert.Equal(TransmitState.StateTransmitReceivedMeasureData, manager.TransmitState);
            // the flags are the state reply's: a result frame leaves them as the last 'A' said
            Assert.True(manager.IsPersonOnEquipment && manager.HasMeasureResult);
        }

        // The analyser is unplugged: the write fails and so does reopening the port.
        [Fact]
        public void Unplugged_WriteFails_ReportsErrorWithoutThrowing()
        {
            // Not wrapped in using, because the pair is disposed explicitly below while the
            // manager still holds the port open.
            var pair = new PtyPair();
            var manager = new SerialManager();
            _managers.Add(manager);
            Exception error = null;
            manager.SerialErrorReceiveEvent += e => error = e;
            manager.ManualConnectPortOpen(pair.Host, 38400);
            // Killing socat removes the pty, so the next write on the open port fails.
            pair.Dispose();

            manager.TransmitCurrentTime();

            Assert.NotNull(error);
            Assert.Equal(SerialErrorType.ErrorWriteException, manager.Error);
        }

        [Fact]
        public void BadBcc_RaisesSerialError()
        {
            using var pair = new PtyPair();
            var manager = new SerialManager();
            _managers.Add(manager);
            Exception error = null;
            manager.SerialErrorReceiveEvent += e => error = e;
            manager.ManualConnectPortOpen(pair.Host, 38400);

            // A buffer size of 1 keeps the FileStream from holding bytes back; Flush then pushes
            // the frame to the host end.
            using (var device = new FileStream(pair.Device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                // STX, 'A', '0', ETX and a check byte. The sum 0x02+0x41+0x30+0x03 is 0x76, so the
                // check byte becomes 0x77, which the manager is expected to reject.
                var frame = new byte[] { 0x02, (byte)'A', (byte)'0', 0x03, 0 };
                frame[4] = (byte)(0x02 + 'A' + '0' + 0x03 + 1);
                device.Write(frame, 0, frame.Length);
                device.Flush();
                Until(() => error != null, "no serial error");
            }

            // The error event carries an exception whose message is the enum member's name.
            Assert.Equal(SerialErrorType.ErrorReceiveDataBcc.ToString(), error.Message);
            Assert.Equal(SerialErrorType.ErrorReceiveDataBcc, manager.Error);
        }
    }
}
