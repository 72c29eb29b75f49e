namespace SeltaVel.Localisation.Widgets
{
    public static class LocalEnumsExt
    {
        /// <summary>
        /// Performs the same function as .HasFlag but does not produce garbage.
        /// </summary>
        public static bool HasAFlagNoGarbage(this ErrorCodes value, ErrorCodes flags)
        {
            // True when any of the given flags is set, not all of them, unlike HasFlag.
            return (value & flags) != 0;
        }
    }
}
