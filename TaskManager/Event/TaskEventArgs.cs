/*
 * Payload of one task event: its kind and task Id, plus the TaskViewModel for Add or a progress
 * value, defaulting to 0, for Progress; the Id-only constructor leaves Task null.
 */
using TaskManager.Control;

namespace TaskManager.Event
{
    public class TaskEventArgs
    {
        public TaskEventArgs(TaskEventArgsType type, TaskViewModel task)
            : this(type, task.Id)
        {
            Task = task;
        }

        public TaskEventArgs(TaskEventArgsType type, string taskId, int progress = 0)
        {
            Type = type;
            TaskId = taskId;
            Progress = progress;
        }

        public TaskEventArgsType Type { get; }

        public string TaskId { get; }

        public TaskViewModel Task { get; }

        public int Progress { get; }
    }
}
