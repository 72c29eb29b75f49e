using System;
using System.Text;

namespace SeltaVel.Core.Constants.Get
{
    public static class PermanentPaths
    {
        /// <summary>
        /// The folder StreamingAssets/Misc/ beside the program, ending in a separator.
        /// </summary>
        public static StringBuilder StreamingMisc()
        {
            return new StringBuilder(AppContext.BaseDirectory).Append("StreamingAssets/Misc/");
        }
    }
}
