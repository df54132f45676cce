/*
 * Minimal INotifyPropertyChanged base; derived classes call RaisePropertyChanged with a name, and
 * nothing is raised without subscribers.
 */
using System.ComponentModel;

namespace Syrovio.Tools.Mvvm
{
    public abstract class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
