using System.Windows.Data;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// ID/비밀번호 찾기 화면의 뷰 모델.
    /// </summary>
    public class FindViewModel : ViewModelBase
    {
        // ID 찾기 : 센터 이름, 이메일
        public string FindName { get; set; }
        /// <summary>
        /// These auto-properties raise no PropertyChanged, so setting them in code does not update
        /// bound fields.
        /// </summary>
        public string FindEmail { get; set; }

        // 비밀번호 찾기 : 센터 ID, 이메일
        public string FindPwId { get; set; }
        public string FindPwEmail { get; set; }

        public BindingExpression FindNameBindingExpression { get; set; }
        public BindingExpression FindEmailBindingExpression { get; set; }
        public BindingExpression FindPwIdBindingExpression { get; set; }
        public BindingExpression FindPwEmailBindingExpression { get; set; }
    }
}
