/*
 * Runs an action once after a delay on the WPF dispatcher thread. A new DispatcherTimer fires
 * after the given milliseconds, invokes the action, then stops itself.
 */
using System;
using System.Windows.Threading;

namespace PelriTia
{
    class DelayFactory
    {
        public static void DelayAction(int millisecond, Action action)
        {
            DispatcherTimer timer = new DispatcherTimer();
            timer.Tick += delegate
            {
                action.Invoke();
                timer.Stop();
            };
            timer.Interval = TimeSpan.FromMilliseconds(millisecond);
            timer.Start();
        }
    }
}
