using System;
using System.Windows.Forms;

namespace Braledor.Manager.Views.Home
{
    /// <summary>
    /// 관리자 설정 (Shift+Alt+F8): 관리자 비밀번호를 받아 장비 컨트롤러의 관리자 모드 값으로 둔다.
    /// 지원 PC 확인 (GetUserVolumnCode) 은 F9 와 같이 창을 닫은 뒤 BraledorWindow 가 한다.
    /// </summary>
    public class frmAdminSetup : Form
    {
        private readonly TextBox txtAdminPwd;

        public frmAdminSetup()
        {
            Text = "BRALEDOR Manager - Admin";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(280, 90);

            // The typed password replaces sAdminModePwd only through the OK button. Cancel or
            // closing the form leaves the previous value.
            txtAdminPwd = new TextBox { Left = 12, Top = 12, Width = 256, UseSystemPasswordChar = true };
            var btnOk = new Button { Text = "OK", Left = 112, Top = 50, Width = 75, DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = "Cancel", Left = 193, Top = 50, Width = 75, DialogResult = DialogResult.Cancel };
            btnOk.Click += BtnOk_Click;

            Controls.Add(txtAdminPwd);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            // Enter goes through BtnOk_Click because btnOk is the AcceptButton. Escape maps to
            // Cancel.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The text is stored as typed, untrimmed, even when empty.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            ((App)System.Windows.Application.Current).BraledorWindowController.sAdminModePwd = txtAdminPwd.Text;
        }
    }
}
