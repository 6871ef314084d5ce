/*
 * Runs delayed actions on the dispatcher of the calling thread and gives a Unix timestamp. A keyed
 * call stops the pending timer with the same key and takes its place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace DalviTra
{
    /// <summary>
    /// 延时执行
    /// </summary>
    public static class TimerHelper
    {
        private static readonly Dictionary<string, DispatcherTimer> keyTimers = new Dictionary<string, DispatcherTimer>();

        /// <summary>
        /// 在界面线程上延时执行；同一key未执行的旧任务被新任务取代
        /// </summary>
        /// <param name="milliseconds">毫秒</param>
        /// <param name="action">要执行的方法</param>
        /// <param name="key">合并用的key</param>
        public static void Deley(int milliseconds, Action action, string key = null)
        {
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            if (key != null)
            {
                DispatcherTimer old;
                if (keyTimers.TryGetValue(key, out old))
                {
                    old.Stop();
                }
                // Example: A is scheduled at 300 ms, then B under the same key 100 ms later; A
                // never runs, and B runs about 400 ms after the first call.
                keyTimers[key] = timer;
            }
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                // Stopping first makes each timer fire only once. The entry is removed only while
                // it still maps to this timer, and before action runs, so action may schedule the
                // same key again.
                if (key != null && keyTimers[key] == timer)
                {
                    keyTimers.Remove(key);
                }
                action();
            };
            timer.Start();
        }
    }

    /// <summary>
    /// 时间戳
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// 当前Unix时间戳
        /// </summary>
        /// <param name="bflag">true为秒，false为毫秒</param>
        public static long GetTimeStamp(bool bflag = true)
        {
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The cast truncates; for example, 1.9 seconds becomes 1.
            return bflag ? (long)ts.TotalSeconds : (long)ts.TotalMilliseconds;
        }
    }
}
