/*
 * Exercises TaskManagerViewModel directly by publishing TaskEvent payloads on a private
 * EventAggregator. xUnit builds a new instance for each test, so each test gets its own aggregator
 * and manager, starts with an empty Tasks list and is unaffected by the shared MainViewModel.
 */
using System.Threading;
using Microsoft.Practices.Prism.Events;
using TaskManager.Control;
using TaskManager.Event;
using Xunit;
using static UXTaskManager.Tests.MainViewModelTests;

namespace UXTaskManager.Tests
{
    /// <summary>
    /// The task manager's own rules that no job shows, each on an aggregator of its own.
    /// </summary>
    public class TaskManagerViewModelTests
    {
        private readonly EventAggregator _aggregator = new EventAggregator();
        private readonly TaskManagerViewModel _manager;

        public TaskManagerViewModelTests()
        {
            _manager = new TaskManagerViewModel(_aggregator);
        }

        private void Publish(TaskEventArgs args)
        {
            _aggregator.GetEvent<TaskEvent>().Publish(args);
        }

        [Fact]
        public void ProgressForAnUnknownIdIsIgnored()
        {
            // No task has this Id, so TryGetTaskById fails and nothing is added or changed.
            Publish(new TaskEventArgs(TaskEventArgsType.Progress, "unknown", 50));

            Assert.Empty(_manager.Tasks);
        }

        [Fact]
        public void RemoveOnEndTakesTheTaskOut()
        {
            // RemoveOnEnd is the last argument; End skips the null actions and then removes the
            // task.
            Publish(new TaskEventArgs(TaskEventArgsType.Add, new TaskViewModel("t", () => null, null, null, false, true)));

            Assert.True(WaitFor(() => _manager.Tasks.Count == 0, 5));
        }

        private class CountingContext : SynchronizationContext
        {
            public int Posts;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Posts);
                base.Post(d, state);
            }
        }

        [Fact]
        public void TheEndIsHandledOnTheContextTheTaskWasAddedFrom()
        {
            var context = new CountingContext();
            var previous = SynchronizationContext.Current;
            var ended = false;
            // Installed only around the Publish because Start captures the current context while
            // handling Add; the finally restores the previous one.
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                Publish(new TaskEventArgs(TaskEventArgsType.Add, new TaskViewModel("t", () => null, work => ended = true)));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Assert.True(WaitFor(() => ended, 5));
            // Exactly one Post, the continuation that runs End, and it is counted before its
            // callback sets ended.
            Assert.Equal(1, context.Posts);
        }
    }
}
