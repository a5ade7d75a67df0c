/*
 * Lets a view bind to a PasswordBox's text through an attached Password property and copies
 * changes in both directions. A per-box IsUpdating flag marks a copy in progress, so the change
 * event that the copy itself triggers is ignored instead of looping.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Braledor.Theme
{
    /// <summary>
    /// PasswordBox.Password 는 바인딩할 수 없으므로 첨부 속성 Password 로 바인딩(검증 규칙 포함)한다.
    /// </summary>
    public static class PasswordHelper
    {
        /// <summary>
        /// Two-way by default, so typed text flows back to the source without Mode being set.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordHelper),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordPropertyChanged));

        private static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordHelper));

        /// <summary>
        /// Runs once before PasswordHelper is first used. From then on, every PasswordBox in the
        /// application raises PasswordBox_PasswordChanged.
        /// </summary>
        static PasswordHelper()
        {
            // 바인딩 값이 바뀌지 않았어도 입력한 비밀번호가 바인딩으로 넘어가도록 모든 PasswordBox 에 건다.
            EventManager.RegisterClassHandler(typeof(PasswordBox), PasswordBox.PasswordChangedEvent, new RoutedEventHandler(PasswordBox_PasswordChanged));
        }

        public static string GetPassword(DependencyObject d) => (string)d.GetValue(PasswordProperty);

        public static void SetPassword(DependencyObject d, string value) => d.SetValue(PasswordProperty, value);

        private static void OnPasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is PasswordBox passwordBox))
            {
                return;
            }

            if (!(bool)passwordBox.GetValue(IsUpdatingProperty))
            {
                passwordBox.SetValue(IsUpdatingProperty, true);
                // A null value from the source is shown as an empty box.
                passwordBox.Password = (string)e.NewValue ?? string.Empty;
                passwordBox.SetValue(IsUpdatingProperty, false);
            }
        }

        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            // Boxes with no binding on the attached property are left alone, and a change caused
            // by OnPasswordPropertyChanged is not copied back.
            if ((bool)passwordBox.GetValue(IsUpdatingProperty) || !BindingOperations.IsDataBound(passwordBox, PasswordProperty))
            {
                return;
            }

            passwordBox.SetValue(IsUpdatingProperty, true);
            SetPassword(passwordBox, passwordBox.Password);
            passwordBox.SetValue(IsUpdatingProperty, false);
        }
    }
}
