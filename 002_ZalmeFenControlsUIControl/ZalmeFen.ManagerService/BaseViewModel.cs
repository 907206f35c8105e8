/*
 * Base class for view models that notify bindings. A subclass passes the changed property's name,
 * and nothing is raised when there are no subscribers.
 */
using System.ComponentModel;

namespace ZalmeFen.ManagerService
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
