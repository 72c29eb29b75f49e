using System;

namespace SeltaVel
{
    /// <summary>
    /// Events the game subscribes to.
    /// </summary>
    public class GameEvents
    {
        public static event Action LocalisationUpdated;

        public void __LocalisationUpdated()
        {
            LocalisationUpdated?.Invoke();
        }
    }
}
