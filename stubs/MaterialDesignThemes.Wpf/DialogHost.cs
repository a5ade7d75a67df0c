// Stand-in for MaterialDesignThemes.Wpf DialogHost and its event arguments: a host shows its DialogContent over
// its own content while IsOpen; hosts register by Identifier while loaded, so that DialogHost.Show opens the
// dialog in the host it names and ends with the parameter the dialog was closed with (CloseDialogCommand).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf
{
    public delegate void DialogOpenedEventHandler(object sender, DialogOpenedEventArgs eventArgs);

    public delegate void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs);

    public class DialogOpenedEventArgs : EventArgs
    {
    }

    public class DialogClosingEventArgs : EventArgs
    {
        public DialogClosingEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        /// <summary>The CommandParameter of the close command (null when closed otherwise).</summary>
        public object Parameter { get; }

        internal bool IsCancelled { get; private set; }

        /// <summary>Keeps the dialog open.</summary>
        public void Cancel()
        {
            IsCancelled = true;
        }
    }

    public class DialogHost : ContentControl
    {
        /// <summary>Closes the nearest open host above the command source, with the command parameter.</summary>
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand("CloseDialog", typeof(DialogHost));

        public static readonly DependencyProperty IdentifierProperty = DependencyProperty.Register(
            nameof(Identifier), typeof(object), typeof(DialogHost));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(DialogHost),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        public static readonly DependencyProperty DialogContentProperty = DependencyProperty.Register(
            nameof(DialogContent), typeof(object), typeof(DialogHost));

        private static readonly List<DialogHost> LoadedInstances = new List<DialogHost>();

        private TaskCompletionSource<object> _showTask;
        private DialogClosingEventHandler _closingHandler;
        private object _closeParameter;

        static DialogHost()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogHost), new FrameworkPropertyMetadata(typeof(DialogHost)));
        }

        public DialogHost()
        {
            Loaded += (sender, e) =>
            {
                if (!LoadedInstances.Contains(this)) LoadedInstances.Add(this);
            };
            Unloaded += (sender, e) => LoadedInstances.Remove(this);
            CommandBindings.Add(new CommandBinding(CloseDialogCommand,
                (sender, e) => Close(e.Parameter),
                (sender, e) => e.CanExecute = IsOpen));
        }

        public object Identifier
        {
            get { return GetValue(IdentifierProperty); }
            set { SetValue(IdentifierProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public object DialogContent
        {
            get { return GetValue(DialogContentProperty); }
            set { SetValue(DialogContentProperty, value); }
        }

        public static Task<object> Show(object content, object dialogIdentifier)
        {
            return Show(content, dialogIdentifier, null, null);
        }

        public static Task<object> Show(object content, object dialogIdentifier, DialogClosingEventHandler closingEventHandler)
        {
            return Show(content, dialogIdentifier, null, closingEventHandler);
        }

        public static Task<object> Show(object content, object dialogIdentifier,
            DialogOpenedEventHandler openedEventHandler, DialogClosingEventHandler closingEventHandler)
        {
            var hosts = LoadedInstances.Where(h => Equals(h.Identifier, dialogIdentifier)).ToList();
            if (hosts.Count == 0)
                throw new InvalidOperationException("No loaded DialogHost has the Identifier '" + dialogIdentifier + "'.");
            if (hosts.Count > 1)
                throw new InvalidOperationException("More than one loaded DialogHost has the Identifier '" + dialogIdentifier + "'.");

            var host = hosts[0];
            if (host.IsOpen)
                throw new InvalidOperationException("DialogHost '" + dialogIdentifier + "' is already open.");

            host._showTask = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            host._closingHandler = closingEventHandler;
            host.DialogContent = content;
            host.IsOpen = true;
            // the keyboard goes to the dialog, as the content behind it is out of reach
            host.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                (content as UIElement)?.MoveFocus(new TraversalRequest(FocusNavigationDirection.First))));
            openedEventHandler?.Invoke(host, new DialogOpenedEventArgs());
            return host._showTask.Task;
        }

        private void Close(object parameter)
        {
            var args = new DialogClosingEventArgs(parameter);
            _closingHandler?.Invoke(this, args);
            if (args.IsCancelled) return;

            // Not cancelled: the host closes, whatever the handler opened meanwhile; the Show of that dialog ends now
            // with this parameter (the program reopens the host with IsOpen = true after such an awaited Show).
            _closeParameter = parameter;
            IsOpen = false;
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (DialogHost)d;
            if ((bool)e.NewValue)
                return;

            // Closed by the command or by IsOpen = false: the Show that opened it ends now.
            var task = host._showTask;
            var result = host._closeParameter;
            host._showTask = null;
            host._closingHandler = null;
            host._closeParameter = null;
            task?.TrySetResult(result);
        }
    }
}
