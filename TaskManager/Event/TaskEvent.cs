/*
 * Prism event type on which task publishers and TaskManagerViewModel exchange TaskEventArgs.
 */
using Microsoft.Practices.Prism.Events;

namespace TaskManager.Event
{
    public class TaskEvent : CompositePresentationEvent<TaskEventArgs>
    {
    }
}
