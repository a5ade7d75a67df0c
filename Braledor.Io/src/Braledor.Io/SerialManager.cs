/*
 * Talks to a measuring device over a serial port or a Bluetooth COM link and keeps its latest
 * known state. Outgoing requests are built by the shared Command object and written through one
 * locked SendData path. Incoming bytes arrive on the port's receive thread and go to one of two
 * parsers chosen by ConnectionMode: a framed STX/ETX/checksum parser for device data, or a CRLF
 * line parser for AT-command replies from an external Bluetooth adapter. Connection is confirmed
 * only when a device-version reply parses, which sets IsConnected, so the connect methods send a
 * request and then poll that flag with sleeps. Close resets the version, serial number and state
 * so the next open starts the handshake again.
 */
using Braledor.Api.Model;
using Braledor.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace Braledor.Io
{
    /// <summary>
    /// Holds one SerialPort plus parser state; receive handlers, background connect tasks and
    /// callers share these fields without any lock except the one in SendData.
    /// </summary>
    public sealed class SerialManager
    {
        /// <summary>
        /// Created once in the constructor and reused across Open/Close cycles; the settings fields
        /// below are only copied onto it inside Open.
        /// </summary>
        private SerialPort _serialPort;
        /// <summary>
        /// Builds request frames and interprets reply frames; several properties here read through
        /// to it, and the parser copies its flags into local fields after each valid frame.
        /// </summary>
        private readonly Command _command;

        /// <summary>
        /// Null until a frame yields a state; Close and both disconnect methods reset it to null.
        /// </summary>
        private DeviceOnState? _deviceState;
        private TransmitState _transmitState;
        private SerialErrorType _serialError;
        private bool _isPersonOnEquipment;
        private bool _hasMeasureResult;
        /// <summary>
        /// Filled from the first valid frame after the version is known, and only while it is
        /// empty; Close sets it back to an empty string so the next connection reads it again.
        /// </summary>
        private string _serialNumber;

        private string _portName;
        private int _baudRate;
        private int _dataBits;
        private Parity _parity;
        private StopBits _stopBits;
        private int _writeBufferSize;
        private int _readBufferSize;
        private int _writeTimeOut;
        private int _readTimeOut;

        /// <summary>
        /// These three are copied from the Command object after each checksum-valid frame once the
        /// version is known, and can also be overwritten by callers through their setters.
        /// </summary>
        private int _IsKgLb;
        private int _IsOpenPopup;
        private string _AcodeErrorStatus;

        #region received buffer data
        /// <summary>
        /// Shared by both parsers: in framed mode it holds STX through the checksum byte, in AT
        /// mode it holds one CRLF-delimited reply including both CRLF pairs.
        /// </summary>
        private List<byte> _readBuffer;
        /// <summary>
        /// In AT mode these two flags mean "leading CRLF seen" and "trailing CRLF seen" rather than
        /// STX and ETX.
        /// </summary>
        private bool _isStx;
        private bool _isEtx;
        /// <summary>
        /// Running sum of every byte from STX through ETX; only its low 8 bits are compared, so it
        /// may grow past 255 without harm.
        /// </summary>
        private int _checkSum;
        #endregion

        #region properties
        public DeviceOnState? DeviceState => _deviceState;

        public TransmitState TransmitState => _transmitState;

        /// <summary>
        /// Setting this to VersionUnknow makes the parser treat the next valid frame as a version
        /// reply, which is what drives IsConnected.
        /// </summary>
        public DeviceVersion DeviceVersion
        {
            get => _command.DeviceVersion;
            set => _command.DeviceVersion = value;
        }

        public string RegionCode => _command.RegionCode;

        public string RequestAuth => _command.RequestAuth;

        public string SerialNumber => _serialNumber;

        public string DeviceName => _command.DeviceName;

        public string DeviceProtocolVersion => _command.DeviceProtocolVersion;

        public string DeviceAlgorithmVersion => _command.DeviceAlgorithmVersion;

        public string PrintFormat => _command.PrintFormat;

        public bool HasMemberInfo => _command.HasMemberInfo;

        public bool IsPersonOnEquipment => _isPersonOnEquipment;

        public bool HasMeasureResult => _hasMeasureResult;

        public SerialErrorType Error => _serialError;

        public string PortName
        {
            get => _portName;
            set => _portName = value;
        }

        public int DataBits
        {
            get => _dataBits;
            set => _dataBits = value;
        }

        public int BaudRate
        {
            get => _baudRate;
            set => _baudRate = value;
        }

        public Parity Parity
        {
            get => _parity;
            set => _parity = value;
        }

        public StopBits StopBits
        {
            get => _stopBits;
            set => _stopBits = value;
        }

        public int WriteBufferSize
        {
            get => _writeBufferSize;
            set => _writeBufferSize = value;
        }

        public int ReadBufferSize
        {
            get => _readBufferSize;
            set => _readBufferSize = value;
        }

        public int WriteTimeOut
        {
            get => _writeTimeOut;
            set => _writeTimeOut = value;
        }

        public int ReadTimeOut
        {
            get => _readTimeOut;
            set => _readTimeOut = value;
        }

        /// <summary>
        /// ParseReceivedData runs for every mode except BluetoothATCommandReady, which routes bytes
        /// to the AT-reply parser instead.
        /// </summary>
        public ConnectionMode ConnectionMode { get; set; }
        public ConnectionDevice ConnectionDevice { get; set; }
        public int IsKgLb
        {
            get => _IsKgLb;
            set => _IsKgLb = value;
        }
        public int IsOpenPopup
        {
            get => _IsOpenPopup;
            set => _IsOpenPopup = value;
        }
        public string AcodeErrorStatus
        {
            get => _AcodeErrorStatus;
            set => _AcodeErrorStatus = value;
        }
        #endregion
        /// <summary>
        /// Raised on the SerialPort's secondary receive thread, so handlers that touch UI must
        /// marshal back themselves.
        /// </summary>
        public delegate void SerialEventHandler(byte[] receivedData);
        public event SerialEventHandler SerialReceiveEvent;

        public delegate void SerialErrorEventHandler(Exception exception);
        public event SerialErrorEventHandler SerialErrorReceiveEvent;

        public delegate void ConnectedChangedEventHandler(bool isConnected);
        public event ConnectedChangedEventHandler ConnectedChangedEvent;

        /// <summary>
        /// Raised with true both when a serial number is first read and when Close clears it; the
        /// argument does not distinguish the two.
        /// </summary>
        public delegate void SerialActivationCheck(bool IsAuth);
        public event SerialActivationCheck SerialActivationCheckEvent;

        #region Logo read/write
        /// <summary>
        /// Counts logo send attempts; the receive thread sets it to 9999 on a logo acknowledgement
        /// so the retry loop in TransmitLogoAsync stops early.
        /// </summary>
        private int nLogoSendCount { get; set; }
        #endregion

        #region Bluetooth external (ACOM-i35)

        private int m_CommBuadrate_i35 = 115200;
        /// <summary>
        /// The only baud rate TryConnect opens ports with during automatic detection.
        /// </summary>
        private int m_CommBuadrate = 38400;
        public bool IsBluetoothScanning { get; set; }
        private bool _isConnected;
        /// <summary>
        /// Raises ConnectedChangedEvent and updates the global connect flag only when the value
        /// actually changes, so repeated assignments of the same value are silent.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (_isConnected != value)
                {
                    _isConnected = value;
                    ConnectedChangedEvent?.Invoke(value);
                    Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.DEVICE_ConnectCheck = value;
                }
            }
        }
        public bool IsAvailableScanBluetooth { get; set; }
        public bool IsScannedBluetoothDevices { get; set; }
        public BluetoothRequest BluetoothRequest { get; set; }
        public List<BluetoothInfo> BluetoothInfos { get; set; }
        #endregion Bluetooth external (ACOM-i35)

        /// <summary>
        /// Seeds the configurable settings from a fresh SerialPort's own defaults, so a caller who
        /// sets only PortName and BaudRate gets the framework defaults for the rest.
        /// </summary>
        public SerialManager()
        {
            _serialPort = new SerialPort();
            _baudRate = _serialPort.BaudRate;
            _dataBits = _serialPort.DataBits;
            _parity = _serialPort.Parity;
            _stopBits = _serialPort.StopBits;
            _readBufferSize = _serialPort.ReadBufferSize;
            _writeBufferSize = _serialPort.WriteBufferSize;
            // Both timeouts are in milliseconds; a write that blocks longer than this throws and
            // is handled by SendData's reopen path.
            _writeTimeOut = 1000;
            _readTimeOut = 1000;

            _command = new Command();
            _deviceState = default(DeviceOnState?);
            _serialError = SerialErrorType.ErrorNone;
            _transmitState = TransmitState.StateTransmitUnknown;
            _isPersonOnEquipment = false;
            _hasMeasureResult = false;

            _readBuffer = new List<byte>();
            _isStx = false;
            _isEtx = false;

            _isConnected = false;

            // Bluetooth external (ACOM-i35)
            BluetoothInfos = new List<BluetoothInfo>();
        }

        /// <summary>
        /// Runs Close so the port is released if the manager is collected while still open.
        /// </summary>
        ~SerialManager()
        {
            Close();
            _serialPort = null;
        }

        #region Private methods
        /// <summary>
        /// Replaces every occurrence of source with target in place and returns the same list
        /// instance, not a copy.
        /// </summary>
        private List<byte> ReplaceBytes(List<byte> buffer, byte source, byte target)
        {
            for(int i = 0; i < buffer.Count; i++)
            {
                if(buffer[i] == source)
                {
                    buffer[i] = target;
                }
            }

            return buffer;
        }

        /// <summary>
        /// Array overload with the same in-place behaviour; the returned array is the one passed
        /// in.
        /// </summary>
        private byte[] ReplaceBytes(byte[] buffer, byte source, byte target)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                if (buffer[i] == source)
                {
                    buffer[i] = target;
                }
            }

            return buffer;
        }

        /// <summary>
        /// Drains every byte currently buffered, one ReadByte at a time, and routes each byte by
        /// the current ConnectionMode; a read failure stops the drain, records the error and raises
        /// SerialErrorReceiveEvent.
        /// </summary>
        private void SerialDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                while (_serialPort.BytesToRead > 0)
                {
                    var data = (byte)_serialPort.ReadByte();
                    // ConnectionMode is read per byte, so when the AT parser switches the mode to
                    // DataTransmitReceive mid-drain the following bytes go straight to the framed
                    // parser.
                    if (ConnectionMode == ConnectionMode.BluetoothATCommandReady)
                    {
                        ParseReceivedDataForConnectBluetoothExternal(data);
                    }
                    else
                    {
                        ParseReceivedData(data);
                    }

                }
            }
            catch (Exception ex)
            {
                _serialError = SerialErrorType.ErrorReadException;
                SerialErrorReceiveEvent?.Invoke(ex);
            }
        }

        /// <summary>
        /// Collects an AT reply framed as CRLF text CRLF: the first CR LF pair sets _isStx, the
        /// second sets _isEtx, and the completed line is then acted on according to the pending
        /// BluetoothRequest.
        /// </summary>
        private void ParseReceivedDataForConnectBluetoothExternal(byte data)
        {
            try
            {
                // A LF counts as a delimiter only when the byte just before it was CR; the LF
                // itself is appended below, so the buffer ends in CR LF when the line completes.
                if (data == 0x0A && _readBuffer[_readBuffer.Count - 1] == 0x0D)
                {
                    if (_isStx)
                    {
                        _isEtx = true;
                    }
                    else
                    {
                        _isStx = true;
                    }
                }

                // Every byte, delimiters included, is kept so the text can be sliced out by fixed
                // offsets later.
                _readBuffer.Add(data);

                if (_isEtx)
                {
                    _isStx = false;
                    _isEtx = false;

                    // Skips the two leading and two trailing CRLF bytes; for a received
                    // "\r\nOK\r\n" the buffer holds 6 bytes and GetRange(2, 2) yields "OK".
                    string response = Encoding.UTF8.GetString(_readBuffer.GetRange(2, _readBuffer.Count - 2 - 2).ToArray());

                    // Only these three requests change state here; replies to any other request
                    // are still forwarded to SerialReceiveEvent below.
                    switch (BluetoothRequest)
                    {
                        case BluetoothRequest.RequestCheckDevice:

                            if (response.Equals("OK"))
                            {
                                BluetoothInfos.Clear();
                                IsAvailableScanBluetooth = true;
                            }
                            break;

                        case BluetoothRequest.RequestScanDevice:

                            if (response.Equals("OK"))
                            {
                                IsScannedBluetoothDevices = true;
                            }

                            // A scan result line is taken as "address,name"; each part is trimmed
                            // and the pair is added unless an equal entry is already in the list.
                            if (response.Contains(','))
                            {
                                IsScannedBluetoothDevices = true;

                                var bluetoothInfo = new BluetoothInfo()
                                {
                                    DeviceAddress = response.Split(',')[0].Trim(),
                                    DeviceName = response.Split(',')[1].Trim(),
                                };

                                // Duplicate detection depends on how BluetoothInfo defines
                                // equality; with reference equality every parsed line would be
                                // added.
                                if (!BluetoothInfos.Contains(bluetoothInfo))
                                {
                                    BluetoothInfos.Add(bluetoothInfo);
                                }
                            }
                            break;

                        case BluetoothRequest.RequestConnectDevice:

                            // Seeing CONNECT switches the receive routing to framed device data,
                            // which ConnectBluetoothExternalAsync polls for.
                            if (response.Contains("CONNECT"))
                            {
                                ConnectionMode = ConnectionMode.DataTransmitReceive;
                            }
                            break;
                    }

                    // The forwarded payload is the trimmed text without the CRLF delimiters,
                    // re-encoded as UTF-8.
                    SerialReceiveEvent?.Invoke(Encoding.UTF8.GetBytes(response));
                    _readBuffer.Clear();
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.WriteLogInfo($"ParseReceivedDataForConnectBluetoothExternal", ex.ToString());
            }
        }

        /// <summary>
        /// Collects one device frame: bytes from STX through ETX are summed and buffered, and the
        /// single byte after ETX is compared with the sum's low byte before the frame is
        /// interpreted.
        /// </summary>
        private void ParseReceivedData(byte data)
        {
            try
            {
                // Once ETX has been seen, the very next byte is the checksum, whatever its value.
                if (_isEtx)
                {
                    _isStx = false;
                    _isEtx = false;

                    // For example, if the bytes from STX to ETX add up to 0x1F3 the expected
                    // checksum byte is 0xF3.
                    if (data == (_checkSum & 0xFF))
                    {
                        _readBuffer.Add(data);

                        // Until a version is recognised, every valid frame is offered to
                        // AnalyzeDeviceVersion; its result alone decides IsConnected, which the
                        // connect loops poll.
                        if (_command.DeviceVersion == DeviceVersion.VersionUnknow)
                        {
                            // A frame that does not parse as a version is still forwarded to
                            // listeners before returning, so they see every valid frame.
                            IsConnected = _command.AnalyzeDeviceVersion(_readBuffer.ToArray());
                            if (!IsConnected)
                            {
                                SerialReceiveEvent?.Invoke(_readBuffer.ToArray());
                                _readBuffer.Clear();
                                return;
                            }
                        }
                        else
                        {
                            // The serial number is taken only from the first valid frame after the
                            // version is known.
                            if (string.IsNullOrEmpty(_serialNumber))
                            {
                                _serialNumber = _command.AnalyzeSerialNumber(_readBuffer.ToArray());
                                SerialActivationCheckEvent?.Invoke(true);
                            }

                            // A frame that yields no state leaves the previous state in place
                            // rather than clearing it.
                            var state = _command.AnalyzeDeviceState(_readBuffer.ToArray());
                            if (state.HasValue)
                            {
                                _deviceState = new DeviceOnState?(state.Value);
                            }
                            try
                            {
                                // Index 1 is the byte after STX; a 'P' frame with an ACK there
                                // ends the logo retry loop. The empty catch covers frames too
                                // short to have index 2.
                                if (_readBuffer[1] == (byte)'P' && _readBuffer[2] == IoCommon.Ack)
                                    nLogoSendCount = 9999;
                            }
                            catch
                            { }

                            _IsKgLb = _command.IsKgLb;
                            // Person-on-equipment and measure-result flags are refreshed only from
                            // 'A' frames and keep their last values otherwise.
                            if (_readBuffer[1] == (byte)'A')
                            {
                                _isPersonOnEquipment = _command.AnalyzeIsPersonOnEquipment(_readBuffer.ToArray());
                                _hasMeasureResult = _command.AnalyzeHasMeasureResult(_readBuffer.ToArray());
                            }
                            // Unlike the flags above, the transmit state is recomputed from every
                            // valid frame.
                            _transmitState = _command.AnalyzeTransmitState(_readBuffer.ToArray());

                            _IsOpenPopup = _command.IsOpenPopup;
                            _AcodeErrorStatus = _command.AcodeErrorStatus;
                        }

                        // The checksum byte was appended above, so listeners receive the whole
                        // frame from STX through the checksum.
                        SerialReceiveEvent?.Invoke(_readBuffer.ToArray());
                        _readBuffer.Clear();
                    }
                    else
                    {
                        // On a checksum mismatch the buffer is left as it is; the next STX clears
                        // it and starts a new frame.
                        _serialError = SerialErrorType.ErrorReceiveDataBcc;
                        SerialErrorReceiveEvent?.Invoke(new Exception(SerialErrorType.ErrorReceiveDataBcc.ToString()));
                    }
                }
                else
                {
                    // Outside a frame, STX resets the sum and buffer, and ETX is honoured only
                    // after STX; any other byte is just summed and buffered.
                    switch (data)
                    {
                        case IoCommon.Stx:
                            _checkSum = 0;
                            _readBuffer.Clear();

                            _isStx = true;
                            break;
                        case IoCommon.Etx:
                            if (_isStx)
                            {
                                _isEtx = true;
                            }
                            break;
                    }

                    // This runs after the switch, so STX and ETX are both part of the sum that the
                    // checksum byte is checked against.
                    _checkSum += data;
                    _readBuffer.Add(data);
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.WriteLogInfo($"ParseReceivedData", ex.ToString());
            }
        }

        /// <summary>
        /// Maps each SerialPort error kind to the matching SerialErrorType and reports it; an
        /// unrecognised kind is reported as ErrorUnknown without changing Error.
        /// </summary>
        private void SerialErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            try
            {
                Exception exception;
                switch (e.EventType)
                {
                    case SerialError.Frame:
                        _serialError = SerialErrorType.ErrorFrame;
                        exception = new Exception(SerialErrorType.ErrorFrame.ToString());
                        break;

                    case SerialError.Overrun:
                        _serialError = SerialErrorType.ErrorOverRun;
                        exception = new Exception(SerialErrorType.ErrorOverRun.ToString());
                        break;

                    case SerialError.RXOver:
                        _serialError = SerialErrorType.ErrorRxover;
                        exception = new Exception(SerialErrorType.ErrorRxover.ToString());
                        break;

                    case SerialError.RXParity:
                        _serialError = SerialErrorType.ErrorRxparity;
                        exception = new Exception(SerialErrorType.ErrorRxparity.ToString());
                        break;

                    case SerialError.TXFull:
                        _serialError = SerialErrorType.ErrorTxfull;
                        exception = new Exception(SerialErrorType.ErrorTxfull.ToString());
                        break;

                    default:
                        exception = new Exception(SerialErrorType.ErrorUnknown.ToString());
                        break;
                }

                SerialErrorReceiveEvent?.Invoke(exception);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Lists candidate COM ports: for BluetoothInternal only the Bluetooth serial ports,
        /// otherwise only the COM ports that are not in that Bluetooth list.
        /// </summary>
        public List<string> GetPortNames(ConnectionDevice device)
        {
            var results = new List<string>();
            var portNames = new List<string>();

            try
            {
                #region Bluetooth
                // An empty address makes the lookup return every Bluetooth COM port.
                results.AddRange(GetBluetoothInternalPortNames(string.Empty));
                #endregion
                if (device == ConnectionDevice.BluetoothInternal)
                {
                    return results;
                }

                #region Serial
                // A failure in either lookup is logged and whatever was gathered so far in
                // portNames is returned, which may be an empty list.
                string[] serialNames = SerialPort.GetPortNames();
                foreach (string serialName in serialNames)
                {
                    if (serialName.ToUpper().IndexOf("COM") > -1)
                    {
                        // Bluetooth ports are excluded here so that the USB pass in
                        // ConnectAsyncAll does not probe them a second time.
                        if (!results.Contains(serialName))
                        {
                            portNames.Add(serialName);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo($"GetPortNames", ex.ToString());
            }

            return portNames;
        }

        /// <summary>
        /// Queries WMI for Plug and Play devices whose caption contains "(COM" and returns the COM
        /// names of those whose caption mentions Bluetooth, filtered to the given address when one
        /// is supplied.
        /// </summary>
        private List<string> GetBluetoothInternalPortNames(string bluetoothAddress)
        {
            bool isCheck = false;
            var results = new List<string>();

            // The LIKE pattern only narrows the query; the COM name itself is pulled from the
            // caption with a regex below.
            ManagementObjectSearcher mos = new ManagementObjectSearcher(new SelectQuery("SELECT Caption, DeviceID FROM Win32_PnPEntity WHERE Caption like '%(COM%'"));
            try
            {
                foreach (ManagementObject mo in mos.Get())
                {
                    if (mo != null)
                    {
                        string caption = mo.GetPropertyValue("Caption").ToString();
                        string deviceID = mo.GetPropertyValue("DeviceID").ToString();

                        // With an address, a device matches when its DeviceID contains the
                        // address, compared without regard to case.
                        if (bluetoothAddress.Equals(string.Empty))
                        {
                            isCheck = true;
                        }
                        else
                        {
                             if (deviceID.ToUpper().IndexOf(bluetoothAddress.ToUpper()) > -1)
                            {
                                isCheck = true;
                            }
                            else
                            {
                                isCheck = false;
                            }
                        }

                        if (isCheck)
                        {
                            // Collects every COM followed by digits in the caption, so a caption
                            // ending "(COM5)" yields "COM5".
                            string pattern = "COM\\d+";
                            System.Text.RegularExpressions.Regex comPortsRE = new System.Text.RegularExpressions.Regex(pattern);
                            System.Text.RegularExpressions.Match matches = comPortsRE.Match(caption);
                            List<String> comPorts = new List<string>();

                            for (; matches.Success; matches = matches.NextMatch())
                            {
                                comPorts.Add(matches.Value);
                            }

                            foreach (string port in comPorts)
                            {
                                // This check is case-sensitive, so a caption spelling it
                                // differently is skipped.
                                if (caption.Contains("Bluetooth"))
                                {
                                    results.Add(port);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo($"GetBluetoothInternalPortNames", ex.ToString());
            }

            return results;
        }

        /// <summary>
        /// Opens the port with the given name and baud rate; an open failure closes the port if it
        /// somehow is open and returns false instead of throwing.
        /// </summary>
        private bool IsOpenAvailable(string portName, int baudRate)
        {
            PortName = portName;
            BaudRate = baudRate;
            try
            {
                Open();
            }
            catch (Exception)
            {
                if (_serialPort.IsOpen)
                {
                    _serialPort.Close();
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Same open attempt as IsOpenAvailable but with no result; callers check the port state
        /// themselves, for example before ConnectBluetoothExternalAsync.
        /// </summary>
        public void ManualConnectPortOpen(string portName, int baudRate)
        {
            PortName = portName;
            BaudRate = baudRate;
            try
            {
                Open();
            }
            catch (Exception)
            {
                if (_serialPort.IsOpen)
                {
                    _serialPort.Close();
                }
            }
        }

        /// <summary>
        /// Guard flag so a second TryConnect call returns at once while one is in progress; every
        /// exit path resets it.
        /// </summary>
        private bool IsTryConnectRun
        {
            get => _IsTryConnectRun;
            set => _IsTryConnectRun = value;
        }
        private bool _IsTryConnectRun = false;
        /// <summary>
        /// Opens portName at 38400 baud and sends each device-version request in turn, polling
        /// IsConnected, which the receive thread sets when a version reply parses; if none succeeds
        /// the port is closed again.
        /// </summary>
        private void TryConnect(ConnectionDevice device, string portName)
        {
            try
            {
                // The empty-name case is checked after the guard is taken, so the guard must be
                // released before returning.
                if (IsTryConnectRun) return;

                IsTryConnectRun = true;

                if (portName == string.Empty)
                {
                    IsTryConnectRun = false;
                    return;
                }

                // A port that cannot be opened is skipped without calling Close.
                if (IsOpenAvailable(portName, m_CommBuadrate) == false)
                {
                    IsTryConnectRun = false;
                    return;
                }

                // Forces framed mode before each request so the reply is parsed as device data
                // rather than an AT line.
                foreach (var exCommand in _command.DeviceVersionCommands())
                {
                    try
                    {
                        ConnectionMode = ConnectionMode.DataTransmitReceive;

                        Logger.Instance.WriteLogInfo($"Send - RequestDeviceVersion - {portName}", exCommand);

                        SendData(exCommand);

                        var max = 0;
                        // Bluetooth links are polled 8 times at 250 ms (about 2 s) per request,
                        // wired ports 4 times (about 1 s).
                        if (device == ConnectionDevice.BluetoothExternal || device == ConnectionDevice.BluetoothInternal)
                        {
                            max = 8;
                            for (int i = 0; i < max; i++)
                            {
                                System.Threading.Thread.Sleep(250);
                                if (IsConnected)
                                {
                                    ConnectionDevice = device;
                                    // Setting the counter past max ends the wait loop as soon as
                                    // the link is confirmed.
                                    i = 1000;
                                }
                            }
                        }
                        else
                        {
                            max = 4;
                            for (int i = 0; i < max; i++)
                            {
                                System.Threading.Thread.Sleep(250);
                                if (IsConnected)
                                {
                                    ConnectionDevice = device;
                                    i = 1000;
                                }
                            }
                        }

                        if (IsConnected) break;
                    }
                    catch (TimeoutException)
                    {
                        continue;
                    }
                    catch (Exception)
                    {
                        IsTryConnectRun = false;
                        return;
                    }
                }

                // On success the port is left open for later requests.
                if (IsConnected)
                {
                    IsTryConnectRun = false;
                    return;
                }

                // Close also resets the version, state and serial number, so a failed probe leaves
                // no stale device data.
                Close();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo($"TryConnect", ex.ToString());
            }

            IsTryConnectRun = false;
        }

        /// <summary>
        /// Copies every stored setting onto the port before opening, so changes made through the
        /// properties take effect only on the next Open.
        /// </summary>
        private void Open()
        {
            _serialError = SerialErrorType.ErrorNone;
            _serialPort.PortName = _portName;
            _serialPort.BaudRate = _baudRate;
            _serialPort.DataBits = _dataBits;
            _serialPort.Parity = _parity;
            _serialPort.StopBits = _stopBits;
            _serialPort.WriteBufferSize = _writeBufferSize;
            _serialPort.ReadBufferSize = _readBufferSize;
            _serialPort.WriteTimeout = _writeTimeOut;
            _serialPort.ReadTimeout = _readTimeOut;
            try
            {
                // Handlers are attached only after a successful open; Close detaches them, keeping
                // Open and Close paired.
                _serialPort.Open();
                _serialPort.DataReceived += SerialDataReceived;
                _serialPort.ErrorReceived += SerialErrorReceived;
            }
            catch
            {
                // Records the error and rethrows so IsOpenAvailable and ManualConnectPortOpen can
                // react.
                _serialError = SerialErrorType.ErrorOpenException;
                throw;
            }
        }

        /// <summary>
        /// Resets the connection state, discards both port buffers and the partial frame, closes
        /// the port and clears the serial number; failures are recorded and rethrown.
        /// </summary>
        private void Close()
        {
            try
            {
                _deviceState = default(DeviceOnState?);
                // Forgetting the version makes the next frame after a reopen go through the
                // version handshake again.
                _command.DeviceVersion = DeviceVersion.VersionUnknow;
                IsConnected = false;
                Logger.Instance.WriteLogInfo($"Close", $"IsConnected = false");
                // Buffers and handlers are only touched when the port is actually open, so calling
                // Close twice is harmless.
                if (_serialPort.IsOpen)
                {
                    _readBuffer.Clear();
                    _serialPort.DiscardOutBuffer();
                    _serialPort.DiscardInBuffer();
                    _serialPort.Close();

                    _serialPort.DataReceived -= SerialDataReceived;
                    _serialPort.ErrorReceived -= SerialErrorReceived;
                }
                // Listeners are told about the cleared serial number through the activation event.
                _serialNumber = String.Empty;
                SerialActivationCheckEvent?.Invoke(true);
            }
            catch
            {
                _serialError = SerialErrorType.ErrorCloseException;
                throw;
            }
        }
        #endregion

        #region Public methods
        #region Port Communication
        /// <summary>
        /// Searches for a device on a background task in this order: the previous port, then
        /// Bluetooth COM ports (all, or those matching bluetoothAddress), then USB serial ports,
        /// and reports the outcome through onCompleted.
        /// </summary>
        public async void ConnectAsyncAll(ConnectionDevice tryDevice, string tryportName, string bluetoothAddress, Action<bool, ConnectionDevice> onCompleted)
        {
            IsConnected = false;
            // Stays USBSerial when nothing connects, so the callback's device value only matters
            // when the bool is true.
            ConnectionDevice device = ConnectionDevice.USBSerial;
            Logger.Instance.WriteLogInfo($"ConnectAsyncAll", $"IsConnected = false");
            await Task.Run(() =>
            {
                try
                {
                    // Previous Try
                    TryConnect(tryDevice, tryportName);
                    // Each TryConnect closes its port on failure, so the next candidate starts
                    // from a closed port.
                    if (!IsConnected)
                    {
                        // Bluetooth  Connect
                        if (bluetoothAddress.Equals(string.Empty))
                        {
                            // An empty address means every Bluetooth COM port is tried.
                            var blutoothPorts = GetPortNames(ConnectionDevice.BluetoothInternal);
                            foreach (string blutoothPort in blutoothPorts)
                            {
                                TryConnect(ConnectionDevice.BluetoothInternal, blutoothPort);
                                if (IsConnected)
                                {
                                    Logger.Instance.WriteLogInfo($"ConnectAsyncAll", $"{blutoothPort} : {IsConnected}");
                                    device = ConnectionDevice.BluetoothInternal;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // With an address, only ports whose WMI device ID contains that
                            // address are tried.
                            var deviceName = GetBluetoothInternalPortNames(bluetoothAddress);
                            foreach (string blutoothPort in deviceName)
                            {
                                TryConnect(ConnectionDevice.BluetoothInternal, blutoothPort);
                                if (IsConnected)
                                {
                                    Logger.Instance.WriteLogInfo($"ConnectAsyncAll", $"{blutoothPort} : {IsConnected}");
                                    device = ConnectionDevice.BluetoothInternal;
                                    return;
                                }
                            }
                        }
                        
                        // Serial  Connect
                        var usbSerialPorts = GetPortNames(ConnectionDevice.USBSerial);
                        foreach (string usbSerialPort in usbSerialPorts)
                        {
                            TryConnect(ConnectionDevice.USBSerial, usbSerialPort);
                            if (IsConnected)
                            {
                                Logger.Instance.WriteLogInfo($"ConnectAsyncAll", $"{usbSerialPort} : {IsConnected}");
                                device = ConnectionDevice.USBSerial;
                                return;
                            }
                        }
                    }
                    else
                    {
                        device = tryDevice;

                    }
                }
                catch(Exception ex)
                {
                    Logger.Instance.WriteLogInfo($"ConnectAsyncAll 1", ex.ToString());
                }
            });

            try
            {
                // Runs after the background search has finished, on the context that awaited it;
                // callback exceptions are logged and not rethrown.
                onCompleted(IsConnected, device);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo($"ConnectAsyncAll 2", ex.ToString());
            }
        }

        #region Bluetooth external (ACOM-i35)

        /// <summary>
        /// Needs the adapter's port to be open already; sends an ATD dial for the address, waits up
        /// to 10 s for the AT parser to see CONNECT, then runs the device-version handshake and
        /// reports IsConnected.
        /// </summary>
        public async void ConnectBluetoothExternalAsync(string bluetoothAddress, Action<bool> onCompleted)
        {
            IsConnected = false;
            Logger.Instance.WriteLogInfo($"ConnectBluetoothExternalAsync", $"IsConnected = false");
            
            Logger.Instance.WriteLogInfo($"ConnectBluetoothExternalAsync", $"RUN_S");

            await Task.Run(() =>
            {
                try
                {
                    // If the port is closed nothing is sent and the callback reports false.
                    if (_serialPort.IsOpen)
                    {
                        #region Check Bluetooth 
                        List<byte> request = new List<byte>();
                        // The request is "ATD" followed by the address and a single CR terminator.
                        request.AddRange(Encoding.UTF8.GetBytes("ATD"));
                        request.AddRange(Encoding.UTF8.GetBytes(bluetoothAddress));

                        BluetoothRequest = BluetoothRequest.RequestConnectDevice;
                        request.Add(0x0D);

                        Logger.Instance.WriteLogInfo($"Send - BluetoothConnect - {bluetoothAddress}", request.ToArray());

                        SendData(request.ToArray());

                        var max = 10;
                        // ConnectionMode is switched to DataTransmitReceive by the AT parser when
                        // the reply contains CONNECT.
                        for (int i = 0; i < max; i++)
                        {
                            if (this.ConnectionMode == ConnectionMode.DataTransmitReceive)
                            {
                                this.ConnectionDevice = ConnectionDevice.BluetoothExternal;
                                break;
                            }
                            else
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                        #endregion
                        
                        // request device version
                        foreach (var exCommand in _command.DeviceVersionCommands())
                        {
                            try
                            {
                                ConnectionMode = ConnectionMode.DataTransmitReceive;

                                Logger.Instance.WriteLogInfo($"Send - RequestDeviceVersion", exCommand);

                                SendData(exCommand);

                                // Each version request gets a fixed 1 s wait; IsConnected is set
                                // by the framed parser when a version reply parses.
                                System.Threading.Thread.Sleep(1000);

                                if (IsConnected) break;
                            }
                            catch (TimeoutException)
                            {
                                continue;
                            }
                            catch (Exception)
                            {
                                return;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    Logger.Instance.WriteLogInfo($"ConnectBluetoothExternalAsync", ex.ToString());
                }
            });

            // Called even when the port was closed or a send failed; exceptions thrown by the
            // callback are swallowed.
            try
            {
                onCompleted(IsConnected);
                Logger.Instance.WriteLogInfo($"ConnectBluetoothExternalAsync", $"RUN_E");
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Sends "+++" and, after a 1 s pause, "ATH" with CR, waiting 1 s after each; send failures
        /// are logged, not thrown.
        /// </summary>
        public void DisconnectBluetoothExternal()
        {
            try
            {
                if (_serialPort.IsOpen)
                {
                    List<byte> request = new List<byte>();
                    request.AddRange(Encoding.UTF8.GetBytes("+++"));

                    BluetoothRequest = BluetoothRequest.RequestBypassState;
                    // The parser is switched to AT-line mode before sending so the adapter's
                    // replies are read as CRLF text, not device frames.
                    ConnectionMode = ConnectionMode.BluetoothATCommandReady;
                    Logger.Instance.WriteLogInfo($"Send - Bluetooth - RequestBypassState", request.ToArray());

                    SendData(request.ToArray());

                    System.Threading.Thread.Sleep(1000);

                    request.Clear();
                    request.AddRange(Encoding.UTF8.GetBytes("ATH"));
                    request.Add(0x0D);

                    BluetoothRequest = BluetoothRequest.RequestInitialize;
                    Logger.Instance.WriteLogInfo($"Send - Bluetooth - RequestInitialize", request.ToArray());

                    SendData(request.ToArray());

                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo($"DisconnectBluetoothExternal", ex.ToString());
            }
        }

        /// <summary>
        /// Only resets the scan flags and switches to AT-line mode; nothing is sent, and
        /// onCompleted runs at once with false and the list as it stands.
        /// </summary>
        public void ScanBluetoothExternalAsync(Action<bool, List<BluetoothInfo>> onCompleted)
        {
            ConnectionMode = ConnectionMode.BluetoothATCommandReady;
            IsAvailableScanBluetooth = false;
            IsScannedBluetoothDevices = false;
            onCompleted(IsScannedBluetoothDevices, BluetoothInfos);
        }
        #endregion Bluetooth external (ACOM-i35)


        /// <summary>
        /// Marks the link down, optionally hangs up an external Bluetooth adapter first, then
        /// closes the port; errors from both steps are ignored.
        /// </summary>
        public void Disconnect(bool isDisconnectBluetoothExternal)
        {
            IsConnected = false;
            Logger.Instance.WriteLogInfo($"Disconnect", $"IsConnected = false");
            Logger.Instance.WriteLogInfo($"Disconnect", $"_isSubCheckConnected = false");
            _deviceState = default(DeviceOnState?);
            try
            {
                // The AT hang-up is sent only when both the caller asks for it and the current
                // device is an external Bluetooth adapter.
                if (isDisconnectBluetoothExternal)
                {
                    if (this.ConnectionDevice == ConnectionDevice.BluetoothExternal)
                    {
                        DisconnectBluetoothExternal();
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Close rethrows its own failures, which are dropped here so disconnect never throws.
            try
            {
                Close();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Same teardown as Disconnect with the hang-up always attempted for an external Bluetooth
        /// device; the AT exchange, which sleeps about 2 s, runs on a background thread.
        /// </summary>
        public async void DisconnectAsync()
        {
            IsConnected = false;
            Logger.Instance.WriteLogInfo($"Disconnect", $"IsConnected = false");
            Logger.Instance.WriteLogInfo($"Disconnect", $"_isSubCheckConnected = false");
            _deviceState = default(DeviceOnState?);

            // The port must stay open until the AT exchange finishes, so Close is called only
            // after this await.
            await Task.Run(() =>
            {
                try
                {
                    if (this.ConnectionDevice == ConnectionDevice.BluetoothExternal)
                    {
                        DisconnectBluetoothExternal();
                    }
                }
                catch
                {
                    // ignored
                }
            });

            // Close errors are ignored, as in Disconnect.
            try
            {
                Close();
            }
            catch (Exception)
            {
                // ignored
            }
        }
        /// <summary>
        /// Sends the serial-number request and polls for up to about 2.5 s (5 × 500 ms) for the
        /// receive thread to fill the serial number, then passes whatever is there, possibly empty
        /// or null, to onCompleted.
        /// </summary>
        public async void RequestSerialNumberAsync(Action<string> onCompleted)
        {
            await Task.Run(() =>
            {
                RequestAuthenticationKey();
                for(int wait = 0; wait < 5; wait++)
                {
                    if (string.IsNullOrEmpty(_serialNumber) == false)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }
            });

            // The parser only fills the serial number while it is empty, so a value from an
            // earlier frame is returned unchanged.
            onCompleted(_serialNumber);
        }
        #endregion
        /// <summary>
        /// Serialises every write so frames sent from the UI, connect tasks and the logo loop never
        /// interleave on the wire.
        /// </summary>
        object locker = new object();
        private void SendData(byte[] sendData)
        {
            lock (locker)
            {
                try
                {
                    _serialError = SerialErrorType.ErrorNone;
                    // An empty array is not written and is flagged as ErrorSendDataNull.
                    if (sendData.Length == 0)
                    {
                        _serialError = SerialErrorType.ErrorSendDataNull;
                        return;
                    }

                    // 길이가 800이 넘어가면 1byte씩 쪼개 보냄
                    if (sendData.Length > 800)
                    {
                        // A 900-byte frame, for example, is written as 900 separate one-byte
                        // writes.
                        foreach (var data in sendData)
                        {
                            var buffer = new byte[1] { data };
                            _serialPort.Write(buffer, 0, 1);
                        }
                    }
                    else
                    {
                        _serialPort.Write(sendData, 0, sendData.Length);
                    }
                }
                catch (Exception ex)
                {
                    _serialError = SerialErrorType.ErrorWriteException;
                    SerialErrorReceiveEvent?.Invoke(ex);

                    // After reporting the write error the port is closed and reopened after 250
                    // ms; a reopen failure is only logged.
                    try
                    {
                        _serialPort.Close();
                        System.Threading.Thread.Sleep(250);
                        _serialPort.Open();
                    }
                    catch (Exception reopenEx)
                    {
                        Logger.Instance.WriteLogInfo($"SendData", reopenEx.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Sends the host's current local time as built by Command.
        /// </summary>
        public void TransmitCurrentTime()
        {
            var writeTime = _command.TransmitTimeWrite(DateTime.Now);
            SendData(writeTime);

            Logger.Instance.WriteLogInfo($"Send - TimeWrite", writeTime);
        }

        public void TransmitDeviceSerialNoRead()
        {
            // The request is built around a single zero byte.
            var dummy = new byte[1];
            var request = _command.TransmitSerialNoRead(dummy);
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - Get serial no", request);
        }

        /// <summary>
        /// Sends a logo image up to three times, 4 s apart, stopping early once the device
        /// acknowledges it; a missing file is skipped unless bForceSend is set, in which case a
        /// blank white 296×70 PNG is sent instead.
        /// </summary>
        public async void TransmitLogoAsync(string filename, bool bForceSend)
        {
            string sSendFileName;
            string sTmpLogoPath = "C:\\Braledor\\Standalone\\logo.tmp";
            // A null, empty or non-existent path counts as missing.
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                if (!bForceSend) return;

                // The blank image is written to a fixed temporary path and removed after the send
                // loop.
                using (var image = new Bitmap(296, 70))
                {
                    using (var graphics = Graphics.FromImage(image))
                    {
                        graphics.Clear(System.Drawing.Color.White);
                    }
                    image.Save(sTmpLogoPath, System.Drawing.Imaging.ImageFormat.Png);
                }
                sSendFileName = sTmpLogoPath;
            }
            else
            {
                sSendFileName = filename; 
            }

            await Task.Run(() =>
            {
                // The count starts at 1 and is incremented after each attempt, so attempts run
                // with counts 1, 2 and 3; an acknowledgement sets it to 9999, which ends the loop
                // at the next check.
                nLogoSendCount = 1;
                while (true)
                {
                    try
                    {
                        // Failed attempts still count, because the increment sits outside the try.
                        if (nLogoSendCount > 3)
                            break;

                        var request = _command.TransmitLogo(sSendFileName);
                        SendData(request);

                        Logger.Instance.WriteLogInfo($"Send - Logo", request);

                        // Blocks this background thread for 4 s between attempts to give the
                        // device time to reply.
                        Task.Run(async () =>
                        {
                            await Task.Delay(4000);
                        }).Wait();
                    }
                    catch { }
                    nLogoSendCount++;
                }
                // Any leftover temporary logo is deleted, whichever file was sent.
                if (File.Exists(sTmpLogoPath))
                {
                    File.Delete(sTmpLogoPath);
                }
            });
        }

        /// <summary>
        /// Command builds the frame from the member, the last analysis and the IsAge string; it is
        /// sent and then logged.
        /// </summary>
        public void TransmitMemberInfomation(Member member, Analysis lastAnalysis, string IsAge)
        {
            var sendData = _command.TransmitMemberInfomation(member, lastAnalysis, IsAge);
            SendData(sendData);

            Logger.Instance.WriteLogInfo($"Send - MemberInfomation", sendData);
        }

        /// <summary>
        /// Sends previously accumulated results as text; the Kid variant below differs only in
        /// which Command builder it uses.
        /// </summary>
        public void TransmitAccumulateMeasureResult(string accmulatedData)
        {
            var request = _command.TransmitPreviousMeasureResult(accmulatedData);
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - AccumulateMeasureResult", request);
        }
        public void TransmitAccumulateMeasureResultKid(string accmulatedData)
        {
            var request = _command.TransmitPreviousMeasureResultKid(accmulatedData);
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - AccumulateMeasureResultKid", request);
        }
        /// <summary>
        /// Strips the measure-result command prefix from the front and the command length plus 2
        /// more bytes from the count, so for 100 bytes with a 3-byte command it returns the 95
        /// bytes at indexes 3 to 97.
        /// </summary>
        public byte[] ExtractPureMesureResultData(byte[] data)
        {
            var command = _command.CommandStringMeasureResult(DeviceVersion);
            List<byte> datas = new List<byte>();
            datas.AddRange(data);

            // Data shorter than the command length plus 2 gives a negative count, and GetRange
            // throws.
            var start = command.Length;
            var end = datas.Count - command.Length - 2;
            return datas.GetRange(start, end).ToArray();
        }

        /// <summary>
        /// Only sends the request; the reply updates the device state through ParseReceivedData.
        /// </summary>
        public void RequestDeviceState()
        {
            var request = _command.RequestDeviceState();
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - RequestDeviceState", request);
        }

        public void RequestMeasureResult()
        {
            var request = _command.RequestMeasureResult();
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - RequestMeasureResult", request);
        }

        /// <summary>
        /// Sends the serial-number request; RequestSerialNumberAsync uses this and then waits for
        /// the reply.
        /// </summary>
        public void RequestAuthenticationKey()
        {
            var request = _command.RequestSerialNumber();
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - RequestAuthentication", request);
        }

        /// <summary>
        /// The weight and gravity reads below both pass a single fixed byte to their Command
        /// builders.
        /// </summary>
        public void RequestGetWeight()
        {
            var dummy = new byte[1] { 0x05 };
            var request = _command.DeviceGetWeight(dummy);
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - RequestGetWeight", request);
        }

        public void RequestGetGravity()
        {
            var dummy = new byte[1] { 0x05 };
            var request = _command.DeviceGetGravity(dummy);
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - RequestGetGravity", request);
        }

        /// <summary>
        /// The gravity value is passed as a string to Command, which builds the frame.
        /// </summary>
        public void RequestSetGravity(string sGravity)
        {
            var request = _command.DeviceSetGravity(sGravity);
            SendData(request);

            Logger.Instance.WriteLogInfo($"Send - RequestSetGravity", request);
        }
        #endregion
    }
}
