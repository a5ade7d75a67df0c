/*
 * Reads the saved general settings once, in the constructor, into bindable properties and lists
 * for the general settings page. Language tags become display names through a fixed map, ID-length
 * choices are built as strings, and radio-button pairs are derived from stored values. Member-list
 * column settings are turned from resource keys into display text, with a reverse lookup table for
 * saving. After construction nothing reads Settings again, and the setters only update fields and
 * raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Braledor.Manager.Properties;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;

    /// <summary>
    /// 일반 설정 화면의 뷰 모델.
    /// 저장된 설정(언어, 단위, ID 길이, 나이, 자동 인쇄, 혈압 기준, 회원 목록 개수, 회원 목록 열)을 화면 값으로 읽는다.
    /// 저장은 SettingGeneralView 가 한다.
    /// </summary>
    public class SettingGeneralViewModel : ViewModelBase
    {
        private string _language;
        private bool _isKgCm;
        private int _lengthIDIndex;
        private bool _isAgeFull;
        private bool _isAgeGeneral;
        private bool _isAutoPrintYes;
        private bool _isAutoPrintNo;
        private bool _isWHO;
        private bool _isJNC7;
        private int _memberListSelectCount;
        private string _columnItem;
        private string _selectedColumnItem;

        public SettingGeneralViewModel()
        {
            // 언어 태그 -> 화면 이름 (SettingGeneralView.SetLanguage 의 순서)
            var languages = new Dictionary<string, string>
            {
                { "en-US", Resources.English }, { "ko-KR", Resources.Korean }, { "de-DE", Resources.Germany },
                { "ja-JP", Resources.Japanese }, { "zh-TW", Resources.Taiwan }, { "zh-CN", Resources.Chinese },
                { "es-ES", Resources.Spanish }, { "ru-RU", Resources.Russian }, { "tr-TR", Resources.Turkish },
                { "nl-NL", Resources.Netherlands }, { "nb-NO", Resources.Norway }, { "da-DK", Resources.Denmark },
                { "sv-SE", Resources.Sweden }, { "ar-SA", Resources.Arab }, { "fi-FI", Resources.Finland },
                { "it-IT", Resources.Italian }, { "pl-PL", Resources.Polish }, { "cs-CZ", Resources.Czech },
                { "fr-FR", Resources.French }, { "vi-VN", Resources.Vietnam }, { "th-TH", Resources.Thailand },
                { "pt-PT", Resources.Portugal },
            };
            Languages = languages.Values.ToList();
            // An unknown tag leaves Language null, so no language is selected; for example,
            // "ko-KR" gives Resources.Korean.
            languages.TryGetValue(Settings.Default.LanguageTag, out _language);

            // 0 = 자리수 맞춤 없음, n = 회원 ID 를 n + 4 자리로 맞춘다 (MemberView.MemberIdInputBox_LostFocus)
            LengthIDs = new List<string> { "-" };
            // Produces "-" followed by "5" through "20" (16 values from 5). Index 0 means no
            // padding and index n means n + 4 digits; for example, index 3 is "7".
            LengthIDs.AddRange(Enumerable.Range(5, 16).Select(n => n.ToString()));

            // Only a stored Unit of 0 sets IsKgCm; any other value clears it.
            _isKgCm = Settings.Default.Unit == 0;
            _lengthIDIndex = Settings.Default.LengthIDIndex;
            // Each flag of a pair is derived on its own, so a stored value matching neither option
            // leaves both flags false. The same holds for AutoPrint and BloodPressure below, for
            // example AutoPrint 2 or Age "X".
            _isAgeFull = Settings.Default.Age == "AgeFull";
            _isAgeGeneral = Settings.Default.Age == "AgeGeneral";
            _isAutoPrintYes = Settings.Default.AutoPrint == 1;
            _isAutoPrintNo = Settings.Default.AutoPrint == 0;
            _isWHO = Settings.Default.BloodPressure == "WHO";
            _isJNC7 = Settings.Default.BloodPressure == "JNC7";
            _memberListSelectCount = Settings.Default.MemberListSelectCount;

            // 회원 목록 열: 설정에는 리소스 이름, 화면에는 그 글자
            string ColumnName(string column) => Resources.ResourceManager.GetString(column) ?? column;
            // ColumnName falls back to the key itself when no resource string exists, so an
            // unknown column is still listed and maps back to itself.
            ColumnDictionary = new Dictionary<string, string>();
            // Keys come from both the hidden and the shown lists. If two resource keys share the
            // same display text, the later one wins.
            foreach (var column in Settings.Default.ColumnList.Cast<string>().Concat(Settings.Default.ColumnSelectedList.Cast<string>()))
            {
                ColumnDictionary[ColumnName(column)] = column;
            }
            // Hidden columns are sorted by ordinal comparison of their display text, while shown
            // columns keep their stored order.
            ColumnList = new ObservableCollection<string>(Settings.Default.ColumnList.Cast<string>().Select(ColumnName).OrderBy(s => s, StringComparer.Ordinal));
            SelectedColumnCollection = new ObservableCollection<string>(Settings.Default.ColumnSelectedList.Cast<string>().Select(ColumnName));
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, with no equality check.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            RaisePropertyChanged(propertyName);
        }

        public List<string> Languages { get; }

        public List<string> LengthIDs { get; }

        /// <summary>화면 이름 -> 설정에 저장하는 열 이름</summary>
        public Dictionary<string, string> ColumnDictionary { get; }

        /// <summary>보이지 않는 열 (화면 이름, 글자 순)</summary>
        public ObservableCollection<string> ColumnList { get; }

        /// <summary>회원 목록에 보이는 열 (화면 이름)</summary>
        public ObservableCollection<string> SelectedColumnCollection { get; }

        public string Language { get => _language; set => Set(ref _language, value); }

        public bool IsKgCm { get => _isKgCm; set => Set(ref _isKgCm, value); }

        /// <summary>
        /// This is an index into LengthIDs, not a digit count.
        /// </summary>
        public int LengthIDIndex { get => _lengthIDIndex; set => Set(ref _lengthIDIndex, value); }

        public bool IsAgeFull { get => _isAgeFull; set => Set(ref _isAgeFull, value); }

        public bool IsAgeGeneral { get => _isAgeGeneral; set => Set(ref _isAgeGeneral, value); }

        public bool IsAutoPrintYes { get => _isAutoPrintYes; set => Set(ref _isAutoPrintYes, value); }

        public bool IsAutoPrintNo { get => _isAutoPrintNo; set => Set(ref _isAutoPrintNo, value); }

        public bool IsWHO { get => _isWHO; set => Set(ref _isWHO, value); }

        public bool IsJNC7 { get => _isJNC7; set => Set(ref _isJNC7, value); }

        public int MemberListSelectCount { get => _memberListSelectCount; set => Set(ref _memberListSelectCount, value); }

        /// <summary>
        /// Both hold display names; ColumnDictionary maps them back to the stored column names.
        /// </summary>
        public string ColumnItem { get => _columnItem; set => Set(ref _columnItem, value); }

        public string SelectedColumnItem { get => _selectedColumnItem; set => Set(ref _selectedColumnItem, value); }
    }
}
