/*
 * Repeats an action on a fixed interval through an async loop that awaits Task.Delay, with the
 * first tick one interval after Start. Start is guarded by a lock and ignored while running. Stop
 * only clears a flag, so a pending delay finishes before the loop notices. Each Start bumps a
 * generation number, so after Restart the earlier loop exits instead of running beside the new
 * one.
 */
using System;
using System.Threading.Tasks;

namespace Quatetro.Utils
{
    public class Timer
    {
        private readonly TimeSpan m_Interval;
        private readonly Action    m_Tick;

        public Timer(TimeSpan interval, Action tick)
        {
            this.m_Interval  = interval;
            this.m_Tick      = tick;
        }

        bool m_TimerRunning;

        /// <summary>
        /// Incremented by each Start so a loop from an earlier Start can tell it has been replaced.
        /// </summary>
        volatile int m_Generation;

        object m_Locker = new object();

        public void Restart()
        {
            Stop();
            Start();
        }

        public Timer Start()
        {
            lock (m_Locker) 
            {
                if (!m_TimerRunning)
                {
                    m_TimerRunning = true;
                    m_Generation++;
                    RunTimer();
                }
            }

            return this;
        }

        public void Stop()
        {
            m_TimerRunning = false;
        }

        /// <summary>
        /// async void: an exception thrown by the tick action is not caught here and escapes to the
        /// synchronization context that started the timer.
        /// </summary>
        private async void RunTimer()
        {
            int generation = m_Generation;

            while (m_TimerRunning && generation == m_Generation) 
            {
                // The tick runs after the delay, and the next delay starts only after the tick
                // returns, so a 5 s interval with a 1 s tick fires about every 6 s.
                await Task.Delay(m_Interval);

                if (m_TimerRunning && generation == m_Generation)
                    m_Tick.Invoke();
            }
        }
    }
}
