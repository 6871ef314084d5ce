/*
 * Plays audio through one shared MediaPlayer, driven by a 100 ms DispatcherTimer. Play resets
 * state and starts the first pass. A pass ends either by MediaEnded or, for a cut with an end
 * time, when the timer sees the position reach it. OnceEnded then counts the pass and starts a
 * pause that the timer counts down before the next pass; after the last pass and its pause, the
 * finish callback runs once.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Threading;

namespace DalviTra
{
    /// <summary>
    /// 全局音频播放（WPF MediaPlayer）：一个文件或其中一段（isCut，startTime..endTime 毫秒，endTime 为 0 时到文件尾），
    /// 播 times 遍，每遍后停顿 space 秒，全部播完调 finish。新的 Play 替换正在播的
    /// </summary>
    public static class AudioPlayer
    {
        private const int TickMs = 100;
        private static MediaPlayer player;
        private static DispatcherTimer timer;
        private static Action finishAction;
        private static TimeSpan start, end;
        private static int timesLeft;
        private static int spaceMs, waitLeftMs;
        private static bool waiting;

        public static void Play(string file, int times, float space, Action finish, int startTime = 0, int endTime = 0, bool isCut = false)
        {
            // Player and timer are created on first use, and their handlers are attached only
            // once.
            if (player == null)
            {
                player = new MediaPlayer();
                // Seeks to the segment start as soon as the media is opened.
                player.MediaOpened += (s, e) => player.Position = start;
                player.MediaEnded += (s, e) => OnceEnded();
                timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(TickMs) };
                timer.Tick += Timer_Tick;
            }
            // Stopping clears the previous callback, so a replaced playback never reports finish.
            Stop();
            finishAction = finish;
            // At least one pass is played; space in seconds becomes milliseconds, e.g. 1.5 becomes
            // 1500.
            timesLeft = Math.Max(1, times);
            spaceMs = (int)(space * 1000);
            start = TimeSpan.FromMilliseconds(isCut ? startTime : 0);
            // End stays zero, meaning play to the file end, unless isCut is set and endTime is
            // after startTime; a cut of 2000..5000 plays from 2 s to 5 s.
            end = isCut && endTime > startTime ? TimeSpan.FromMilliseconds(endTime) : TimeSpan.Zero;
            player.Open(new Uri(Path.IsPathRooted(file) ? file : FileManager.GetPresentationPath(file)));
            PlayOnce();
        }

        public static void Pause()
        {
            player?.Pause();
            timer?.Stop();
        }

        public static void Continue()
        {
            if (player == null) return;
            // During the pause between passes the player stays paused and only the countdown
            // resumes.
            if (!waiting)
            {
                player.Play();
            }
            timer.Start();
        }

        private static void Stop()
        {
            player.Stop();
            timer.Stop();
            finishAction = null;
        }

        private static void PlayOnce()
        {
            waiting = false;
            player.Position = start;
            player.Play();
            timer.Start();
        }

        private static void OnceEnded()
        {
            player.Pause();
            timesLeft--;
            waiting = true;
            waitLeftMs = spaceMs;
            timer.Start();
        }

        private static void Timer_Tick(object sender, EventArgs e)
        {
            if (!waiting)
            {
                // Cut ends are detected by polling, so a pass may run up to one tick past end.
                if (end > TimeSpan.Zero && player.Position >= end)
                {
                    OnceEnded();
                }
                return;
            }
            // With space 0.25 the countdown goes 250, 150, 50, -50, so the next pass starts on the
            // third tick.
            waitLeftMs -= TickMs;
            if (waitLeftMs > 0) return;
            // With times 2, the first end leaves 1 and replays; the second leaves 0, so finish is
            // called after its pause.
            if (timesLeft > 0)
            {
                PlayOnce();
                return;
            }
            timer.Stop();
            Action finish = finishAction;
            finishAction = null;
            finish?.Invoke();
        }
    }
}
