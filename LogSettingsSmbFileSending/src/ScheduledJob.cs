using Quartz;
using System.Threading.Tasks;

namespace LogSettingsSmbFileSending
{
    /// <summary>
    /// Quartz creates a new instance per firing, so each run builds its own controller; the
    /// controller's file lists and counters are static and shared with manual sends.
    /// </summary>
    public class ScheduledJob : IJob
    {
        /// <summary>
        /// 정해진 일정에 따른 로그파일 전송을 처리하는 기능 함수
        /// </summary>
        /// <param name="context">JobExecutionContext</param>
        public Task Execute(IJobExecutionContext context)
        {
            SendFileController sendFileController = new SendFileController();

            sendFileController.ScheduledSending();
            return Task.CompletedTask;
        }
    }
}
