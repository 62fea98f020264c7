using System.ComponentModel;

namespace UXTaskManager.UI
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the implementation of the INotifyPropertyChanged interface.
        /// </summary>
        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// If our Event does not already have listeners, 
        /// then when we try to invoke it there will be a 'null reference' exception.
        /// This method uses a thread safe mechanism that tests if there are listeners 
        /// and then invokes the event just like a normal event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the exact property name as a string; a misspelled name raises the event but
        /// bindings on that property will not refresh.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null test and the
            // call cannot cause a null reference.
            PropertyChangedEventHandler ph = PropertyChanged;
            if (ph != null)
                ph(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
