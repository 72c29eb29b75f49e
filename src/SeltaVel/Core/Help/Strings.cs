using System.Linq;
using System.Text.RegularExpressions;

namespace SeltaVel.Core.Help
{
    public static class Strings
    {
        /// <summary>
        /// True when the text holds at least one {...}; contents gets the text inside each pair.
        /// </summary>
        public static bool ContentsOfCurlyBrackets(string text, out string[] contents)
        {
            contents = Regex.Matches(text, @"\{([^{}]*)\}").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            return contents.Length > 0;
        }
    }
}
