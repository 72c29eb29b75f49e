using System;
using System.Threading.Tasks;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Timing
{
    public static class CoroutineLaunch
    {
        /// <summary>
        /// Runs the action once after the given seconds, on a pool thread, without blocking the caller.
        /// </summary>
        public static void Invoke(Action action, float seconds)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    AdvLogger.LogException("Delayed action failed", e);
                }
            });
        }
    }
}
