// Stand-in for GalaSoft.MvvmLight.Threading DispatcherHelper: runs an action on the UI thread that called
// Initialize, at once when already on it, else queued to that thread's dispatcher.
using System;
using System.Windows.Threading;

namespace GalaSoft.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; private set; }

        public static void Initialize()
        {
            if (UIDispatcher == null) UIDispatcher = Dispatcher.CurrentDispatcher;
        }

        public static void CheckBeginInvokeOnUI(Action action)
        {
            if (action == null) return;
            if (UIDispatcher == null)
                throw new InvalidOperationException("DispatcherHelper.Initialize must be called on the UI thread first.");

            if (UIDispatcher.CheckAccess()) action();
            else UIDispatcher.BeginInvoke(action);
        }
    }
}
