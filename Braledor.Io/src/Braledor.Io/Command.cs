/*
 * Builds framed byte commands for a body-composition device and decodes the device's framed
 * replies into states, settings and identifiers. Request and transmit methods get a command letter
 * from the CommandString helpers, take a payload from DeviceData or the caller, and pass both to
 * CombineData. CombineData wraps them as 0x02, command, payload, 0x03 and an additive checksum.
 * AnalyzeDeviceVersion should run first on the version reply, because it sets _deviceVersion, the
 * region code and the auth flag. AnalyzeDeviceState writes the unit, popup, print-format and
 * member flags into properties that later calls such as TransmitMemberInfomation read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Api.GLOBAL_VAR;

namespace Braledor.Io
{
    /// <summary>
    /// Holds per-connection device state, so one instance should serve one device. Its public
    /// properties are the outputs of the Analyze methods and the inputs of the Transmit methods.
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Maps each known device version to the probe command that DeviceVersionCommands sends.
        /// Only the distinct values matter: the map holds two, "I" for every entry except i35_1_0,
        /// which maps to "71M0000".
        /// </summary>
        private Dictionary<DeviceVersion, string> _versionCommands;
        /// <summary>
        /// Starts as VersionUnknow and changes only through the property setter or a successful
        /// match in AnalyzeDeviceVersion. AnalyzeDeviceVersion reports failure while it is still
        /// VersionUnknow.
        /// </summary>
        private DeviceVersion _deviceVersion = DeviceVersion.VersionUnknow;
        private string _regionCode;
        private string _requestAuth;
        private string _deviceName;
        private string _deviceProtocolVersion;
        private string _deviceAlgorithmVersion;
        /// <summary>
        /// Builds the payloads for member information, logo and time frames. It is created once per
        /// instance.
        /// </summary>
        private readonly DeviceData _deviceData;

        /// <summary>
        /// Fills the version-to-probe-command map. The map has no lookup by key here; only its
        /// values are read, by DeviceVersionCommands.
        /// </summary>
        public Command()
        {
            _deviceData = new DeviceData();

            // Adding a version here changes nothing on the wire unless its command string differs
            // from those already present, because DeviceVersionCommands removes duplicates before
            // building frames.
            _versionCommands = new Dictionary<DeviceVersion, string>()
            {
                { DeviceVersion.TSP3_AP_2_0, "I" },
                { DeviceVersion.TSP3_AP_2_2, "I" },
                { DeviceVersion.BC720_AP_2_0, "I" },
                { DeviceVersion.BC720_AP_2_2, "I" },
                { DeviceVersion.BC720_AP_2_3, "I" },
                { DeviceVersion.BC720_AP_2_4, "I" },
                { DeviceVersion.BC720_TR_2_0, "I" },
                { DeviceVersion.BC510_EN_2_0, "I" },
                { DeviceVersion.BC510_TR_2_0, "I" },
                { DeviceVersion.BC510_RU_2_0, "I" },
                { DeviceVersion.BC380_AP_2_4, "I" },
                { DeviceVersion.BC380_AP_2_3, "I" },
                { DeviceVersion.BC380_AP_2_2, "I" },
                { DeviceVersion.BC380_AP_2_0, "I" },
                { DeviceVersion.BC360_AP_2_2, "I" },
                { DeviceVersion.BC360_AP_2_0, "I" },
                { DeviceVersion.BC360_TR_2_0, "I" },
                { DeviceVersion.BC300_AP_2_0, "I" },
                { DeviceVersion.BC300_AP_2_2, "I" },
                { DeviceVersion.BC300_IT_2_0, "I" },
                { DeviceVersion.TSP3_AP_1_0, "I" },
                { DeviceVersion.TSP3_AP_1_2, "I" },
                { DeviceVersion.BC720_AP_1_0, "I" },
                { DeviceVersion.BC720_AP_1_2, "I" },
                { DeviceVersion.BC720_AP_1_3, "I" },
                { DeviceVersion.BC720C_AP_1_3, "I" },
                { DeviceVersion.BC720C_AP_1_4, "I" },
                { DeviceVersion.BC720_AP_1_4, "I" },
                { DeviceVersion.BC721_AP_1_4, "I" },
                { DeviceVersion.BC380_AP_1_6, "I" },
                { DeviceVersion.BC730_AP_3_2, "I" },
                { DeviceVersion.BC720M_AP_1_0, "I" },
                { DeviceVersion.BC720_KR_1_0, "I" },
                { DeviceVersion.BC720_KR_2_0, "I" },
                { DeviceVersion.BC720_EN_1_0, "I" },
                { DeviceVersion.BC720_EN_1_1, "I" },
                { DeviceVersion.BC720_DE_1_0, "I" },
                { DeviceVersion.BC720_JP_1_0, "I" },
                { DeviceVersion.BC720_TR_1_0, "I" },
                { DeviceVersion.BC560_ML_1_2, "I" },
                { DeviceVersion.BC560_EN_1_2, "I" },
                { DeviceVersion.BC560_KR_1_2, "I" },
                { DeviceVersion.BC560_CN_1_2, "I" },
                { DeviceVersion.BC560_CN_1_12, "I" },
                { DeviceVersion.BC560_CN_1_13, "I" },
                { DeviceVersion.BC560M_JP_1_0, "I" },
                { DeviceVersion.BC560M_JP_1_1, "I" },
                { DeviceVersion.BC510_KR_1_0, "I" },
                { DeviceVersion.BC510_KR_2_0, "I" },
                { DeviceVersion.BC510_EN_1_0, "I" },
                { DeviceVersion.BC510_EN_1_1, "I" },
                { DeviceVersion.BC510_DE_1_0, "I" },
                { DeviceVersion.BC510_TR_1_0, "I" },
                { DeviceVersion.BC510_RU_1_0, "I" },
                { DeviceVersion.BC380_AP_1_4, "I" },
                { DeviceVersion.BC380P_AP_3_1, "I" },
                { DeviceVersion.BC380_AP_1_3, "I" },
                { DeviceVersion.BC380_AP_1_2, "I" },
                { DeviceVersion.BC380_AP_1_0, "I" },
                { DeviceVersion.BC380S_AP_3_3, "I" },
                { DeviceVersion.BC380PRO_AP_3_3, "I" },
                { DeviceVersion.BC380_KR_1_0, "I" },
                { DeviceVersion.BC380_EN_1_0, "I" },
                { DeviceVersion.BC380_DE_1_0, "I" },
                { DeviceVersion.BC380_JP_1_0, "I" },
                { DeviceVersion.BC390_AP_3_1, "I" },
                { DeviceVersion.BC390M_AP_3_1, "I" },
                { DeviceVersion.BC390a_AP_3_3, "I" },
                { DeviceVersion.BC390aM_AP_3_3, "I" },
                { DeviceVersion.BC381_AP_1_3, "I" },
                { DeviceVersion.BC381_AP_1_2, "I" },
                { DeviceVersion.BC381_AP_1_0, "I" },
                { DeviceVersion.BC382_AP_1_3, "I" },
                { DeviceVersion.BC380M_AP_1_0, "I" },
                { DeviceVersion.BC360_AP_1_2, "I" },
                { DeviceVersion.BC360_AP_1_0, "I" },
                { DeviceVersion.BC360_KR_1_0, "I" },
                { DeviceVersion.BC360_KR_2_0, "I" },
                { DeviceVersion.BC360_EN_1_0, "I" },
                { DeviceVersion.BC360_EN_1_1, "I" },
                { DeviceVersion.BC360_DE_1_0, "I" },
                { DeviceVersion.BC360_JP_1_0, "I" },
                { DeviceVersion.BC360_TR_1_0, "I" },
                { DeviceVersion.BC300_AP_1_0, "I" },
                { DeviceVersion.BC300_AP_1_2, "I" },
                { DeviceVersion.BC300_KR_1_0, "I" },
                { DeviceVersion.BC300_KR_2_0, "I" },
                { DeviceVersion.BC300_EN_1_0, "I" },
                { DeviceVersion.BC300_EN_1_1, "I" },
                { DeviceVersion.BC300_DE_1_0, "I" },
                { DeviceVersion.BC300_JP_1_0, "I" },
                { DeviceVersion.BC300_TW_1_0, "I" },
                { DeviceVersion.BC300_TW_1_1, "I" },
                { DeviceVersion.BC300_IT_1_0, "I" },
                { DeviceVersion.BC300_CZ_1_1, "I" },
                { DeviceVersion.BC300_PL_1_1, "I" },
                { DeviceVersion.BC300_TH_1_0, "I" },
                { DeviceVersion.IOI353_AP_1_0, "I" },
                { DeviceVersion.i35_1_0, "71M0000" }
            };
        }

        /// <summary>
        /// Empties and drops the command map when the garbage collector finalizes the instance.
        /// </summary>
        ~Command()
        {
            _versionCommands.Clear();
            _versionCommands = null;
        }

        #region Properties

        /// <summary>
        /// Passed to the CommandString helpers and to DeviceData. Setting it by hand skips the
        /// version detection done in AnalyzeDeviceVersion.
        /// </summary>
        public DeviceVersion DeviceVersion
        {
            get => _deviceVersion;
            set => _deviceVersion = value;
        }

        /// <summary>
        /// Filled by AnalyzeDeviceVersion from the first character of the fourth '&amp;'-separated
        /// field of the version reply. It is reset to empty at the start of each parse.
        /// </summary>
        public string RegionCode
        {
            get => _regionCode;
            set => _regionCode = value;
        }

        /// <summary>
        /// Filled by AnalyzeDeviceVersion from the first character of the fifth '&amp;'-separated
        /// field. It falls back to "0" when that field is absent or empty.
        /// </summary>
        public string RequestAuth
        {
            get => _requestAuth;
            set => _requestAuth = value;
        }

        /// <summary>
        /// Read-only outside this class; AnalyzeDeviceVersion sets it to the first token of the
        /// version reply.
        /// </summary>
        public string DeviceName
        {
            get => _deviceName;
        }

        /// <summary>
        /// Third token of the version reply after splitting on '&amp;' and '.'. In
        /// "BC380&amp;AP&amp;1.3&amp;X&amp;1" that token is "1".
        /// </summary>
        public string DeviceProtocolVersion
        {
            get => _deviceProtocolVersion;
        }

        /// <summary>
        /// Fourth token of the version reply. In "BC380&amp;AP&amp;1.3&amp;X&amp;1" that token is
        /// "3".
        /// </summary>
        public string DeviceAlgorithmVersion
        {
            get => _deviceAlgorithmVersion;
        }

        /// <summary>
        /// IsKgLb, IsOpenPopup, PrintFormat and HasMemberInfo are set by AnalyzeDeviceState from
        /// bytes 7, 6, 8 and 9 of a state frame. Any other byte value leaves the previous setting
        /// in place. IsKgLb is also passed to GenerateMemberInformation.
        /// </summary>
        public int IsKgLb { get; set; }
        public int IsOpenPopup { get; set; }
        /// <summary>
        /// Set by AnalyzeDeviceState from byte 12, only outside external mode and only for frames
        /// of 15 bytes or more.
        /// </summary>
        public string AcodeErrorStatus { get; set; }
        public string PrintFormat { get; set; }
        public bool HasMemberInfo { get; set; }
        #endregion Properties

        /// <summary>
        /// Produces one probe frame per distinct command string in the version map, so the caller
        /// can try each while the device version is still unknown.
        /// </summary>
        public List<byte[]> DeviceVersionCommands()
        {
            var commandList = _versionCommands.Values.ToList();
            // HashSet drops the repeated "I" values, which leaves two strings. Its enumeration
            // order is not guaranteed, so callers should not rely on the order of the frames.
            HashSet<string> oHashSet = new HashSet<string>(commandList);
            // In DOT35 mode every entry becomes the same fixed frame from
            // Call_i35_ConnectCheckResp, whose bytes do not depend on the command text. Otherwise
            // each string is framed by CombineData with no payload.
            if (gGLOBAL_VAR.gGLOBAL_DOT35_MODE.Equals(1))
            {
                return oHashSet.Select(command => Call_i35_ConnectCheckResp(command, new byte[] { })).ToList();
            }

            return oHashSet.Select(command => CombineData(command, new byte[] { })).ToList();
        }

        /// <summary>
        /// Builds the state query. With no payload the frame is four bytes: 0x02, 'A', 0x03, then
        /// the checksum.
        /// </summary>
        public byte[] RequestDeviceState()
        {
            var sendbytes = new byte[] { };
            var command = CommandStringDeviceState(_deviceVersion);
            return CombineData(command, sendbytes);
        }

        /// <summary>
        /// Builds the measurement-result request with command "M" and no payload.
        /// AnalyzeTransmitState recognises the reply by the same letter.
        /// </summary>
        public byte[] RequestMeasureResult()
        {
            var sendbytes = new byte[] { };
            var command = CommandStringMeasureResult(_deviceVersion);
            return CombineData(command, sendbytes);
        }

        /// <summary>
        /// Builds the serial-number request with command "K". AnalyzeSerialNumber accepts only
        /// replies that carry the same letter at index 1.
        /// </summary>
        public byte[] RequestSerialNumber()
        {
            var sendbytes = new byte[] { };
            var command = CommandStringSerialNumber(_deviceVersion);
            return CombineData(command, sendbytes);
        }

        /// <summary>
        /// Builds the member-information frame with command "B". The payload comes from DeviceData
        /// using the current version and the IsKgLb value from the last state frame, so
        /// AnalyzeDeviceState should have run first for the unit to match the device.
        /// </summary>
        public byte[] TransmitMemberInfomation(Member data, Analysis lastAnalysis,string IsAge)
        {
            var command = CommandStringMemberInfomation(_deviceVersion);
            var memberdata = _deviceData.GenerateMemberInformation(data, lastAnalysis, _deviceVersion, IsKgLb,IsAge);
            return CombineData(command, memberdata);
        }

        public byte[] TransmitPreviousMeasureResult(string analysises)
        {
            var command = CommandStringPreviousMeasureResult(_deviceVersion);
            // A null or empty string is sent as the single ASCII character "0", so the frame
            // always carries a payload. Encoding.ASCII replaces any non-ASCII character with '?'.
            var analysisdata = String.IsNullOrEmpty(analysises) ? Encoding.ASCII.GetBytes("0") : Encoding.ASCII.GetBytes(analysises);
            return CombineData(command, analysisdata);
        }

        /// <summary>
        /// Same as TransmitPreviousMeasureResult but uses command "C". AnalyzeTransmitState maps
        /// that letter's ACK to a different state than "E".
        /// </summary>
        public byte[] TransmitPreviousMeasureResultKid(string analysises)
        {
            var command = CommandStringPreviousMeasureResultKid(_deviceVersion);
            var analysisdata = String.IsNullOrEmpty(analysises) ? Encoding.ASCII.GetBytes("0") : Encoding.ASCII.GetBytes(analysises);
            return CombineData(command, analysisdata);
        }

        /// <summary>
        /// Builds the logo frame with command "P" and the payload that DeviceData builds from the
        /// given file name and the current version.
        /// </summary>
        public byte[] TransmitLogo(string filename)
        {
            var command = CommandStringLogo(_deviceVersion);
            var logodata = _deviceData.GenerateLogoInformation(filename, _deviceVersion);
            return CombineData(command, logodata);
        }

        /// <summary>
        /// Builds the clock-setting frame with command "T". AnalyzeTransmitState reports the
        /// device's ACK or NAK for that letter as TimeWrite completed or failed.
        /// </summary>
        public byte[] TransmitTimeWrite(DateTime dateTime)
        {
            var command = CommandStringTimeWrite(_deviceVersion);
            var timedata = _deviceData.GenerateTimeWrite(dateTime);
            return CombineData(command, timedata);
        }

        /// <summary>
        /// The argument is replaced by an empty array, so the frame always carries only the command
        /// "L".
        /// </summary>
        public byte[] TransmitSerialNoRead(byte[] data)
        {
            var command = "L";
            data = new byte[] { };
            return CombineData(command, data);
        }

        /// <summary>
        /// Passes the caller's bytes through as the payload after "WG". The argument must not be
        /// null, because CombineData reads its Length; an empty array gives a four-byte frame.
        /// </summary>
        public byte[] DeviceGetWeight(byte[] data)
        {
            var command = "WG";
            return CombineData(command, data);
        }

        /// <summary>
        /// Same framing as DeviceGetWeight, with command "WR".
        /// </summary>
        public byte[] DeviceGetGravity(byte[] data)
        {
            var command = "WR";
            return CombineData(command, data);
        }

        /// <summary>
        /// A null or empty value is sent as ASCII "0", matching how the measure-result transmitters
        /// handle missing text.
        /// </summary>
        public byte[] DeviceSetGravity(string sGravity)
        {
            var command = "WW";
            var GravityData = String.IsNullOrEmpty(sGravity) ? System.Text.Encoding.ASCII.GetBytes("0") : System.Text.Encoding.ASCII.GetBytes(sGravity);
            return CombineData(command, GravityData);
        }

        /// <summary>
        /// Decodes a state reply, whose byte 1 is 'A'. The method reads bytes 1 to 9 without a
        /// length check, so a frame shorter than 10 bytes throws IndexOutOfRangeException. Bytes 10
        /// to 12 are read only when the frame has at least 15 bytes. It returns null for a 'W'
        /// reply, StateOnUnknown for any other letter, and otherwise the state decoded from byte 2.
        /// </summary>
        public DeviceOnState? AnalyzeDeviceState(byte[] data)
        {
            bool isGIR = false;
            DeviceOnState? state = null;

            // Byte 0 is the start byte, so the command letter that identifies the reply type is at
            // index 1.
            var isStx = ((char)data[1]).ToString();
            if (isStx.Equals(CommandStringDeviceState(_deviceVersion)))
            {
                // Byte 2 holds the device phase as an ASCII character. For example 0x35 gives the
                // body-composition state and marks the frame for the external-mode age and gender
                // capture below. Unlisted values fall back to StateOnReady.
                switch (data[2])
                {
                    case 0x31:
                        state = DeviceOnState.StateOnMeasuringWeight;
                        break;
                    case 0x32: 
                    case 0x33:
                    case 0x34:
                        state = DeviceOnState.StateOnInputMemberInformation;
                        break;
                    case 0x35:
                        state = DeviceOnState.StateOnMeasuringBodyComposition;
                        isGIR = true;
                        break;
                    case 0x36:
                        // Byte 6 decides between complete and no-result here. The same byte also
                        // sets IsOpenPopup below, so the two always agree for phase 0x36.
                        state = (data[6] == 0x31 ? DeviceOnState.StateOnCompleteDisplay : DeviceOnState.StateOnMeasureNoResult);
                        break;
                    case 0x37:
                        state = DeviceOnState.StateOnSetting;
                        break;
                    case 0x41:
                    case 0x42:
                        state = DeviceOnState.StateOnSetting;
                        break;
                    case 0x43:
                        state = DeviceOnState.StateGravityCalibration;
                        break;
                    default:
                        state = DeviceOnState.StateOnReady;
                        break;
                }

                var sBin = Convert.ToString(Convert.ToInt32(data[3]), 2);
                var tmp = sBin.PadLeft(16, '0');
                var sBin3 = tmp.Substring(tmp.Length - 4);

                //************************* DATA ****************************
                switch (data[6])
                {
                    // Byte 6 is the popup flag: ASCII '0' clears it and '1' sets it. Any other
                    // value keeps the previous value.
                    case 0x30:
                        IsOpenPopup = 0;
                        break;
                    case 0x31:
                        IsOpenPopup = 1;
                        break;
                    default:
                        break;
                };

                // Byte 7 selects the weight unit flag, 0 or 1, later passed to
                // GenerateMemberInformation.
                switch (data[7])
                {
                    case 0x30:
                        IsKgLb = 0;
                        break;
                    case 0x31:
                        IsKgLb = 1;
                        break;
                    default:
                        break;
                };

                // Byte 8 chooses the paper format: '0' is A4, '1' is LETTER, '2' is FDA. Other
                // values keep the earlier format.
                switch (data[8])
                {
                    case 0x30:
                        PrintFormat = "A4";
                        break;
                    case 0x31:
                        PrintFormat = "LETTER";
                        break;
                    case 0x32:
                        PrintFormat = "FDA";
                        break;
                    default:
                        break;
                };

                // Byte 9 reports whether the device holds member information.
                switch (data[9])
                {
                    case 0x30:
                        HasMemberInfo = false;
                        break;
                    case 0x31:
                        HasMemberInfo = true;
                        break;
                    default:
                        break;
                };

                // The global external-mode flag decides how bytes 10 to 12 are read. In external
                // mode they are an age and a gender; otherwise byte 12 is an error code.
                if (gGLOBAL_VAR.Get_IsExternalMode().Equals(1))
                {
                    try
                    {
                        // Frames shorter than 15 bytes skip this block entirely, so the globals
                        // keep their previous values.
                        if(data.Length >= 15)
                        {
                            // Age is two ASCII digits: bytes '3' and '5' give 35. A non-digit
                            // makes int.Parse throw, and the empty catch below swallows it, so
                            // nothing is stored.
                            int memberAge = int.Parse(Convert.ToChar(data[10]).ToString() + Convert.ToChar(data[11]).ToString());
                            int memberGender = int.Parse(Convert.ToChar(data[12]).ToString());
                            
                            // Globals are set only in the body-composition phase and only for a
                            // positive age. An age of 0 in that phase leaves the previous values
                            // untouched.
                            if (isGIR == true)
                            {
                                if (memberAge > 0)
                                {
                                    Console.WriteLine("cccccccccccccccccccccccccccccccccccc");
                                    Console.WriteLine("age : " + gGLOBAL_VAR.Get_GarvetraAge());
                                    Console.WriteLine("gender : " + gGLOBAL_VAR.Get_GarvetraGender());
                                    Console.WriteLine("play : " + gGLOBAL_VAR.Get_GarvetraPlay());
                                    gGLOBAL_VAR.Set_GarvetraAge(memberAge);
                                    gGLOBAL_VAR.Set_GarvetraGender(memberGender);
                                    gGLOBAL_VAR.Set_GarvetraPlay(isGIR);
                                }
                            }
                            else
                            {
                                Console.WriteLine("dddddddddddddddddddddddddddddddddd");
                                // Any phase other than body composition clears the stored age,
                                // gender and play flag, so stale values do not carry into the next
                                // measurement.
                                gGLOBAL_VAR.Set_GarvetraAge(0);
                                gGLOBAL_VAR.Set_GarvetraGender(0);
                                gGLOBAL_VAR.Set_GarvetraPlay(false);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        // Needs 15 bytes before byte 12 is read. A shorter frame leaves
                        // AcodeErrorStatus at its previous value.
                        if (data.Length >= 15)
                        {
                            // ASCII '1' to '5' and 0xFF map to two-character codes. '0' leaves the
                            // field unchanged rather than clearing it.
                            switch (data[12])
                            {
                                case 0x30:
                                    break;
                                case 0x31:
                                    AcodeErrorStatus = "01";
                                    break;
                                case 0x32:
                                    AcodeErrorStatus = "02";
                                    break;
                                case 0x33:
                                    AcodeErrorStatus = "03";
                                    break;
                                case 0x34:
                                    AcodeErrorStatus = "04";
                                    break;
                                case 0x35:
                                    AcodeErrorStatus = "05";
                                    break;
                                case 0xFF:
                                    AcodeErrorStatus = "FF";
                                    break;
                                // Any unlisted byte clears the status to an empty string, unlike
                                // '0', which keeps the old value.
                                default:
                                    AcodeErrorStatus = string.Empty;
                                    break;
                            };
                        }
                    }
                    catch
                    {
                    }
                }
            }
            else if (!isStx.Equals("W"))
            {
                // Replies that are neither 'A' nor 'W' become StateOnUnknown. 'W' replies fall
                // through with state still null.
                state = DeviceOnState.StateOnUnknown;
            }
            return state;
        }

        /// <summary>
        /// Maps a reply to a TransmitState by its command letter at index 1 and, for most letters,
        /// by the ACK or NAK at index 2. Unmatched letters or status bytes return
        /// StateTransmitUnknown. The frame must hold at least three bytes, and four for "M".
        /// </summary>
        public TransmitState AnalyzeTransmitState(byte[] data)
        {
            var result = TransmitState.StateTransmitUnknown;

            var isStx = ((char)data[1]).ToString();
            // The letters are tried in the order B, E, C, M, T, J. Each letter is distinct, so at
            // most one branch runs.
            if (isStx.Equals(CommandStringMemberInfomation(_deviceVersion)))
            {
                switch (data[2])
                {
                    case IoCommon.Ack:
                        result = TransmitState.StateTransmitPreviousMemberInformation;
                        break;
                    case IoCommon.Nak:
                        result = TransmitState.StateTransmitMemberInformationFailed;
                        break;
                    // For member information, status byte 0x57 gets its own failure state,
                    // separate from a NAK.
                    case 0x57:
                        result = TransmitState.StateTransmitMemberPersonOnEquipmentFailed;
                        break;
                    default:
                        break;
                }
            }
            else if (isStx.Equals(CommandStringPreviousMeasureResult(_deviceVersion)))
            {
                switch (data[2])
                {
                    case IoCommon.Ack:
                        result = TransmitState.StateTransmitMemberInformationCompleted;
                        break;
                    case IoCommon.Nak:
                        result = TransmitState.StateTransmitMemberInformationFailed;
                        break;
                    default:
                        break;
                }
            }
            else if (isStx.Equals(CommandStringPreviousMeasureResultKid(_deviceVersion)))
            {
                switch (data[2])
                {
                    case IoCommon.Ack:
                        result = TransmitState.StateTransmitPreviousMemberInformation;
                        break;
                    case IoCommon.Nak:
                        result = TransmitState.StateTransmitMemberInformationFailed;
                        break;
                    default:
                        break;
                }
            }
            else if (isStx.Equals(CommandStringMeasureResult(_deviceVersion)))
            {
                // For "M" replies, byte 3 equal to 0x03 is reported as empty measurement data; any
                // other value means data is present.
                result = (data[3] == 0x03) ? TransmitState.StateTransmitReceivedMeasureEmptyData : TransmitState.StateTransmitReceivedMeasureData;
            }
            else if (isStx.Equals(CommandStringTimeWrite(_deviceVersion)))
            {
                switch (data[2])
                {
                    case IoCommon.Ack:
                        result = TransmitState.StateTransmitTimeWriteCompleted;
                        break;
                    case IoCommon.Nak:
                        result = TransmitState.StateTransmitTimeWriteFailed;
                        break;
                    default:
                        break;
                }
            }
            else if (isStx.Equals(CommandStringSerialNumberWrite(_deviceVersion)))
            {
                switch (data[2])
                {
                    case IoCommon.Ack:
                        result = TransmitState.StateTransmitSerialNumberWriteCompleted;
                        break;
                    case IoCommon.Nak:
                        result = TransmitState.StateTransmitSerialNumberWriteFailed;
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Parses the version reply and sets the device name, protocol and algorithm versions,
        /// device version, region code and auth flag. It returns true when _deviceVersion is known
        /// afterwards. _deviceVersion is not reset first, so a reply that matches no entry keeps
        /// the version from an earlier parse and can still return true.
        /// </summary>
        public bool AnalyzeDeviceVersion(byte[] data)
        {
            // 初期化
            _regionCode = string.Empty;
            // Defaults are applied before parsing, so a reply without the fourth or fifth '&'
            // field leaves an empty region and auth "0".
            _requestAuth = "0";

            // Uses the platform default encoding. An empty array yields an empty string and
            // returns false before any field is touched.
            var versionString = Encoding.Default.GetString(data);
            if (string.IsNullOrEmpty(versionString))
            {
                return false;
            }

            // Drops the first two characters, the start byte and the command letter. A one-byte
            // reply makes Substring throw, because this step is outside any try block.
            var infomation = versionString.Substring(2, versionString.Length - 2);
            // Splitting on both '&' and '.' separates the version numbers. "BC380&AP&1.3&X&1"
            // gives BC380, AP, 1, 3, X and 1, six tokens.
            var tokens = infomation.Split(new char[] { '&', '.' });
            // At least five tokens are required. A reply with fewer changes neither the name
            // fields nor _deviceVersion, but the region and auth parsing below still runs.
            if (tokens.Length > 4)
            {
                _deviceName = tokens[0];
                _deviceProtocolVersion = tokens[2];
                _deviceAlgorithmVersion = tokens[3];

                // Joins the first four tokens with underscores so they can be compared to enum
                // names. The example gives "BC380_AP_1_3", which matches
                // DeviceVersion.BC380_AP_1_3. The comparison is exact and case-sensitive except
                // for the last two entries.
                var version =  tokens[0] + "_" + tokens[1] + "_" + tokens[2] + "_" + tokens[3];

                //  TSP3-AP
                if(version.Equals(DeviceVersion.BC380_CN_1_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_CN_1_3;
                }
                if (version.Equals(DeviceVersion.TSP3_AP_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.TSP3_AP_2_0;
                }
                else if (version.Equals(DeviceVersion.TSP3_AP_2_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.TSP3_AP_2_2;
                }
                else if (version.Equals(DeviceVersion.TSP3_AP_2_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.TSP3_AP_2_3;
                }

                //  BC720
                else if (version.Equals(DeviceVersion.BC720_AP_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_2_0;
                }
                else if (version.Equals(DeviceVersion.BC720_AP_2_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_2_2;
                }
                else if (version.Equals(DeviceVersion.BC720_AP_2_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_2_3;
                }
                else if (version.Equals(DeviceVersion.BC720_AP_2_4.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_2_4;
                }
                else if (version.Equals(DeviceVersion.BC720_TR_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_TR_2_0;
                }

                //   BC510
                else if (version.Equals(DeviceVersion.BC510_EN_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_EN_2_0;
                }
                else if (version.Equals(DeviceVersion.BC510_TR_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_TR_2_0;
                }
                else if (version.Equals(DeviceVersion.BC510_RU_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_RU_2_0;
                }

                //   BC380
                else if (version.Equals(DeviceVersion.BC380_AP_2_4.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_2_4;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_2_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_2_3;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_2_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_2_2;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_2_0;
                }

                //   BC360
                else if (version.Equals(DeviceVersion.BC360_AP_2_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_AP_2_2;
                }
                else if (version.Equals(DeviceVersion.BC360_AP_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_AP_2_0;
                }
                else if (version.Equals(DeviceVersion.BC360_TR_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_TR_2_0;
                }

                //   BC300
                else if (version.Equals(DeviceVersion.BC300_AP_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_AP_2_0;
                }
                else if (version.Equals(DeviceVersion.BC300_AP_2_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_AP_2_2;
                }
                else if (version.Equals(DeviceVersion.BC300_IT_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_IT_2_0;
                }

                //  TSP3-AP
                else if (version.Equals(DeviceVersion.TSP3_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.TSP3_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.TSP3_AP_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.TSP3_AP_1_2;
                }
                else if (version.Equals(DeviceVersion.TSP3_AP_1_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.TSP3_AP_1_3;
                }

                //  BC720
                else if (version.Equals(DeviceVersion.BC720_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC720_AP_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_1_2;
                }
                else if (version.Equals(DeviceVersion.BC720_AP_1_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_1_3;
                }
                else if (version.Equals(DeviceVersion.BC720C_AP_1_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720C_AP_1_3;
                }
                else if (version.Equals(DeviceVersion.BC720C_AP_1_4.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720C_AP_1_4;
                }
                else if (version.Equals(DeviceVersion.BC720_AP_1_4.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_AP_1_4;
                }
                else if (version.Equals(DeviceVersion.BC721_AP_1_4.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC721_AP_1_4;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_1_6.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_1_6;
                }
                else if (version.Equals(DeviceVersion.BC730_AP_3_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC730_AP_3_2;
                }

                else if (version.Equals(DeviceVersion.BC720M_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720M_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC720_KR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_KR_1_0;
                }
                else if (version.Equals(DeviceVersion.BC720_KR_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_KR_2_0;
                }
                else if (version.Equals(DeviceVersion.BC720_EN_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_EN_1_0;
                }
                else if (version.Equals(DeviceVersion.BC720_EN_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_EN_1_1;
                }
                else if (version.Equals(DeviceVersion.BC720_DE_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_DE_1_0;
                }
                else if (version.Equals(DeviceVersion.BC720_JP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_JP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC720_TR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC720_TR_1_0;
                }

                else if (version.Equals(DeviceVersion.BC560_ML_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560_ML_1_2;
                }
                else if (version.Equals(DeviceVersion.BC560_EN_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560_EN_1_2;
                }
                else if (version.Equals(DeviceVersion.BC560_KR_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560_KR_1_2;
                }
                else if (version.Equals(DeviceVersion.BC560_CN_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560_CN_1_2;
                }
                else if (version.Equals(DeviceVersion.BC560_CN_1_12.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560_CN_1_12;
                }
                else if (version.Equals(DeviceVersion.BC560_CN_1_13.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560_CN_1_13;
                }
                else if (version.Equals(DeviceVersion.BC560M_JP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560M_JP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC560M_JP_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC560M_JP_1_1;
                }
                else if (version.Equals(DeviceVersion.BC510_KR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_KR_1_0;
                }
                else if (version.Equals(DeviceVersion.BC510_KR_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_KR_2_0;
                }
                else if (version.Equals(DeviceVersion.BC510_EN_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_EN_1_0;
                }
                else if (version.Equals(DeviceVersion.BC510_EN_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_EN_1_1;
                }
                else if (version.Equals(DeviceVersion.BC510_DE_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_DE_1_0;
                }
                else if (version.Equals(DeviceVersion.BC510_TR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_TR_1_0;
                }
                else if (version.Equals(DeviceVersion.BC510_RU_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC510_RU_1_0;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_1_4.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_1_4;
                }
                else if (version.Equals(DeviceVersion.BC380P_AP_3_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380P_AP_3_1;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_1_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_1_3;
                }
                else if (version.Equals(DeviceVersion.BC382_AP_1_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC382_AP_1_3;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_1_2;
                }
                else if (version.Equals(DeviceVersion.BC380_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC380_KR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_KR_1_0;
                }
                else if (version.Equals(DeviceVersion.BC380_EN_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_EN_1_0;
                }
                else if (version.Equals(DeviceVersion.BC380_DE_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_DE_1_0;
                }
                else if (version.Equals(DeviceVersion.BC380_JP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380_JP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC380S_AP_3_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380S_AP_3_3;
                }
                else if (version.Equals(DeviceVersion.BC380PRO_AP_3_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380PRO_AP_3_3;
                }
                else if (version.Equals(DeviceVersion.BC390_AP_3_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC390_AP_3_1;
                }
                else if (version.Equals(DeviceVersion.BC390M_AP_3_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC390M_AP_3_1;
                }
                else if (version.Equals(DeviceVersion.BC390a_AP_3_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC390a_AP_3_3;
                }
                else if (version.Equals(DeviceVersion.BC390aM_AP_3_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC390aM_AP_3_3;
                }

                else if (version.Equals(DeviceVersion.BC381_AP_1_3.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC381_AP_1_3;
                }
                else if (version.Equals(DeviceVersion.BC381_AP_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC381_AP_1_2;
                }
                else if (version.Equals(DeviceVersion.BC381_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC381_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC380M_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC380M_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC360_AP_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_AP_1_2;
                }
                else if (version.Equals(DeviceVersion.BC360_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC360_KR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_KR_1_0;
                }
                else if (version.Equals(DeviceVersion.BC360_KR_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_KR_2_0;
                }
                else if (version.Equals(DeviceVersion.BC360_EN_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_EN_1_0;
                }
                else if (version.Equals(DeviceVersion.BC360_EN_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_EN_1_1;
                }
                else if (version.Equals(DeviceVersion.BC360_DE_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_DE_1_0;
                }
                else if (version.Equals(DeviceVersion.BC360_JP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_JP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC360_TR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC360_TR_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_AP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_AP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_AP_1_2.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_AP_1_2;
                }
                else if (version.Equals(DeviceVersion.BC300_KR_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_KR_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_KR_2_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_KR_2_0;
                }
                else if (version.Equals(DeviceVersion.BC300_EN_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_EN_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_EN_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_EN_1_1;
                }
                else if (version.Equals(DeviceVersion.BC300_DE_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_DE_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_JP_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_JP_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_TW_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_TW_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_TW_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_TW_1_1;
                }
                else if (version.Equals(DeviceVersion.BC300_IT_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_IT_1_0;
                }
                else if (version.Equals(DeviceVersion.BC300_CZ_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_CZ_1_1;
                }
                else if (version.Equals(DeviceVersion.BC300_PL_1_1.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_PL_1_1;
                }
  
                else if (version.Equals(DeviceVersion.BC300_TH_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.BC300_TH_1_0;
                }
                else if (version.ToUpper().Equals(DeviceVersion.IOI353_AP_1_0.ToString()))
                {
                    // This branch and the next compare the upper-cased text with the enum name, so
                    // a lower-case reply for IOI353 is still accepted.
                    _deviceVersion = DeviceVersion.IOI353_AP_1_0;
                }
                else if (version.ToUpper().Equals(DeviceVersion.i35_1_0.ToString()))
                {
                    _deviceVersion = DeviceVersion.i35_1_0;
                }
            }

            // 地域コード
            try
            {
                // Splitting on '&' alone keeps "1.3" as one field. In the example arr holds BC380,
                // AP, 1.3, X and 1, giving region "X" and auth "1".
                var ss = "&".ToCharArray();
                var arr = infomation.Split(ss);
                if (arr.Length >= 4)
                {
                    // An empty fourth field makes Substring throw. The catch leaves the region
                    // empty and skips the auth read, which stays "0".
                    _regionCode = arr[3].Substring(0, 1);
                }
                if (arr.Length >= 5)
                {
                    _requestAuth = arr[4].Substring(0, 1);
                }
            }
            catch
            {
            }

            // The result depends on _deviceVersion, so it can be true from a previous parse even
            // when this reply matched nothing.
            if (_deviceVersion == DeviceVersion.VersionUnknow)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the text of a serial-number reply, or an empty string when byte 1 is not 'K'.
        /// The frame needs at least two bytes before the letter check.
        /// </summary>
        public string AnalyzeSerialNumber(byte[] data)
        {
            string result = string.Empty;
            var isStx = ((char)data[1]).ToString();
            if (isStx.Equals(CommandStringSerialNumber(_deviceVersion)))
            {
                var tmp = Encoding.Default.GetString(data);
                // Drops two characters at each end. With the layout CombineData uses, those are
                // the start byte and letter, then the end byte and checksum. A decoded string
                // under four characters makes Substring throw.
                result = tmp.Substring(2, tmp.Length - 4);
            }
            return result;
        }

        /// <summary>
        /// Tests bit 3 of byte 3. For example, 0x39 &amp; 0x08 = 0x08 gives true, and 0x31 gives
        /// false.
        /// </summary>
        public bool AnalyzeIsPersonOnEquipment(byte[] data)
        {
            return Convert.ToBoolean((data[3] & 0x08));
        }

        /// <summary>
        /// Tests bit 0 of byte 3. 0x31 gives true and 0x30 gives false.
        /// </summary>
        public bool AnalyzeHasMeasureResult(byte[] data)
        {
            return Convert.ToBoolean(data[3] & 0x01);
        }

        #region コマンド/DEVICEバージョンが対応しているか

        /// <summary>
        /// Each helper returns a fixed letter whatever the version argument, and the same letter is
        /// used both to build a request and to recognise its reply. Changing one therefore changes
        /// both sides.
        /// </summary>
        private string CommandStringDeviceState(DeviceVersion deviceVersion)
        {
            string command = string.Empty;

            command = "A";
            return command;
        }

        /// <summary>
        /// Public, unlike the other helpers, so callers outside the class can match "M" replies
        /// themselves.
        /// </summary>
        public string CommandStringMeasureResult(DeviceVersion deviceVersion)
        {
            string command = string.Empty;

            command = "M";
            return command;
        }

        private string CommandStringSerialNumber(DeviceVersion deviceVersion)
        {
            string command = string.Empty;

            command = "K";
            return command;
        }

        private string CommandStringMemberInfomation(DeviceVersion deviceVersion)
        {
            string command = string.Empty;

            command = "B";
            return command;
        }

        private string CommandStringPreviousMeasureResult(DeviceVersion deviceVersion)
        {
            string command = string.Empty;

            command = "E";
            return command;
        }

        private string CommandStringPreviousMeasureResultKid(DeviceVersion deviceVersion)
        {
            string command = string.Empty;

            command = "C";
            return command;
        }

        private string CommandStringLogo(DeviceVersion deviceVersion)
        {
            return "P";
        }

        /// <summary>
        /// Used only to recognise "J" replies in AnalyzeTransmitState.
        /// </summary>
        private string CommandStringSerialNumberWrite(DeviceVersion deviceVersion)
        {
            return "J";
        }

        private string CommandStringTimeWrite(DeviceVersion deviceVersion)
        {
            return "T";
        }

        /// <summary>
        /// Returns the same "L" that TransmitSerialNoRead writes directly.
        /// </summary>
        private string CommandStringSerialNoRead(DeviceVersion deviceVersion)
        {
            return "L";
        }

        #endregion コマンド/DEVICEバージョンが対応しているか

        /// <summary>
        /// Builds the frame 0x02, ASCII command, payload, 0x03, checksum. For command "A" with no
        /// payload the bytes are 0x02, 0x41, 0x03, and their sum 0x46 is appended as the checksum.
        /// The payload must not be null, because its Length is read.
        /// </summary>
        private byte[] CombineData(string command, byte[] data)
        {
            // An empty command gives an empty array instead of a frame with no command.
            if (command.Length == 0)
            {
                return new byte[0];
            }

            List<byte> byteBuf = new List<byte>() { 0x02 };
            byteBuf.AddRange(Encoding.ASCII.GetBytes(command));
            if (data.Length != 0)
            {
                byteBuf.AddRange(data);
            }
            byteBuf.Add(0x03);
            // The checksum covers everything before it, including the start and end bytes, and is
            // appended last.
            byteBuf.Add(CheckSumValue(byteBuf));

            return byteBuf.ToArray();
        }

        /// <summary>
        /// Adds the bytes as long, so the sum cannot overflow, then keeps only the low eight bits.
        /// A sum of 0x1A3 becomes 0xA3, and an empty list gives 0.
        /// </summary>
        public byte CheckSumValue(List<byte> byteBuf)
        {
            // Summing as long avoids int overflow on large buffers before the truncation.
            var sum = byteBuf.Sum(x => (long)x);
            return (byte)sum;
        }

        /// <summary>
        /// Computes an MSB-first CRC-16 with polynomial 0x1021 and initial value 0xFFFF, then
        /// returns only the low byte of the result.
        /// </summary>
        public byte CheckSumValue_i35(List<byte> byteBuf)
        {
            ushort checkCRC = 0xffff;
            foreach(byte words in byteBuf)
            {
                // Each byte enters the top half of the 16-bit register. The eight shifts then
                // apply the polynomial whenever the top bit is set.
                checkCRC ^= (ushort)(words << 8);
                for(int i = 0; i < 8; i++)
                {
                    if((checkCRC & 0x8000) != 0)
                    {
                        checkCRC = (ushort)((checkCRC << 1) ^ 0x1021);
                    }
                    else
                    {
                        checkCRC <<= 1;
                    }
                }
            }
            // The cast keeps the low eight bits, so the high byte of the CRC is not returned.
            return (byte)checkCRC;
        }

        /// <summary>
        /// Returns a fixed ten-byte frame. Neither the command text nor the data changes its bytes;
        /// only an empty command gives an empty array instead.
        /// </summary>
        private byte[] Call_i35_ConnectCheckResp(string command, byte[] data)
        {
            int cnt = 1;

            if (command.Length == 0)
            {
                return new byte[0];
            }

            // The list is pre-sized to ten entries, so the indexed writes below fill it without
            // Add. The cnt counter starts at 1 because index 0 already holds 0x02.
            List<byte> byteBuf = new List<byte>() { 0x02, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

            byteBuf[cnt++] = (byte)(0x07);
            byteBuf[cnt++] = (byte)(0x01);
            byteBuf[cnt++] = (byte)(0x4D);
            byteBuf[cnt++] = (byte)(0x00);
            byteBuf[cnt++] = (byte)(0x00);
            byteBuf[cnt++] = (byte)(0x01);
            byteBuf[cnt++] = (byte)(0x00);
            byteBuf[cnt++] = (byte)(0x00);
            // The last write lands at index 9 and leaves cnt at 10. Unlike CombineData, no
            // checksum byte follows the 0x03.
            byteBuf[cnt++] = (byte)(0x03);

            return byteBuf.ToArray();
        }

    }
}
