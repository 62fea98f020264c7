/*
 * Listens on the aggregator's TaskEvent: Add lists the task and runs its BeginAction on the thread
 * pool, Progress and Remove find the task by Id, and other kinds are ignored. When the work
 * finishes, End runs on the context captured at Add, records the result or error, publishes
 * Highlight and drops RemoveOnEnd tasks.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Events;
using TaskManager.Event;

namespace TaskManager.Control
{
    /// <summary>
    /// Runs the tasks published on TaskEvent and keeps the list the task manager view shows.
    /// </summary>
    public class TaskManagerViewModel
    {
        private readonly IEventAggregator _eventAggregator;

        public TaskManagerViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<TaskEvent>().Subscribe(OnTaskEventPublished);
        }

        public ObservableCollection<TaskViewModel> Tasks { get; } = new ObservableCollection<TaskViewModel>();

        public bool TryGetTaskById(string id, out TaskViewModel task)
        {
            task = Tasks.FirstOrDefault(t => t.Id == id);
            return task != null;
        }

        private void OnTaskEventPublished(TaskEventArgs args)
        {
            TaskViewModel task;
            switch (args.Type)
            {
                case TaskEventArgsType.Add:
                    Start(args.Task);
                    break;
                case TaskEventArgsType.Progress:
                    if (TryGetTaskById(args.TaskId, out task))
                        task.Progress = args.Progress;
                    break;
                case TaskEventArgsType.Remove:
                    if (TryGetTaskById(args.TaskId, out task))
                        Tasks.Remove(task);
                    break;
            }
        }

        private void Start(TaskViewModel task)
        {
            Tasks.Add(task);
            // The end is handled where the task was added (the UI thread in the program), since
            // the end action sets bound properties.
            var scheduler = SynchronizationContext.Current == null
                ? TaskScheduler.Default
                : TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(task.BeginAction)
                .ContinueWith(work => End(task, work), scheduler);
        }

        private void End(TaskViewModel task, Task<object> work)
        {
            task.IsIndeterminate = false;
            if (work.IsFaulted)
            {
                // The task wraps a thrown exception in an AggregateException; GetBaseException
                // unwraps it, so BeginAction throwing with message BOOM ! gives Error BOOM !.
                var exception = work.Exception.GetBaseException();
                task.Error = exception.Message;
                task.ErrorAction?.Invoke(exception);
            }
            else
            {
                // Only success sets 100; failed work keeps the last reported Progress.
                task.Progress = 100;
                task.EndAction?.Invoke(work);
            }

            // Published before the removal, so a subscriber can still find a RemoveOnEnd task in
            // Tasks by its Id; this class's own handler has no Highlight case.
            _eventAggregator.GetEvent<TaskEvent>().Publish(new TaskEventArgs(TaskEventArgsType.Highlight, task.Id));
            if (task.RemoveOnEnd)
                Tasks.Remove(task);
        }
    }
}
