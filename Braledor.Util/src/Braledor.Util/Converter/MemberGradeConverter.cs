using System;
using System.Globalization;
using System.Windows.Data;

namespace Braledor.Util.Converter
{
    /// <summary>
    /// 회원 등급(Member.Priority) 과 등급 토글 버튼(3 상태)의 IsChecked:
    /// "1" = true(1등급), "2" = null(2등급), 그 밖("0", 새 회원) = false(3등급).
    /// </summary>
    public class MemberGradeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "1": return true;
                case "2": return null;
                default: return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value maps to "2". Only false maps to "0", so both "0" and
            // unknown grades come back as "0".
            bool? isChecked = value as bool?;
            if (isChecked == true) return "1";
            if (isChecked == null) return "2";
            return "0";
        }
    }
}
