/*
 * Extends the member record with its latest measurement and measurement count. It also adds
 * display values computed on each read: gender text, age based on the current settings, and the
 * formatted date of the latest measurement.
 */
using System;
using System.Globalization;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using Common = Braledor.Util.Common;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 회원 목록 한 줄: 회원 정보와 최근 측정(MemberRecentActivityRecord), 측정 횟수.
    /// </summary>
    public class MemberAnalysisDate : Member
    {
        public MemberRecentActivity MemberRecentActivityRecord { get; set; }
        public int MemberAnalysisCount { get; set; }
        public bool IsLast { get; set; }

        /// <summary>
        /// A null Sex shows as female.
        /// </summary>
        public string Gender => Sex != null && Braledor.Io.IoCommon.IsMale(Sex) ? Properties.Resources.Male : Properties.Resources.Female;

        public int Age
        {
            get
            {
                if (string.IsNullOrEmpty(Birthday)) return 0;
                // The AgeFull setting uses GetRealAge in every language; otherwise Korean uses
                // GetAge and all other languages use GetRealAge.
                if (Settings.Default.Age.Equals("AgeFull")) return Common.GetRealAge(Birthday);
                return Settings.Default.LanguageTag == "ko-KR" ? Common.GetAge(Birthday) : Common.GetRealAge(Birthday);
            }
        }

        /// <summary>최근 측정일 (언어별 날짜 형식), 측정이 없으면 빈 글</summary>
        public string RecentActivityDate
        {
            get
            {
                string stdDate = MemberRecentActivityRecord?.StdDate;
                if (string.IsNullOrEmpty(stdDate) || stdDate.Length < 8) return string.Empty;
                // Only the first eight characters must form a yyyyMMdd date; if they don't, the
                // raw value is shown unchanged.
                if (!DateTime.TryParseExact(stdDate.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                    return stdDate;
                return Common.GetDateFormatFromLang(date, string.Empty, Settings.Default.LanguageTag);
            }
        }
    }
}
