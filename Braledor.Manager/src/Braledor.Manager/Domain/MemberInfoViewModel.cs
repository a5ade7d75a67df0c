/*
 * Backs the member add/edit form. The constructor builds the birth year and month lists and a
 * default birth date. Initailze copies an existing member into the fields and converts height and
 * weight to the unit setting. Each setter raises change notifications for its bound control. The
 * birth year, month and day setters keep the day list and chosen day valid for the month, and
 * choosing a group from the list copies it into the group name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Braledor.Api.Model;
using Braledor.Util;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    using Settings = Braledor.Manager.Properties.Settings;

    /// <summary>
    /// 회원 추가/수정 화면(MemberView)의 뷰 모델.
    /// 키/몸무게는 설정 단위(Settings.Unit : 0 = cm/kg, 1 = ft·inch/lb)의 글로 갖는다.
    /// </summary>
    public class MemberInfoViewModel : ViewModelBase
    {
        private string _memberId;
        private string _memberName;
        private int _memberBirthDayYear;
        private int _memberBirthDayMonth;
        private int _memberBirthDayDay;
        private List<int> _memberBirthDayDayList;
        /// <summary>
        /// New members default to male.
        /// </summary>
        private bool _memberGenderMale = true;
        private string _memberHeight;
        private string _memberHeightFt;
        private string _memberHeightInch;
        private string _memberGroupName;
        private List<string> _memberGroupNameList;
        private string _memberGroupNameSelected;
        private string _memberEmailAccount;
        private string _memberEmailDomain;
        private string _memberPhoneNumber;
        private string _memberGoalDay;
        private string _memberWeight;
        private string _memberWeightGoal;

        public MemberInfoViewModel()
        {
            // 101 years, from the current year back to 100 years before it, newest first.
            MemberBirthDayYearList = Enumerable.Range(DateTime.Today.Year - 100, 101).Reverse().ToList();
            MemberBirthDayMonthList = Enumerable.Range(1, 12).ToList();
            // Year and month are set through the fields first, so the day setter below already
            // finds a valid year and month; its UpdateDayList call then builds the day list, 31
            // days for January.
            _memberBirthDayYear = DateTime.Today.Year - 30;
            _memberBirthDayMonth = 1;
            MemberBirthDayDay = 1;
        }

        /// <summary>수정할 회원의 정보로 입력란을 채운다.</summary>
        public void Initailze(Member member)
        {
            // A null member leaves every field as it is.
            if (member == null) return;

            MemberId = member.IdNumber;
            MemberName = member.Name;
            // An unparseable birthday leaves the previous birth date in place.
            if (DateTime.TryParseExact(member.Birthday, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime birthday))
            {
                // Setting year, then month, then day reruns UpdateDayList each time; a day from an
                // earlier month that is too large for the new month is clamped first, then
                // overwritten by the member's day.
                MemberBirthDayYear = birthday.Year;
                MemberBirthDayMonth = birthday.Month;
                MemberBirthDayDay = birthday.Day;
            }
            // A member with no sex value is shown as male.
            MemberGenderMale = member.Sex == null || Braledor.Io.IoCommon.IsMale(member.Sex);

            // 회원 단위 -> cm/kg -> 설정 단위
            int.TryParse(member.IsKgLb, out int isKgLb);
            // If IsKgLb is not a number, isKgLb stays 0 for the conversions below.
            int unit = Settings.Default.Unit;
            decimal height = Common.ConvertCmInch(Common.ConvertInchToCm(member.Height, isKgLb), 0, unit);
            // Unit 0 fills the single height box; any other unit fills the feet and inch boxes
            // instead, and the unused box keeps its earlier text.
            if (unit == 0)
            {
                // Zero or negative results show as empty boxes rather than 0.0.
                MemberHeight = height > 0 ? height.ToString("0.0") : string.Empty;
            }
            else
            {
                MemberHeightFt = height > 0 ? Common.ConvertInchToValurFit(height).ToString() : string.Empty;
                MemberHeightInch = height > 0 ? Common.ConvertInchToValurInch(height).ToString("0.#") : string.Empty;
            }
            decimal weight = Common.ConvertKgLb(Common.ConvertKgLb(member.Weight, isKgLb), 0, unit);
            decimal goalWeight = Common.ConvertKgLb(Common.ConvertKgLb(member.GoalWeight, isKgLb), 0, unit);
            MemberWeight = weight > 0 ? weight.ToString("0.0") : string.Empty;
            MemberWeightGoal = goalWeight > 0 ? goalWeight.ToString("0.0") : string.Empty;

            MemberGroupName = member.GroupName;
            MemberPhoneNumber = member.Phone;

            // Exactly one @ splits the address into account and domain. No @ or several put the
            // whole address in the account box with an empty domain, and a null address leaves the
            // account null.
            string[] email = (member.Email ?? string.Empty).Split('@');
            MemberEmailAccount = email.Length == 2 ? email[0] : member.Email;
            MemberEmailDomain = email.Length == 2 ? email[1] : string.Empty;

            // The goal date is shown in the current culture's short date form, or empty when it is
            // not a valid yyyyMMdd value.
            MemberGoalDay = DateTime.TryParseExact(member.GoalDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime goalDate)
                ? goalDate.ToString("d", CultureInfo.CurrentCulture)
                : string.Empty;
        }

        public string MemberId { get { return _memberId; } set { _memberId = value; RaisePropertyChanged(nameof(MemberId)); } }
        public string MemberName { get { return _memberName; } set { _memberName = value; RaisePropertyChanged(nameof(MemberName)); } }

        #region 생년월일 : 월이 바뀌면 그 달의 날만 고를 수 있다
        public List<int> MemberBirthDayYearList { get; }
        public List<int> MemberBirthDayMonthList { get; }
        public List<int> MemberBirthDayDayList { get { return _memberBirthDayDayList; } private set { _memberBirthDayDayList = value; RaisePropertyChanged(nameof(MemberBirthDayDayList)); } }

        public int MemberBirthDayYear { get { return _memberBirthDayYear; } set { _memberBirthDayYear = value; RaisePropertyChanged(nameof(MemberBirthDayYear)); UpdateDayList(); } }
        public int MemberBirthDayMonth { get { return _memberBirthDayMonth; } set { _memberBirthDayMonth = value; RaisePropertyChanged(nameof(MemberBirthDayMonth)); UpdateDayList(); } }
        public int MemberBirthDayDay { get { return _memberBirthDayDay; } set { _memberBirthDayDay = value; RaisePropertyChanged(nameof(MemberBirthDayDay)); UpdateDayList(); } }

        private void UpdateDayList()
        {
            // A zero year or month, the field default, skips the update because DaysInMonth would
            // reject it.
            if (_memberBirthDayYear < 1 || _memberBirthDayMonth < 1) return;
            int days = DateTime.DaysInMonth(_memberBirthDayYear, _memberBirthDayMonth);
            // The list is rebuilt only when the month length changes, so switching between two
            // 31-day months keeps the same list.
            if (_memberBirthDayDayList == null || _memberBirthDayDayList.Count != days)
            {
                MemberBirthDayDayList = Enumerable.Range(1, days).ToList();
            }
            // Example: day 31 with the month changed to April gives 30 days, so the day becomes
            // 30; this nested set reruns UpdateDayList, which then finds nothing to change.
            if (_memberBirthDayDay > days)
            {
                MemberBirthDayDay = days;
            }
        }
        #endregion

        /// <summary>
        /// Both gender properties read the same field, so each change notifies both radio buttons.
        /// </summary>
        public bool MemberGenderMale { get { return _memberGenderMale; } set { _memberGenderMale = value; RaisePropertyChanged(nameof(MemberGenderMale)); RaisePropertyChanged(nameof(MemberGenderFemale)); } }
        public bool MemberGenderFemale { get { return !_memberGenderMale; } set { MemberGenderMale = !value; } }

        public string MemberHeight { get { return _memberHeight; } set { _memberHeight = value; RaisePropertyChanged(nameof(MemberHeight)); } }
        public string MemberHeightFt { get { return _memberHeightFt; } set { _memberHeightFt = value; RaisePropertyChanged(nameof(MemberHeightFt)); } }
        public string MemberHeightInch { get { return _memberHeightInch; } set { _memberHeightInch = value; RaisePropertyChanged(nameof(MemberHeightInch)); } }

        public string MemberWeight { get { return _memberWeight; } set { _memberWeight = value; RaisePropertyChanged(nameof(MemberWeight)); } }
        public string MemberWeightGoal { get { return _memberWeightGoal; } set { _memberWeightGoal = value; RaisePropertyChanged(nameof(MemberWeightGoal)); } }
        public string MemberGoalDay { get { return _memberGoalDay; } set { _memberGoalDay = value; RaisePropertyChanged(nameof(MemberGoalDay)); } }

        #region 그룹 : 목록에서 고르면 그룹 이름이 되고, 첫 항목(직접 입력)은 입력란을 그대로 둔다
        public string MemberGroupName { get { return _memberGroupName; } set { _memberGroupName = value; RaisePropertyChanged(nameof(MemberGroupName)); } }

        public List<string> MemberGroupNameList { get { return _memberGroupNameList; } set { _memberGroupNameList = value; RaisePropertyChanged(nameof(MemberGroupNameList)); } }

        public string MemberGroupNameSelected
        {
            get { return _memberGroupNameSelected; }
            set
            {
                _memberGroupNameSelected = value;
                RaisePropertyChanged(nameof(MemberGroupNameSelected));
                // Index 0, the direct-input entry, and values missing from the list leave the
                // typed group name unchanged; any later entry replaces it.
                if (value != null && _memberGroupNameList != null && _memberGroupNameList.IndexOf(value) > 0)
                {
                    MemberGroupName = value;
                }
            }
        }
        #endregion

        public string MemberPhoneNumber { get { return _memberPhoneNumber; } set { _memberPhoneNumber = value; RaisePropertyChanged(nameof(MemberPhoneNumber)); } }

        public string MemberEmailAccount { get { return _memberEmailAccount; } set { _memberEmailAccount = value; RaisePropertyChanged(nameof(MemberEmailAccount)); } }
        public string MemberEmailDomain { get { return _memberEmailDomain; } set { _memberEmailDomain = value; RaisePropertyChanged(nameof(MemberEmailDomain)); } }

        public BindingExpression AccoutBoxBinding { get; set; }
        public BindingExpression DomainBoxBinding { get; set; }
    }
}
