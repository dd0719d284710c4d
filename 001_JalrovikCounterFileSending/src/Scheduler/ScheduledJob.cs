using Quartz;
using Jalrovik.CounterFileSending.Controller;

namespace Jalrovik.CounterFileSending.Scheduler
{
    public class ScheduledJob : IJob
    {
        public void Execute(IJobExecutionContext context)
        {
            SendFileController controller = new SendFileController();
            controller.ScheduledSending();
        }
    }
}
