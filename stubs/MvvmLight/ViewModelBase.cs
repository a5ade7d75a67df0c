// Stand-in for GalaSoft.MvvmLight ViewModelBase: tells bindings which property changed; Cleanup is where a
// view model lets go of what it holds (the base holds nothing).
using System.ComponentModel;

namespace GalaSoft.MvvmLight
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void Cleanup()
        {
        }
    }
}
