namespace Comet.Services.Interface
{
    /// <summary>
    /// Runs work after the current call has returned, one queued task after another.
    /// </summary>
    public interface IBackgroundTaskService
    {
        void QueueTask(Func<Task> task);
    }
}
