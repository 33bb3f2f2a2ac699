using Comet.Services.Interface;
using Comet.Shared.Abstractions;

namespace Comet.Services
{
    public class BackgroundTaskService : IBackgroundTaskService, ITransientService
    {
        private Task queue = Task.CompletedTask;

        /// <summary>
        /// The task starts once the ones queued before it have finished; the caller does not wait.
        /// </summary>
        public void QueueTask(Func<Task> task)
        {
            this.queue = this.RunAfterAsync(this.queue, task);
        }

        private async Task RunAfterAsync(Task previous, Func<Task> task)
        {
            await previous;
            await Task.Yield();
            await task();
        }
    }
}
