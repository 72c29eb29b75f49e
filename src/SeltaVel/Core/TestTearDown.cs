using System;
using System.Collections.Generic;

namespace SeltaVel.Core
{
    public enum TeardownPhase
    {
        AfterEachClass,
    }

    /// <summary>
    /// Static state registers its reset here; test code says when a phase has ended, and the
    /// resets of that phase run.
    /// </summary>
    public static class TestTearDown
    {
        private static readonly Dictionary<TeardownPhase, List<Action>> _resets = new Dictionary<TeardownPhase, List<Action>>();

        public static void RegisterForStaticReset(TeardownPhase phase, Action reset)
        {
            lock (_resets)
            {
                if (!_resets.TryGetValue(phase, out var list))
                {
                    _resets.Add(phase, list = new List<Action>());
                }

                list.Add(reset);
            }
        }

        public static void PhaseEnded(TeardownPhase phase)
        {
            Action[] resets;
            lock (_resets)
            {
                resets = _resets.TryGetValue(phase, out var list) ? list.ToArray() : new Action[0];
            }

            foreach (var reset in resets)
            {
                reset();
            }
        }
    }
}
