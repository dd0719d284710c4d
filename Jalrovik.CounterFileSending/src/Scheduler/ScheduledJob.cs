/*
 * Quartz job: each run creates a new SendFileController, calls ScheduledSending synchronously and
 * returns an already completed task.
 */
using Quartz;
using System.Threading.Tasks;
using Jalrovik.CounterFileSending.Controller;

namespace Jalrovik.CounterFileSending.Scheduler
{
    public class ScheduledJob : IJob
    {
        public Task Execute(IJobExecutionContext context)
        {
            SendFileController controller = new SendFileController();
            controller.ScheduledSending();
            return Task.CompletedTask;
        }
    }
}
