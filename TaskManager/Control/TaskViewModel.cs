/*
 * Holds one background task's work, its completion callbacks and the state a view binds to.
 * TaskManagerViewModel runs BeginAction and then, on its captured context, sets IsIndeterminate
 * and either Progress or Error before calling EndAction or ErrorAction; each settable state
 * property raises PropertyChanged only when its value actually changes.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TaskManager.Control
{
    /// <summary>
    /// One background task as the task manager lists it: its work, what runs when it ends, and
    /// the state the view shows.
    /// </summary>
    public class TaskViewModel : INotifyPropertyChanged
    {
        private int _progress;
        private string _error = string.Empty;
        private bool _isPopupOpen;
        private bool _isIndeterminate;

        public TaskViewModel(string name, Func<object> beginAction, Action<Task<object>> endAction,
            Action<Exception> errorAction = null, bool isIndeterminate = true, bool removeOnEnd = false)
        {
            // A new GUID per instance, so two tasks with the same name still get distinct Ids for
            // Progress and Remove lookups.
            Id = Guid.NewGuid().ToString();
            Name = name;
            BeginAction = beginAction;
            EndAction = endAction;
            ErrorAction = errorAction;
            _isIndeterminate = isIndeterminate;
            RemoveOnEnd = removeOnEnd;
        }

        public string Id { get; }

        public string Name { get; }

        /// <summary>
        /// Must not be null: Start passes it to Task.Factory.StartNew, which throws
        /// ArgumentNullException after the task is already in Tasks.
        /// </summary>
        public Func<object> BeginAction { get; set; }

        /// <summary>
        /// Runs with the finished task, only when the work succeeded.
        /// </summary>
        public Action<Task<object>> EndAction { get; set; }

        public Action<Exception> ErrorAction { get; }

        public bool RemoveOnEnd { get; }

        public int Progress
        {
            get { return _progress; }
            set
            {
                // Equal values return early, so setting Progress to 100 twice raises
                // PropertyChanged once.
                if (_progress == value) return;
                _progress = value; OnPropertyChanged("Progress");
            }
        }

        public string Error
        {
            get { return _error; }
            set
            {
                if (_error == value) return;
                _error = value; OnPropertyChanged("Error");
            }
        }

        public bool IsPopupOpen
        {
            get { return _isPopupOpen; }
            set
            {
                if (_isPopupOpen == value) return;
                _isPopupOpen = value; OnPropertyChanged("IsPopupOpen");
            }
        }

        public bool IsIndeterminate
        {
            get { return _isIndeterminate; }
            set
            {
                if (_isIndeterminate == value) return;
                _isIndeterminate = value; OnPropertyChanged("IsIndeterminate");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Raised on whichever thread sets the property; for End's changes that is the context
            // captured at Add.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
