/*
 * Backs the main view with two text properties, a task manager and three commands, each of which
 * builds a TaskViewModel and publishes it as an Add on TaskEvent. The aggregator is taken from the
 * ServiceLocator singleton and handed to the TaskManagerViewModel, so both sides use one event.
 * Each task gets a work delegate returning an object and an end delegate that receives the
 * finished Task<object> and writes Text. This class also subscribes to TaskEvent and opens the
 * matching task's popup on Highlight messages.
 */
using System;
using System.Windows.Input;
using TaskManager.Control;
using TaskManager.Event;
using UXTaskManager.Service;
using UXTaskManager.UI;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;

namespace UXTaskManager.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                // Equal values return early so PropertyChanged is not raised when nothing changed;
                // the name passed must match the property for bindings to refresh.
                if (_text == value) return;
                _text = value; OnPropertyChanged("Text");
            }
        }

        private string _textToCopy;
        public string TextToCopy
        {
            get { return _textToCopy; }
            set
            {
                if (_textToCopy == value) return;
                _textToCopy = value; OnPropertyChanged("TextToCopy");
            }
        }

        private DelegateCommand _startSimpleTaskCommand;
        private DelegateCommand _startTickTaskCommand;
        private DelegateCommand _startErrorTaskCommand;

        private readonly IEventAggregator _eventAggregator;

        TaskManagerViewModel _taskmanager;
        public TaskManagerViewModel TaskManager
        {
            get => _taskmanager;
            private set => _taskmanager = value;
        }

        public MainViewModel()
        {
            // Resolves the aggregator registered by ServiceLocator, so this view model and the
            // task manager share the same instance.
            _eventAggregator = (EventAggregator)ServiceLocator.Instance.GetService(typeof(IEventAggregator));

            TaskManager = new TaskManagerViewModel(_eventAggregator);
            // The subscription covers every TaskEvent, including this class's own Add
            // publications, which the handler ignores.
            _eventAggregator.GetEvent<TaskEvent>().Subscribe(OnTaskEventPublished);
        }

        #region MainView

        public void OnTaskEventPublished(TaskEventArgs args)
        {
            // Null args give a null Type, which is not Highlight, so they return here too.
            if (args?.Type != TaskEventArgsType.Highlight)
                return;

            ShowPopup(args.TaskId);
        }

        private void ShowPopup(string id)
        {
            // An id the task manager does not find leaves every popup unchanged.
            if (TaskManager.TryGetTaskById(id, out TaskViewModel tm))
            {
                tm.IsPopupOpen = true;
            }
        }
        #endregion


        #region StartSimpleTaskCommand
        public ICommand StartSimpleTaskCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command;
                // CanStartSimpleTask always returns true, so the command is always enabled.
                if (_startSimpleTaskCommand == null)
                {
                    _startSimpleTaskCommand = new DelegateCommand(StartSimpleTask, CanStartSimpleTask);
                }

                return _startSimpleTaskCommand;
            }
        }

        public bool CanStartSimpleTask()
        {
            return true;
        }

        public void StartSimpleTask()
        {
            // Copied to a local so the work delegate uses the text as it was when the command ran,
            // not later edits.
            var textToCopy = TextToCopy;

            Func<object> doit = () =>
                {
                    // Blocks whichever thread runs the delegate for 15 seconds.
                    System.Threading.Thread.Sleep(15000);
                    // Null, empty or whitespace-only text yields ":("; anything else is
                    // upper-cased with the current culture, so "abc" gives "ABC".
                    return string.IsNullOrEmpty(textToCopy) || string.IsNullOrWhiteSpace(textToCopy) ? ":(" : textToCopy.ToUpper();
                };
            Action<System.Threading.Tasks.Task<object>> enddoit = (res) =>
                {
                    // Reading Result on a faulted task rethrows its exception inside an
                    // AggregateException; a result that is not a string becomes null.
                    Text = res.Result as string;
                };

            var tm = new TaskViewModel("Simple task !", doit, enddoit);
            // Without an aggregator the task is built but never published.
            if (_eventAggregator != null)
                _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.Add, tm));
        }
        #endregion

        #region StartTickTaskCommand
        public ICommand StartTickTaskCommand
        {
            get
            {
                if (_startTickTaskCommand == null)
                {
                    _startTickTaskCommand = new DelegateCommand(StartTickTask, CanStartTickTask);
                }

                return _startTickTaskCommand;
            }
        }

        public bool CanStartTickTask()
        {
            return true;
        }

        public void StartTickTask()
        {
            if (_eventAggregator == null)
                return;

            // Built before its delegates because its Id is needed by the Progress and Remove
            // messages below; the delegates are set through properties afterwards.
            var tm = new TaskViewModel("Tick task !", null, null, null, false, true);

            Func<object> doit = () =>
              {
                  System.Threading.Thread.Sleep(250);
                  return true;
              };
            Action<System.Threading.Tasks.Task<object>> enddoit = (res) =>
              {
                  Text = "Ok";
              };

            tm.BeginAction = doit;
            tm.EndAction = enddoit;
            _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.Add, tm));

            // Progress is (i * 100) / 50 with integer division, giving 0, 2, 4 and so on up to 98
            // at i = 49, so 100 is never sent.
            var num = 50;
            for (int i = 0; i < num; i++)
            {
                // All fifty messages are published back to back within this call, with no wait
                // between them.
                _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.Progress, tm.Id, (i * 100) / num));
            }

            // Remove follows the last Progress message immediately, still within this call.
            _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.Remove, tm.Id));
        }
        #endregion

        #region StartErrorTaskCommand
        public ICommand StartErrorTaskCommand
        {
            get
            {
                if (_startErrorTaskCommand == null)
                {
                    _startErrorTaskCommand = new DelegateCommand(StartErrorTask, CanStartErrorTask);
                }

                return _startErrorTaskCommand;
            }
        }

        public bool CanStartErrorTask()
        {
            return true;
        }

        public void StartErrorTask()
        {
            Func<object> doit = () =>
            {
                // Throws after 15 seconds, so the task ends faulted with no result.
                System.Threading.Thread.Sleep(15000); throw new Exception("BOOM !");
            };
            Action<System.Threading.Tasks.Task<object>> enddoit = (res) =>
            {
                // The task is never read here, so its exception is not rethrown by this delegate.
                Text = "Ok";
            };

            var tm = new TaskViewModel("Error task !", doit, enddoit);
            if (_eventAggregator != null)
                _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.Add, tm));
        }
        #endregion
    }
}
