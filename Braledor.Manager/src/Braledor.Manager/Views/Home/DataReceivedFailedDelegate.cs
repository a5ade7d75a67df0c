using System;

namespace Braledor.Manager.Views.Home
{
    /// <summary>장비 수신 오류를 UI 스레드에서 처리할 때 쓰는 대리자 (BraledorWindowController.DataReceivedFailed)</summary>
    public delegate void DataReceivedFailedDelegate(Exception exception);
}
