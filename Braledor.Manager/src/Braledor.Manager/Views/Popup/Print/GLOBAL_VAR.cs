using System.Collections.Generic;

namespace Braledor.Manager.Views.Popup.Print
{
    /// <summary>
    /// 인쇄 화면(PrintView)이 찾은 프린터: 설치된 프린터 수와 이름(기본 프린터가 먼저).
    /// </summary>
    public class GLOBAL_VAR
    {
        private int _printerCount;
        private readonly List<string> _printerNames = new List<string>();

        public void Set_GlobalPrinterCnt(int count)
        {
            _printerCount = count;
        }

        /// <summary>
        /// Names are appended in call order and never removed or de-duplicated, so repeated calls
        /// repeat entries.
        /// </summary>
        public void Set_GlobalPrinterName(string printerName)
        {
            _printerNames.Add(printerName);
        }
    }
}
