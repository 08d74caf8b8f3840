using System;
using System.Timers;

namespace ElviLio.Frame
{
    /// <summary>
    /// The static constructor starts polling the first time this type is touched.
    /// </summary>
    public static class time
    {
        public static System.Timers.Timer aTimer = null;
        private static int TimerExeTimes;

        static time()
        {
            aTimer = null;
            TimerExeTimes = 0;
            // The timer ticks every 100 ms. Elapsed runs on a thread-pool thread, not the UI
            // thread.
            aTimer = new System.Timers.Timer(100);
            aTimer.Elapsed += OnTimedEvent;
            aTimer.Interval = 100;

            aTimer.Start();
        }
        private static void OnTimedEvent(Object sender, EventArgs e)
        {
            // Stopping the timer during the handler keeps the handler from overlapping itself when
            // the work takes longer than the interval. It restarts at the end, even when the work
            // throws.
            aTimer.Stop();
            try
            {
            TeamWorkCLI.CTeamWorkCLIApi tws = TeamWorkCLI.CTeamWorkCLIApi.GetInstance();
            TeamWorkCLI.CLICMacrosManager tms = tws.GetMacroManager();
            int rc = tms.ReceiveCount();
            int sc = tms.SendCount();
            if (tms.ReceiveCount() > 0)//收到的宏操作大于零
            {
                tms.Excute();//执行宏操作
                tms.ClearSendExceptInit();//清除发送的宏操作，保留初始化宏操作
            }
            if (tms.SendCount() > 0)
            {
                int ret = tms.SendMacros();//发送宏操作
            }

            TimerExeTimes++;
            // This runs about every 100 ticks, which is roughly every 10 seconds at the 100 ms
            // interval.
            if (TimerExeTimes >= 100)
            {
                TeamWorkCLI.CCLIConferenceObject conference = tws.GetConferenceObject();
                string conferenceID = conference.GetConferenceID();

                TimerExeTimes = 0;
            }
            }
            finally
            {
                aTimer.Start();
            }
        }
    }
}
