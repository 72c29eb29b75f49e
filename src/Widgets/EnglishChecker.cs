/*
 * Validates English text before it is written. Null fails, and placeholder indices must run
 * unbroken from {0}. Each bracketed entry must start with an integer and carry a format that a
 * double accepts.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.Localisation.Widgets
{
    public static class EnglishChecker
    {
        public static bool CheckEnglishIsOkay(string eng, out string error)
        {
        
            if (eng == null )
            {
                error = "English was null";
                return false;
            }

            //Initial check to make sure they have kept all the data.
            var expecting = false;
        
            // Only indices 0 to 14 are checked. Once an index is absent, any higher index that is
            // present fails: "{0} and {2}" sets the flag at 1, then fails at 2 and reports index
            // 1. Text with no placeholders passes.
            for (var i = 0; i < 15; i++)
            {
                var containsEntry = eng.Contains("{" + i + "}") || eng.Contains("{" + i + ":");
            
                if (!containsEntry)
                    expecting = true;
            
                if (expecting && containsEntry)
                {
                    error = $"You missed index {i-1} format code in {eng}";
                    return false;
                }
            }
        
            //More advanced check to make sure the data types can be converted into if they include ':'
            if (Strings.ContentsOfCurlyBrackets(eng, out var list))
            {
                for (var i = 0; i < list.Length; i++)
                {
                    var item = list[i].Replace("{", "");
                    var parts = item.Split(':');

                    if (!int.TryParse(parts[0], out _))
                    {
                        error = "Cannot parse " + list[i] +" as an integer";
                        return false;
                    }

                    // A format is tested only when there is exactly one ':'; formatting a sample
                    // double throws for a format it rejects.
                    if (parts.Length == 2)
                    {
                        try
                        {
                            _ = 123.456.ToString(parts[1]);
                        }
                        catch (System.Exception)
                        {
                            error = "Formatting code (" + parts[1] + ") does not work";
                            return false;
                        }
                    }
                }
            }
        
            error = "";
            return true;
        }
    }
}
