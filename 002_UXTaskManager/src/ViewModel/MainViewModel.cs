/*
 * Drives the main window: each of three commands wraps a delayed action and a callback that sets
 * Text in a TaskViewModel, then announces it on the shared TaskEvent channel. The event aggregator
 * comes from ServiceLocator and is handed to TaskManagerViewModel, which holds the tasks. The view
 * model also subscribes to TaskEvent and opens a task's popup when a TaskEnded event names a task
 * that TaskManager can find by id. The tick command goes further and publishes its own burst of
 * progress events and an end event.
 */
using System;
using System.Threading;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using TaskManager.Control;
using TaskManager.Event;
using UXTaskManager.Service;
using UXTaskManager.UI;

namespace UXTaskManager.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        #region Properties

        #region Text

        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                // Returning early on an equal value keeps bindings from receiving a change
                // notification when nothing changed.
                if (_text == value) return;

                _text = value;
                OnPropertyChanged("Text");
            }
        }

        #endregion Text

        #region StartSimpleTaskCommand

        private DelegateCommand _startSimpleTaskCommand;

        public ICommand StartSimpleTaskCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command; CanStartSimpleTask always returns true, so it stays enabled.
                return _startSimpleTaskCommand
                       ?? (_startSimpleTaskCommand
                           = new DelegateCommand(StartSimpleTask, CanStartSimpleTask));
            }
        }

        #endregion StartSimpleTaskCommand

        #region StartTickTaskCommand

        private DelegateCommand _startTickTaskCommand;

        public ICommand StartTickTaskCommand
        {
            get
            {
                return _startTickTaskCommand
                       ?? (_startTickTaskCommand
                           = new DelegateCommand(StartTickTask, CanStartTickTask));
            }
        }

        #endregion StartTickTaskCommand

        #region StartErrorTaskCommand

        private DelegateCommand _startErrorTaskCommand;

        public ICommand StartErrorTaskCommand
        {
            get
            {
                return _startErrorTaskCommand
                       ?? (_startErrorTaskCommand
                           = new DelegateCommand(StartErrorTask, CanStartErrorTask));
            }
        }

        #endregion StartErrorTaskCommand

        private readonly IEventAggregator _eventAggregator;

        public TaskManagerViewModel TaskManager { get; private set; }

        #endregion Properties

        public MainViewModel()
        {
            // Services
            _eventAggregator = (EventAggregator)ServiceLocator.Instance.GetService(typeof(IEventAggregator));

            // Task manager
            TaskManager = new TaskManagerViewModel(_eventAggregator);
            // The view model listens on the same event it publishes to, so its own ShowPopUp and
            // ProgressTask messages also arrive here and fall through the switch.
            _eventAggregator.GetEvent<TaskEvent>().Subscribe(OnTaskEventPublished);
        }

        public void OnTaskEventPublished(TaskEventArgs args)
        {
            if (args == null) return;

            // Only TaskEnded is acted on; every other type, including the EndTask that
            // StartTickTask publishes, is ignored here.
            switch (args.Type)
            {
                case TaskEventArgsType.TaskEnded:
                    ShowPopup(args.TaskId);
                    break;
            }
        }

        private void ShowPopup(string id)
        {
            TaskViewModel taskViewModel;
            // An id that TaskManager does not hold is ignored rather than treated as an error.
            if (!TaskManager.TryGetTaskById(id, out taskViewModel))
                return;
            taskViewModel.IsPopupOpen = true;
        }

        #region StartSimpleTask

        public bool CanStartSimpleTask()
        {
            return true;
        }

        public void StartSimpleTask()
        {
            // Main action
            Func<object> action = () =>
                                      {
                                          // Simulates three seconds of work; the returned true is
                                          // boxed into the object result.
                                          Thread.Sleep(3000);
                                          return true;
                                      };

            // Action after the task is done
            Action<System.Threading.Tasks.Task<object>> ok = res =>
                            {
                                Text = "Ok";
                            };

            var task = new TaskViewModel("Simple task !", action, ok);
            if (_eventAggregator != null)
                _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.ShowPopUp, task));
        }

        #endregion StartSimpleTask

        #region StartTickTask

        public bool CanStartTickTask()
        {
            return true;
        }

        public void StartTickTask()
        {
            if (_eventAggregator == null) return;

            // Here the actions are attached after construction, whereas the other two commands
            // pass them to the constructor.
            var task = new TaskViewModel("Tick task !", null, null, null, false);

            // Action to execute
            Func<object> action = () =>
                                      {
                                          Thread.Sleep(250);
                                          return true;
                                      };

            // Action after the task is done
            Action<System.Threading.Tasks.Task<object>> ok = res =>
                            {
                                Text = "Ok";
                            };

            task.BeginAction = action;
            task.EndAction = ok;

            _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.ShowPopUp, task));

            // The progress events are published back to back with no delay, independently of the
            // 250 ms action.
            const int count = 50;
            for (int i = 0; i < count; i++)
            {
                // Multiplying before dividing keeps integer precision: with count 50, i = 1 gives
                // 100 / 50 = 2 and i = 49 gives 98, so the loop never reports 100; dividing first
                // would yield 0 at every step.
                _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.ProgressTask, task.Id, (i * 100) / count));
            }
            // The id ties this end message to the task announced by the ShowPopUp event above.
            _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.EndTask, task.Id));
        }
        
        #endregion StartTickTask

        #region StartErrorTask

        public bool CanStartErrorTask()
        {
            return true;
        }

        public void StartErrorTask()
        {
            // Main action
            Func<object> action = () =>
                                      {
                                          Thread.Sleep(1500);
                                          // The action always throws after 1.5 seconds instead of
                                          // returning a value, so no result ever reaches the
                                          // object return type.
                                          throw new Exception("BOOM !");
                                      };

            // Action after the task is done
            Action<System.Threading.Tasks.Task<object>> ok = res =>
                            {
                                Text = "Ok";
                            };

            var task = new TaskViewModel("Error task !", action, ok);
            if (_eventAggregator != null)
                _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.ShowPopUp, task));
        }

        #endregion StartErrorTask

    }
}
