/*
 * Static helpers shared across the program. They cover kg/lb and cm/inch conversion keyed by a
 * unit code in which 1 and 3 both mean pounds, and ages and month counts from yyyyMMdd birthdays.
 * They also pick a language code from a device version or culture tag and format dates by culture.
 * Further helpers probe write access, do Base64 and DES work and load bitmaps. The growth-curve
 * tables are filled once, when the class is first used, by BuildTable from two median arrays and
 * percentile z-scores. Unit conversions truncate to one decimal rather than round.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Braledor.Api.Model;

namespace Braledor.Util
{
    /// <summary>
    /// 공용 유틸리티 (단위 변환, 나이, 날짜 형식, 언어 코드, 암호화, 소아 성장 곡선 테이블)
    /// </summary>
    public static class Common
    {
        #region 통신 제어 문자
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        #endregion

        #region [[ 단위 변환 ]]
        // 단위 : 0 = kg/cm, 1 = lb/inch (3 = lb 출력)
        private static bool IsLb(int isKgLb)
        {
            // Codes 1 and 3 count as pounds; 0 and any other value are treated as kg/cm.
            return isKgLb == 1 || isKgLb == 3;
        }

        public static decimal ConvertKgLb(decimal value, int valueType, int convertType)
        {
            // Equal codes, and pairs on the same side such as 1 and 3, fall through both branches
            // and return the value unchanged.
            if (valueType == convertType) return value;
            // Truncates rather than rounds: 70 kg × 2.2046226218 = 154.3235…, times 10 is
            // 1543.23…, truncated to 1543, giving 154.3 lb.
            if (!IsLb(valueType) && IsLb(convertType)) return Math.Truncate(value * 2.2046226218m * 10m) / 10m; // kg -> lb
            // 100 lb × 0.45359237 = 45.359…, giving 45.3 kg; converting that back gives 99.8 lb,
            // so a round trip can drift down by a tenth.
            if (IsLb(valueType) && !IsLb(convertType)) return Math.Truncate(value * 0.45359237m * 10m) / 10m;  // lb -> kg
            return value;
        }

        public static Boundary ConvertKgLb(Boundary boundary, int valueType, int convertType)
        {
            // Returns a new Boundary and leaves the one passed in unchanged; Id is copied, and
            // each of the five limits gets the same truncating conversion.
            return new Boundary
            {
                Id = boundary.Id,
                Min = ConvertKgLb(boundary.Min, valueType, convertType),
                Max = ConvertKgLb(boundary.Max, valueType, convertType),
                Low = ConvertKgLb(boundary.Low, valueType, convertType),
                Top = ConvertKgLb(boundary.Top, valueType, convertType),
                Standard = ConvertKgLb(boundary.Standard, valueType, convertType)
            };
        }

        // 장비 단위의 값을 kg 으로
        public static decimal ConvertKgLb(decimal value, int isKgLb)
        {
            // A pound code goes through (1, 0) to kg; code 0 or any non-pound code returns the
            // value as is.
            return IsLb(isKgLb) ? ConvertKgLb(value, 1, 0) : value;
        }

        public static decimal ConvertCmInch(decimal value, int valueType, int convertType)
        {
            if (valueType == convertType) return value;
            // Only codes 0 and 1 are handled; code 3 matches neither line and returns the value
            // unconverted. Example: 170 cm / 2.54 = 66.929…, giving 66.9 inch.
            if (valueType == 0 && convertType == 1) return Math.Truncate(value / 2.54m * 10m) / 10m; // cm -> inch
            // 66.9 inch × 2.54 = 169.926, giving 169.9 cm.
            if (valueType == 1 && convertType == 0) return Math.Truncate(value * 2.54m * 10m) / 10m; // inch -> cm
            return value;
        }

        // cm <-> 전체 inch (ft 는 ConvertInchToValurFit / ConvertInchToValurInch 로 나눈다)
        public static decimal ConvertCmFt(decimal value, int valueType, int convertType)
        {
            return ConvertCmInch(value, valueType, convertType);
        }

        // 장비 단위의 키를 cm 으로
        public static decimal ConvertInchToCm(decimal value, int isKgLb)
        {
            // Code 3 is routed here as (1, 0), so it does convert, even though ConvertCmInch
            // itself ignores 3.
            return IsLb(isKgLb) ? ConvertCmInch(value, 1, 0) : value;
        }

        public static int ConvertInchToValurFit(decimal inch)
        {
            // Whole feet only: 70.5 inch / 12 = 5.875, giving 5.
            return (int)Math.Truncate(inch / 12m);
        }

        public static float ConvertInchToValurInch(decimal inch)
        {
            // Keeps the fractional part: 70.5 % 12 = 10.5, so 70.5 inch reads as 5 ft 10.5 in; a
            // negative input gives a negative remainder.
            return (float)(inch % 12m); // 72.0m - 72m 은 -0.0 이 되어 "-0 in" 으로 보인다
        }

        public static string UnitStringFromIsKgLb(int isKgLb, string regionCode)
        {
            // regionCode is not read; the label depends only on the unit code.
            return IsLb(isKgLb) ? "lb" : "kg";
        }
        #endregion

        #region [[ 나이 ]]
        private static DateTime ParseBirthday(string birthday)
        {
            // Surrounding whitespace is trimmed, but the rest must be exactly yyyyMMdd or
            // ParseExact throws FormatException.
            return DateTime.ParseExact(birthday.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        // 만 나이 (측정일 기준)
        public static int GetRealAge(string birthday, string analysisDate)
        {
            // The measurement date must be twelve characters, yyyyMMddHHmm, and unlike the
            // birthday it is not trimmed.
            return RealAge(ParseBirthday(birthday), DateTime.ParseExact(analysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture));
        }

        // 만 나이 (오늘 기준)
        public static int GetRealAge(string birthday)
        {
            return RealAge(ParseBirthday(birthday), DateTime.Today);
        }

        private static int RealAge(DateTime bd, DateTime day)
        {
            int age = day.Year - bd.Year;
            // Subtracts one while the birthday is still ahead in the day's year: born on the 15th,
            // measured on the 14th of the same month 24 years later gives 24, then 23. A 29
            // February birthday counts as reached on 1 March in non-leap years.
            if (bd > day.AddYears(-age)) age--;
            return age;
        }

        // 세는 나이 (AgeGeneral)
        public static int GetAge(string birthday)
        {
            // Counts calendar years plus one, whatever the month and day, so someone born in the
            // last month of the previous year is 2.
            return DateTime.Today.Year - ParseBirthday(birthday).Year + 1;
        }

        // 만 개월 수 (측정일 기준)
        public static int GetRealMonth(string birthday, string analysisDate)
        {
            DateTime bd = ParseBirthday(birthday);
            DateTime hd = DateTime.ParseExact(analysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture);
            int months = (hd.Year - bd.Year) * 12 + hd.Month - bd.Month;
            // Removes a month whose day has not yet come: born on the 20th and measured on the 5th
            // three months later gives 3, then 2.
            if (hd.Day < bd.Day) months--;
            return months;
        }

        // 나이와 월일(MMdd)로 생년월일(yyyyMMdd)을 만든다. isGeneralAge : 세는 나이
        public static string GetMemberAgeToBirthday(int age, string monthDay, bool isGeneralAge)
        {
            // Full age is one less than counted age, so counted age adds one back: age 30 gives
            // the current year minus 30, or minus 29 when counted.
            int year = DateTime.Today.Year - age + (isGeneralAge ? 1 : 0);
            // monthDay is appended as given, with no check that it forms a valid date.
            return year.ToString("0000") + monthDay;
        }
        #endregion

        #region [[ 언어 / 버전 ]]
        /// <summary>
        /// EN is in the list, but the first check in LanguageCodeFromApVersion skips it, so an EN
        /// device falls through to the program language.
        /// </summary>
        private static readonly string[] LanguageCodes =
        {
            "CN", "CZ", "DE", "DK", "EN", "ES", "FI", "FR", "IT", "JP", "KR",
            "NL", "NO", "PL", "PT", "RU", "SA", "SE", "TH", "TR", "TW", "VN"
        };

        // ApVersion(예: KR0104)의 국가 코드. EN 장비는 프로그램 언어(LanguageTag, 예: ko-KR)를 따른다.
        public static string LanguageCodeFromApVersion(string apVersion, string languageTag)
        {
            // Takes the first two characters in upper case; a null or one-character version gives
            // an empty code, which never matches the list.
            string code = (apVersion ?? string.Empty).Length >= 2 ? apVersion.Substring(0, 2).ToUpper() : string.Empty;
            if (code != "EN" && Array.IndexOf(LanguageCodes, code) >= 0) return code;

            string region = string.Empty;
            if (!string.IsNullOrEmpty(languageTag))
            {
                string[] parts = languageTag.Split('-');
                // The last dash-separated part is the region: "ko-KR" gives "KR" and "zh-Hant-TW"
                // gives "TW". A tag without a dash, such as "ko", gives "KO", which is not listed
                // and falls back to EN.
                region = parts[parts.Length - 1].ToUpper();
            }
            if (region == "US" || region == "GB") region = "EN";
            // Example: apVersion "EN0104" with "ja-JP" gives "JP", and with "en-US" gives "EN".
            return Array.IndexOf(LanguageCodes, region) >= 0 ? region : "EN";
        }

        // ApVersion(예: KR0104) 의 마지막 두 자리 = 알고리즘 버전
        public static int GetApVersionToAlgorithmVer(string apVersion)
        {
            // Characters 4 and 5 are read as a number, so "KR0104" gives "04", which is 4. A null
            // or shorter version, or non-digits there, gives 0.
            try { return int.Parse(apVersion.Substring(4, 2)); }
            catch (Exception) { return 0; }
        }

        public static bool IsLatestVersion(string currentVersion, string latestVersion)
        {
            // When both strings parse as System.Version, they are compared part by part, so
            // "1.2.10" counts as newer than "1.2.9".
            if (Version.TryParse(currentVersion, out Version current) && Version.TryParse(latestVersion, out Version latest))
                return current >= latest;
            // If either string fails to parse, only exact ordinal equality counts as latest.
            return string.Equals(currentVersion, latestVersion);
        }

        // 언어(LanguageTag)의 날짜 형식으로. separator 가 있으면 날짜 구분자를 바꾼다.
        public static string GetDateFormatFromLang(DateTime date, string separator, string languageTag, bool isTime = false)
        {
            CultureInfo culture;
            // An unknown, malformed or null tag falls back to the invariant culture, whose short
            // date pattern is MM/dd/yyyy.
            try { culture = new CultureInfo(languageTag); }
            catch (Exception) { culture = CultureInfo.InvariantCulture; }

            // The invariant culture's format is read-only, so on the fallback path setting
            // DateSeparator would throw without this clone; the clone also leaves the culture's
            // own format untouched.
            DateTimeFormatInfo format = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
            if (!string.IsNullOrEmpty(separator)) format.DateSeparator = separator;

            // A '/' in the pattern stands for DateSeparator, so en-US "M/d/yyyy" with "." prints
            // as M.d.yyyy. A culture whose pattern uses a literal '-' or '.' is not affected by
            // the separator.
            string pattern = format.ShortDatePattern + (isTime ? " " + format.ShortTimePattern : string.Empty);
            return date.ToString(pattern, format);
        }

        public static string GenderString(string gender)
        {
            // The match is case-sensitive, so anything else, including null, "m" or "0", reads as
            // Female.
            return gender == "male" || gender == "1" || gender == "M" ? "Male" : "Female";
        }
        #endregion

        #region [[ 문자열 / 파일 / 암호화 ]]
        // 날짜 문자열의 구분자 제거 (1990-01-31 -> 19900131)
        public static string Call_StringReplace(string value)
        {
            // Only dashes, slashes, dots and spaces are removed; colons and other characters stay.
            return value.Replace("-", string.Empty).Replace("/", string.Empty).Replace(".", string.Empty).Replace(" ", string.Empty);
        }

        public static bool CheckWritablePermission(string path, ref string errorText)
        {
            try
            {
                // A missing folder returns false and leaves errorText as the caller set it.
                if (!Directory.Exists(path)) return false;
                // Creating and deleting an empty file with a random name checks both rights
                // without touching existing files; a failure in either step lands in the catch
                // with its message.
                string testFile = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(testFile, string.Empty);
                File.Delete(testFile);
                return true;
            }
            catch (Exception ex)
            {
                errorText = ex.Message;
                return false;
            }
        }

        public static string Base64Encoding(string text)
        {
            // The text is encoded as UTF-8 first, so a non-ASCII character becomes more than one
            // byte before Base64.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        // Base64 의 DES(CBC, IV = 키) 암호문을 푼다.
        public static string DESDecrypt(string source, string key)
        {
            using (DES des = DES.Create())
            {
                // The key's ASCII bytes serve as both key and IV, so the key must be eight ASCII
                // characters; DES rejects any other length with an exception.
                des.Key = Encoding.ASCII.GetBytes(key);
                des.IV = Encoding.ASCII.GetBytes(key);
                // Invalid Base64 throws FormatException. A wrong key usually makes
                // TransformFinalBlock throw CryptographicException when it strips the default
                // PKCS7 padding. Neither is caught here.
                byte[] data = Convert.FromBase64String(source);
                using (ICryptoTransform decryptor = des.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }
        #endregion

        #region [[ 이미지 ]]
        public static Bitmap LoadBitmap(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) return null;
                using (var stream = new MemoryStream(File.ReadAllBytes(fileName)))
                {
                    using (var image = new Bitmap(stream))
                    {
                        // Copying the decoded image into a new Bitmap means the result depends on
                        // neither the file nor the stream, both of which are released here. A
                        // missing file or any load error returns null.
                        return new Bitmap(image);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static Bitmap ResizeBitmap(Bitmap source, Size size)
        {
            // Scales the image into a new Bitmap of the given size; the source is not disposed
            // here.
            return new Bitmap(source, size);
        }
        #endregion

        #region [[ 소아 성장 곡선 테이블 ]]
        // [성별(0 남, 1 여), 백분위(3,10,25,50,75,90,97), 나이] 값 x100 (cm, kg, kg/m2).
        // 결과지의 곡선 이름대로 KOR 연령별 테이블은 1,10,25,50,75,90,99, ENG 테이블은 3,15,25,50,75,85,97.
        // 연령별 테이블 : 인덱스 n = (n + 1)세, MONTH 테이블 : 인덱스 n = n세.
        // WHO 성장 기준의 중앙값과 일정 변동계수로 만든 곡선 (국가별 원표 없음).
        private static readonly double[] Percentile_Z = { -1.881, -1.2816, -0.6745, 0, 0.6745, 1.2816, 1.881 };
        /// <summary>
        /// Standard normal quantiles: ±2.3263 is the 1st/99th percentile, ±1.2816 the 10th/90th and
        /// ±0.6745 the 25th/75th; ±1.881 in the default set is the 3rd/97th.
        /// </summary>
        private static readonly double[] Percentile_Z_KOR = { -2.3263, -1.2816, -0.6745, 0, 0.6745, 1.2816, 2.3263 };
        /// <summary>
        /// Uses ±1.0364 for the 15th/85th percentile in place of the 10th/90th.
        /// </summary>
        private static readonly double[] Percentile_Z_ENG = { -1.881, -1.0364, -0.6745, 0, 0.6745, 1.0364, 1.881 };

        /// <summary>
        /// Median height in cm by gender row (0 male, 1 female) and age column 0 to 19; column 19
        /// is the oldest age available.
        /// </summary>
        private static readonly double[,] Height_Median =
        {
            { 49.9, 75.7, 87.1, 96.1, 103.3, 110.0, 116.0, 121.7, 127.3, 132.6, 137.8, 143.1, 149.1, 156.0, 163.2, 169.0, 172.9, 175.2, 176.1, 176.5 },
            { 49.1, 74.0, 85.7, 95.1, 102.7, 109.4, 115.1, 120.8, 126.6, 132.5, 138.6, 144.8, 151.2, 156.4, 159.8, 161.7, 162.5, 162.9, 163.1, 163.2 }
        };

        /// <summary>
        /// Median weight in kg, laid out like Height_Median and read with the same indices.
        /// </summary>
        private static readonly double[,] Weight_Median =
        {
            { 3.3, 9.6, 12.2, 14.3, 16.3, 18.3, 20.5, 22.9, 25.4, 28.1, 31.2, 35.6, 40.5, 45.8, 51.2, 56.0, 60.0, 63.0, 65.5, 67.0 },
            { 3.2, 8.9, 11.5, 13.9, 16.1, 18.2, 20.2, 22.4, 25.0, 28.2, 31.9, 36.0, 41.0, 45.5, 49.0, 51.5, 53.0, 54.0, 55.0, 55.5 }
        };

        // kind : 0 키, 1 몸무게, 2 BMI
        private static int[,,] BuildTable(int kind, int firstAge, int minAge, int ageCount, double[] percentileZ = null)
        {
            percentileZ = percentileZ ?? Percentile_Z;
            var table = new int[2, percentileZ.Length, ageCount];
            for (int g = 0; g < 2; g++)
            {
                for (int p = 0; p < percentileZ.Length; p++)
                {
                    for (int n = 0; n < ageCount; n++)
                    {
                        // Column n holds age firstAge + n, capped at the last median column: with
                        // firstAge 1 and 20 columns, column 19 would be age 20, so it reuses age
                        // 19.
                        int age = Math.Min(firstAge + n, Height_Median.GetLength(1) - 1);
                        // Skipped columns keep 0. With firstAge 1, ENG (minAge 5) leaves columns 0
                        // to 3 at 0; with firstAge 0, minAge 1 leaves column 0 at 0.
                        if (age < minAge) continue;

                        double h = Height_Median[g, age], w = Weight_Median[g, age], z = percentileZ[p];
                        // Height spreads linearly at 4.3% of the median per z; weight and BMI
                        // spread log-normally. Example: boys aged 10 at z 1.2816 give 137.8 ×
                        // 1.0551 = 145.39 cm. The BMI line's h / 100 * h / 100 equals (h/100)², so
                        // 31.2 / 1.8989 = 16.43.
                        double value = kind == 0 ? h * (1 + 0.043 * z)
                                     : kind == 1 ? w * Math.Exp(0.15 * z)
                                     : w / (h / 100 * h / 100) * Math.Exp(0.11 * z);
                        // Stored in hundredths with Math.Round's default round-half-to-even, so
                        // 145.39 cm becomes 14539 and 16.43 becomes 1643.
                        table[g, p, n] = (int)Math.Round(value * 100);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Static initialisers run in textual order, so the z arrays and median arrays must stay
        /// above these fields; built before them, BuildTable would read null arrays and the type
        /// would fail to initialise.
        /// </summary>
        public static readonly int[,,] HEIGHT_TABLE_KOR = BuildTable(0, 1, 1, 20, Percentile_Z_KOR);
        public static readonly int[,,] WEIGHT_TABLE_KOR = BuildTable(1, 1, 1, 20, Percentile_Z_KOR);
        /// <summary>
        /// JPN, TW and CN use the same arguments and the default z set, so their tables hold equal
        /// values.
        /// </summary>
        public static readonly int[,,] HEIGHT_TABLE_JPN = BuildTable(0, 1, 1, 20);
        public static readonly int[,,] WEIGHT_TABLE_JPN = BuildTable(1, 1, 1, 20);
        public static readonly int[,,] HEIGHT_TABLE_TW = BuildTable(0, 1, 1, 20);
        public static readonly int[,,] WEIGHT_TABLE_TW = BuildTable(1, 1, 1, 20);
        public static readonly int[,,] HEIGHT_TABLE_CN = BuildTable(0, 1, 1, 20);
        public static readonly int[,,] WEIGHT_TABLE_CN = BuildTable(1, 1, 1, 20);
        public static readonly int[,,] HEIGHT_TABLE_ENG = BuildTable(0, 1, 5, 20, Percentile_Z_ENG);
        public static readonly int[,,] WEIGHT_TABLE_ENG = BuildTable(1, 1, 5, 20, Percentile_Z_ENG);

        /// <summary>
        /// Month tables start at age 0, and minAge 1 leaves that column at 0. KOR, JP and CN are
        /// built with the same arguments and hold equal values.
        /// </summary>
        public static readonly int[,,] HEIGHT_TABLE_MONTH_KOR = BuildTable(0, 0, 1, 20);
        public static readonly int[,,] WEIGHT_TABLE_MONTH_KOR = BuildTable(1, 0, 1, 20);
        /// <summary>
        /// The BMI month tables leave ages 0 and 1 at 0 (minAge 2), and the WHO month tables leave
        /// ages 0 to 4 at 0 (minAge 5).
        /// </summary>
        public static readonly int[,,] BMI_TABLE_MONTH_KOR = BuildTable(2, 0, 2, 20);
        public static readonly int[,,] HEIGHT_TABLE_MONTH_JP = BuildTable(0, 0, 1, 20);
        public static readonly int[,,] WEIGHT_TABLE_MONTH_JP = BuildTable(1, 0, 1, 20);
        public static readonly int[,,] BMI_TABLE_MONTH_JP = BuildTable(2, 0, 2, 20);
        public static readonly int[,,] HEIGHT_TABLE_MONTH_CN = BuildTable(0, 0, 1, 20);
        public static readonly int[,,] WEIGHT_TABLE_MONTH_CN = BuildTable(1, 0, 1, 20);
        public static readonly int[,,] BMI_TABLE_MONTH_CN = BuildTable(2, 0, 2, 20);
        public static readonly int[,,] HEIGHT_TABLE_MONTH_WHO = BuildTable(0, 0, 5, 20);
        public static readonly int[,,] WEIGHT_TABLE_MONTH_WHO = BuildTable(1, 0, 5, 20);
        public static readonly int[,,] BMI_TABLE_MONTH_WHO = BuildTable(2, 0, 5, 20);
        #endregion
    }
}
