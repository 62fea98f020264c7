namespace TaskManager.Event
{
    /// <summary>
    /// The four kinds of task event; part 002's names stand for the same values as part 001's.
    /// </summary>
    public enum TaskEventArgsType
    {
        Add,
        ShowPopUp = Add,
        Progress,
        ProgressTask = Progress,
        Remove,
        EndTask = Remove,
        Highlight,
        TaskEnded = Highlight
    }
}
