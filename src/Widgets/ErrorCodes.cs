using System;

namespace SeltaVel.Localisation.Widgets
{
    /// <summary>
    /// These are power-of-two flags that combine; for example, Format0 with Color gives 65.
    /// </summary>
    [Flags]
    public enum ErrorCodes
    {
        None=0,
        Format0=1,
        Format1=2,
        Format2=4,
        Format3=8,
        FormatN=16,
        StyleCodes=32,
        Color = 64,
        Font = 128,
    }
}
