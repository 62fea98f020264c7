/*
 * Base for view models that raises PropertyChanged by name, reading the handler into a local first
 * so an unsubscribe between check and call cannot null it.
 */
using System.ComponentModel;

namespace UXTaskManager.UI
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
