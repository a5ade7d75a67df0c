/*
 * Holds process-wide state in static fields, plus helpers that turn device data into display or
 * export text. Most state sits in private fields reached only through Get_/Set_ pairs, while the
 * device, DICOM and phase angle fields are public and written directly. The RFID port list and the
 * protocol field-count cache can be shared across threads, so they are touched only inside a lock
 * on the collection itself. Get_DicomCsvCheck reads the embedded config resource once per protocol
 * type and reuses the cached count afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using Braledor.Api.Properties;
using Braledor.Api.RemoteDB;

namespace Braledor.Api.GLOBAL_VAR
{
    /// <summary>
    /// 프로그램 전역 상태 (장비, 지역, 소아성장, DICOM, RFID 등)
    /// </summary>
    public static class gGLOBAL_VAR
    {
        #region 장비 / DICOM / 위상각 필드
        public static bool DEVICE_ConnectCheck;
        public static string DEVICE_Hemodialysis = "0";
        public static int gGLOBAL_DOT35_MODE;

        public static string DICOM_InstanceCode = string.Empty;
        public static string DICOM_MeasurementDate = string.Empty;
        public static string DICOM_ModelCode = string.Empty;
        public static string DICOM_ModelProductCount = string.Empty;
        public static string DICOM_ModelProductDate = string.Empty;
        public static string DICOM_ModelProductMDate = string.Empty;

        /// <summary>
        /// The five phase angle boundaries are plain decimals that stay zero until something
        /// assigns them.
        /// </summary>
        public static decimal Phaseangle_BoundaryMin;
        public static decimal Phaseangle_BoundaryLow;
        public static decimal Phaseangle_BoundaryStd;
        public static decimal Phaseangle_BoundaryTop;
        public static decimal Phaseangle_BoundaryMax;
        #endregion

        private static int _prgZoneCode;
        private static int _childMonthCode;
        private static int _childLmsCode;
        private static int _childPercent;
        private static bool _appg2_2;
        private static int _deviceVer;
        private static string _deviceSerialNo = string.Empty;
        private static string _machineCode = string.Empty;
        private static string _protocolsRev = string.Empty;
        private static bool _firstLoadToDatabase;
        private static int _isExternalMode;
        private static int _garvetraAge;
        private static int _garvetraGender;
        private static bool _garvetraPlay;
        private static string _dicomResultMsg = string.Empty;
        private static string _dicomSaveFileInfo = string.Empty;
        private static string _globalStdDate = string.Empty;
        private static int _dateSearchCount;
        private static bool _rfidPortOpen;
        /// <summary>
        /// This list is only appended to or cleared, each time under a lock on the list. Being
        /// readonly keeps the lock target the same instance for the whole process.
        /// </summary>
        private static readonly List<string> _rfidPortNames = new List<string>();
        private static bool _interfaceFileFlag;
        /// <summary>
        /// Maps a protocol type to the number of field nodes configured for it. Get_DicomCsvCheck
        /// fills it lazily and nothing here ever removes entries.
        /// </summary>
        private static readonly Dictionary<string, int> _protocolFieldCount = new Dictionary<string, int>();

        #region Get_ / Set_
        public static int Get_PrgZoneCode() { return _prgZoneCode; }
        public static void Set_PrgZoneCode(int value) { _prgZoneCode = value; }

        public static int Get_ChildMonthCode() { return _childMonthCode; }
        public static void Set_ChildMonthCode(int value) { _childMonthCode = value; }

        public static int Get_ChildLmsCode() { return _childLmsCode; }
        public static void Set_ChildLmsCode(int value) { _childLmsCode = value; }

        public static int Get_ChildPercent() { return _childPercent; }
        public static void Set_ChildPercent(int value) { _childPercent = value; }

        public static bool Get_Appg2_2() { return _appg2_2; }
        public static void Set_Appg2_2(bool value) { _appg2_2 = value; }

        public static int Get_DeviceVer() { return _deviceVer; }
        public static void Set_DeviceVer(int value) { _deviceVer = value; }

        public static string Get_DeviceSerialNo() { return _deviceSerialNo; }
        /// <summary>
        /// Null becomes an empty string, so with the empty initial value Get_DeviceSerialNo never
        /// returns null; the machine code setter below follows the same rule.
        /// </summary>
        public static void Set_DeviceSerialNo(string value) { _deviceSerialNo = value ?? string.Empty; }

        public static string Get_MachineCode() { return _machineCode; }
        public static void Set_MachineCode(string value) { _machineCode = value ?? string.Empty; }

        public static void Set_ProtocolsRev(string value) { _protocolsRev = value; }

        public static bool Get_FirstLoadToDatabase() { return _firstLoadToDatabase; }
        public static void Set_FirstLoadToDatabase(bool value) { _firstLoadToDatabase = value; }

        public static int Get_IsExternalMode() { return _isExternalMode; }
        public static void Set_IsExternalMode(int value) { _isExternalMode = value; }

        public static int Get_GarvetraAge() { return _garvetraAge; }
        public static void Set_GarvetraAge(int value) { _garvetraAge = value; }

        public static int Get_GarvetraGender() { return _garvetraGender; }
        public static void Set_GarvetraGender(int value) { _garvetraGender = value; }

        public static bool Get_GarvetraPlay() { return _garvetraPlay; }
        public static void Set_GarvetraPlay(bool value) { _garvetraPlay = value; }

        public static string Get_DicomResultMsg() { return _dicomResultMsg; }
        /// <summary>
        /// Unlike the serial number and machine code setters, the DICOM setters store null as
        /// given.
        /// </summary>
        public static void Set_DicomResultMsg(string value) { _dicomResultMsg = value; }

        public static string Get_DicomSaveFileInfo() { return _dicomSaveFileInfo; }
        public static void Set_DicomSaveFileInfo(string value) { _dicomSaveFileInfo = value; }

        public static void Set_GlobalStdDate(string value) { _globalStdDate = value; }

        public static int Get_DateSearchCount() { return _dateSearchCount; }

        public static bool Get_RfidPortOpen() { return _rfidPortOpen; }
        public static void Set_RfidPortOpen(bool value) { _rfidPortOpen = value; }

        public static void Set_RfidPortName(string value) { lock (_rfidPortNames) { _rfidPortNames.Add(value); } }
        public static void Set_RfidPortNameArrayInit() { lock (_rfidPortNames) { _rfidPortNames.Clear(); } }

        public static void Set_interfaceFileFlag(bool value) { _interfaceFileFlag = value; }
        #endregion

        /// <summary>
        /// 마우스 커서 : 1 대기(Wait), 0 원래대로
        /// </summary>
        public static void Set_MouseOverrideCursor(int value)
        {
            // WPF 가 없는 곳(화면 없는 실행)에서는 커서가 없다
            if (Type.GetType("System.Windows.Application, PresentationFramework") != null)
            {
                // WPF types are referenced only inside SetWpfCursor, so when PresentationFramework
                // cannot be found the cursor change is skipped instead of failing.
                SetWpfCursor(value);
            }
        }

        /// <summary>
        /// NoInlining keeps this a separate method, so the WPF types it uses are resolved only when
        /// it is compiled for its own call, not while compiling Set_MouseOverrideCursor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetWpfCursor(int value)
        {
            // Application.Current is null outside a WPF application, which makes this a no-op.
            // Otherwise Dispatcher.Invoke runs the change on the UI thread and blocks until it is
            // done. A value of 1 sets the wait cursor, and any other value clears the override.
            Application.Current?.Dispatcher.Invoke(() => Mouse.OverrideCursor = value == 1 ? Cursors.Wait : null);
        }

        /// <summary>
        /// 프로그램 버전
        /// </summary>
        public static string Get_AqmVer()
        {
            // GetEntryAssembly can be null when there is no managed entry point, and then this
            // library's own assembly version is reported instead.
            return (Assembly.GetEntryAssembly() ?? typeof(gGLOBAL_VAR).Assembly).GetName().Version.ToString();
        }

        /// <summary>
        /// 장비 헤더(Mg, Md ...)에 해당하는 모델명
        /// </summary>
        public static string Get_ModelName(string machineCode)
        {
            // Codes not listed come back unchanged, so "Mz" returns "Mz" and null returns null.
            switch (machineCode)
            {
                case "Ma": return "BC300";
                case "Mb": return "BC510";
                case "Mc": return "BC560M";
                case "Md": return "BC560";
                case "Mf": return "BC360";
                case "Mg": return "BC380";
                case "Mh": return "BC381";
                case "Mi": return "BC380P";
                case "Mj": return "BC390";
                case "Mk": return "BC730";
                case "Mm": return "BC390a";
                case "Mn": return "BC721";
                case "Mo": return "BC390M";
                case "Mp": return "BC380PRO";
                case "Ms": return "BC380S";
                case "Mt": return "TSP3";
                case "Mv": return "BC380M";
                case "Mw": return "BC720";
                case "Mx": return "BC720M";
                default: return machineCode;
            }
        }

        /// <summary>
        /// 결과지 종류 (DICOM Instance) : 1 성인, 3 소아, 두번째 장이 있으면 +1
        /// </summary>
        public static string Get_Instance_ResultKind(int kikoKidsState, int isSecondPage)
        {
            // Any positive kikoKidsState selects 3, otherwise 1, and only isSecondPage == 1 adds
            // one. For example, (2, 1) gives "4", (0, 1) gives "2" and (0, 2) gives "1".
            return ((kikoKidsState > 0 ? 3 : 1) + (isSecondPage == 1 ? 1 : 0)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 회원번호 : 장비가 채운 뒤쪽 공백/'*' 제거
        /// </summary>
        public static string Get_userIdCharCheck(string id)
        {
            // Only trailing spaces and asterisks are removed, in any mix, so "A12 * *" becomes
            // "A12" while leading or inner ones stay. Null yields an empty string.
            return (id ?? string.Empty).TrimEnd(' ', '*');
        }

        /// <summary>
        /// DICOM CSV 항목 : 장비 결과 프로토콜에 없는 항목(index)은 "0"
        /// </summary>
        public static string Get_DicomCsvCheck(decimal value, string machineCode, int index)
        {
            // Machine codes that resolve to the same protocol type share one cache entry.
            string protocolType = RemoteAnalyzeProtocol.IsBCSeriesProtocolType(machineCode);
            int count;
            lock (_protocolFieldCount)
            {
                // On a cache miss, the embedded config XML is parsed and the child nodes of the
                // top-level element whose path attribute equals the protocol type are counted. If
                // several elements match, the last one wins. If none match, a count of 0 is
                // cached, and every later call for that type returns "0".
                if (!_protocolFieldCount.TryGetValue(protocolType, out count))
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(Resources.config);
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        if (node.Attributes?["path"]?.Value == protocolType)
                        {
                            count = node.ChildNodes.Count;
                        }
                    }
                    _protocolFieldCount[protocolType] = count;
                }
            }
            // Indexes are zero-based against the count: with 40 fields, index 39 yields the value
            // and index 40 yields "0". The invariant culture keeps a dot as the decimal separator,
            // so 1.5m is "1.5" on every locale.
            return index < count ? value.ToString(CultureInfo.InvariantCulture) : "0";
        }
    }
}
