/*
 * Runs the window's three start commands against one shared static MainViewModel, expecting the
 * simple task to set Text to Ok and the error task to leave Text null. Each test clears Text
 * first, so a value left by an earlier test cannot satisfy its checks.
 */
using System;
using System.Linq;
using System.Threading;
using TaskManager.Control;
using UXTaskManager.ViewModel;
using Xunit;

namespace UXTaskManager.Tests
{
    /// <summary>
    /// The jobs, through the window's commands. Like the program's view models, they all share
    /// ServiceLocator.Instance's aggregator, so they share one MainViewModel and run one at a time.
    /// </summary>
    public class MainViewModelTests
    {
        private static readonly MainViewModel Main = new MainViewModel();

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            return SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void SimpleTaskSaysOkAndOpensItsPopup()
        {
            Main.Text = null;
            Main.StartSimpleTaskCommand.Execute(null);
            TaskViewModel task = Main.TaskManager.Tasks.Last();

            Assert.True(WaitFor(() => task.IsPopupOpen, 10));
            Assert.Equal("Ok", Main.Text);
        }

        [Fact]
        public void TickTaskSaysOkAfterEndTaskTookItOut()
        {
            Main.Text = null;
            Main.StartTickTaskCommand.Execute(null);

            // Checked right after Execute, before the wait, so the tick task must already be out
            // of Tasks.
            Assert.DoesNotContain(Main.TaskManager.Tasks, t => t.Name == "Tick task !");
            Assert.True(WaitFor(() => Main.Text == "Ok", 5));
        }

        [Fact]
        public void ErrorTaskShowsTheErrorAndDoesNotSayOk()
        {
            Main.Text = null;
            Main.StartErrorTaskCommand.Execute(null);
            TaskViewModel task = Main.TaskManager.Tasks.Last();

            Assert.True(WaitFor(() => task.IsPopupOpen, 10));
            Assert.Equal("BOOM !", task.Error);
            // End calls ErrorAction instead of EndAction for failed work, and the test expects
            // Text to keep the null set above.
            Assert.Null(Main.Text);
        }
    }
}
