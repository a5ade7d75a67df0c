/*
 * Shared protocol helpers for the device link. They hold the single-byte control codes and a
 * process-wide unit mode, map a DeviceVersion to the two-character code that identifies its device
 * family, take the model part from a version's enum name, read a gender string, and test whether a
 * header code belongs to the accepted BC family. Everything is static, so the unit mode is one
 * value shared by all callers.
 */
using Braledor.Api;
using Braledor.Api.Model;

namespace Braledor.Io
{
    public class IoCommon
    {
        // 센서에서 송신 받는 값에 대한 정의        
        public const byte Stx = 0x02;
        /// <summary>
        /// Standard ASCII control codes: start and end of text, end of transmission, enquiry,
        /// acknowledge, and negative acknowledge.
        /// </summary>
        public const byte Etx = 0x03;
        public const byte Eot = 0x04;
        public const byte Enq = 0x05;
        public const byte Ack = 0x06;
        public const byte Nak = 0x15;

        // 기기 유닛 모드. 0 = KG,CM. 1 = LB. 2 = ST
        public static int UnitMode = 0;
        /// <summary>
        /// Maps each version to its family code, with several versions often sharing one code; for
        /// example, every BC720 version except BC720M and BC721 maps to "Mw". A version with no
        /// case here, including VersionUnknow, returns an empty string, which IsBCSeriesType
        /// rejects.
        /// </summary>
        public static string DeviceVersionToMachineCode(DeviceVersion deviceVersion)
        {
            switch (deviceVersion)
            {
                // Two-character family codes such as "Ms" and "Mp" are what IsBCSeriesType later
                // accepts as headers.
                case DeviceVersion.BC380S_AP_3_3:
                    return "Ms";
                case DeviceVersion.BC380PRO_AP_3_3:
                    return "Mp";
                case DeviceVersion.BC390M_AP_3_1:
                    return "Mo";
                case DeviceVersion.BC380P_AP_3_1:
                    return "Mi";
                case DeviceVersion.BC390_AP_3_1:
                    return "Mj";
                case DeviceVersion.BC390a_AP_3_3:
                    return "Mm";
                case DeviceVersion.BC390aM_AP_3_3:
                    // The "M?" returned for this version is not in the IsBCSeriesType list, so
                    // that check is false for it.
                    return "M?";
                case DeviceVersion.BC730_AP_3_2:
                    return "Mk";
                case DeviceVersion.TSP3_AP_1_0:
                case DeviceVersion.TSP3_AP_1_2:
                case DeviceVersion.TSP3_AP_2_0:
                case DeviceVersion.TSP3_AP_2_2:
                    return "Mt";
                case DeviceVersion.BC720_AP_1_0:
                case DeviceVersion.BC720_AP_1_2:
                case DeviceVersion.BC720_AP_1_3:
                case DeviceVersion.BC720_AP_1_4:
                case DeviceVersion.BC720C_AP_1_3:
                case DeviceVersion.BC720C_AP_1_4:
                case DeviceVersion.BC720_AP_2_0:
                case DeviceVersion.BC720_AP_2_2:
                case DeviceVersion.BC720_AP_2_3:
                case DeviceVersion.BC720_AP_2_4:
                case DeviceVersion.BC720_KR_1_0:
                case DeviceVersion.BC720_KR_2_0:
                case DeviceVersion.BC720_EN_1_0:
                case DeviceVersion.BC720_EN_1_1:
                case DeviceVersion.BC720_DE_1_0:
                case DeviceVersion.BC720_JP_1_0:
                case DeviceVersion.BC720_TR_1_0:
                case DeviceVersion.BC720_TR_2_0:
                    return "Mw";
                case DeviceVersion.BC720M_AP_1_0:
                    return "Mx";
                case DeviceVersion.BC721_AP_1_4:
                    return "Mn";
                // These BC560 versions share "Md", and the two BC560M versions below share "Mc".
                case DeviceVersion.BC560_KR_1_2:
                case DeviceVersion.BC560_ML_1_2:
                case DeviceVersion.BC560_EN_1_2:
                case DeviceVersion.BC560_CN_1_2:
                case DeviceVersion.BC560_CN_1_12:
                case DeviceVersion.BC560_CN_1_13:
                    return "Md";
                case DeviceVersion.BC560M_JP_1_0:
                case DeviceVersion.BC560M_JP_1_1:
                    return "Mc";
                case DeviceVersion.BC510_KR_1_0:
                case DeviceVersion.BC510_KR_2_0:
                case DeviceVersion.BC510_EN_1_0:
                case DeviceVersion.BC510_EN_1_1:
                case DeviceVersion.BC510_DE_1_0:
                case DeviceVersion.BC510_TR_1_0:
                case DeviceVersion.BC510_RU_1_0:
                case DeviceVersion.BC510_EN_2_0:
                case DeviceVersion.BC510_TR_2_0:
                case DeviceVersion.BC510_RU_2_0:
                    return "Mb";
                // BC382_AP_1_3 is grouped with the BC380 versions and shares their code.
                case DeviceVersion.BC380_AP_1_0:
                case DeviceVersion.BC380_AP_1_2:
                case DeviceVersion.BC380_AP_1_3:
                case DeviceVersion.BC380_AP_1_4:
                case DeviceVersion.BC380_AP_1_6:
                case DeviceVersion.BC380_AP_2_0:
                case DeviceVersion.BC380_AP_2_2:
                case DeviceVersion.BC380_AP_2_3:
                case DeviceVersion.BC380_AP_2_4:
                case DeviceVersion.BC380_KR_1_0:
                case DeviceVersion.BC380_EN_1_0:
                case DeviceVersion.BC380_DE_1_0:
                case DeviceVersion.BC380_JP_1_0:
                case DeviceVersion.BC380_CN_1_3:
                case DeviceVersion.BC382_AP_1_3:
                    return "Mg";
                case DeviceVersion.BC381_AP_1_0:
                case DeviceVersion.BC381_AP_1_2:
                case DeviceVersion.BC381_AP_1_3:
                    return "Mh";
                case DeviceVersion.BC380M_AP_1_0:
                    return "Mv";
                case DeviceVersion.BC360_AP_1_0:
                case DeviceVersion.BC360_AP_1_2:
                case DeviceVersion.BC360_AP_2_0:
                case DeviceVersion.BC360_AP_2_2:
                case DeviceVersion.BC360_KR_1_0:
                case DeviceVersion.BC360_KR_2_0:
                case DeviceVersion.BC360_EN_1_0:
                case DeviceVersion.BC360_EN_1_1:
                case DeviceVersion.BC360_DE_1_0:
                case DeviceVersion.BC360_JP_1_0:
                case DeviceVersion.BC360_TR_1_0:
                case DeviceVersion.BC360_TR_2_0:
                    return "Mf";
                case DeviceVersion.BC300_AP_1_0:
                case DeviceVersion.BC300_AP_1_2:
                case DeviceVersion.BC300_AP_2_0:
                case DeviceVersion.BC300_AP_2_2:
                case DeviceVersion.BC300_KR_1_0:
                case DeviceVersion.BC300_KR_2_0:
                case DeviceVersion.BC300_EN_1_0:
                case DeviceVersion.BC300_EN_1_1:
                case DeviceVersion.BC300_DE_1_0:
                case DeviceVersion.BC300_JP_1_0:
                case DeviceVersion.BC300_TW_1_0:
                case DeviceVersion.BC300_TW_1_1:
                case DeviceVersion.BC300_IT_1_0:
                case DeviceVersion.BC300_IT_2_0:
                case DeviceVersion.BC300_CZ_1_1:
                case DeviceVersion.BC300_PL_1_1:
                case DeviceVersion.BC300_TH_1_0:
                // IOI353_AP_1_0 shares "Ma" with the BC300 versions.
                case DeviceVersion.IOI353_AP_1_0:
                    return "Ma";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the enum name up to its first underscore, so BC720_AP_1_0 gives "BC720".
        /// VersionUnknow is handled first because it has no underscore, and without one IndexOf
        /// returns -1, which makes Substring throw.
        /// </summary>
        public static string GetDeviceName(DeviceVersion deviceVersion)
        {
            if (deviceVersion == DeviceVersion.VersionUnknow)
                return string.Empty;

            string name = deviceVersion.ToString();
            return name.Substring(0, name.IndexOf('_'));
        }

        /// <summary>
        /// True for "male" in any letter case or for "1"; any other text, including "0" and
        /// "female", gives false. A null gender throws.
        /// </summary>
        public static bool IsMale(string gender)
        {
            if (gender.ToLower().Equals("male") || gender.Equals("1"))
                return true;
            return false;
        }

        /// <summary>
        /// Accepts exactly 20 header codes. These include "Me", which DeviceVersionToMachineCode
        /// never returns, but not that method's "M?". Matching is exact and case-sensitive.
        /// </summary>
        public static bool IsBCSeriesType(string sHeader)
        {
            if (sHeader == "Ma" || sHeader == "Mf" || sHeader == "Mg" || sHeader == "Mh" || sHeader == "Mv"
                || sHeader == "Mb" || sHeader == "Md" || sHeader == "Mc" || sHeader == "Mw" || sHeader == "Mx" || sHeader == "Mt"
                || sHeader == "Mi" || sHeader == "Mj" || sHeader == "Mo" || sHeader == "Mk"
                || sHeader == "Me" || sHeader == "Ms" || sHeader == "Mp" || sHeader == "Mm" || sHeader == "Mn"
                )
                return true;
            else
                return false;
        }
    }
}
