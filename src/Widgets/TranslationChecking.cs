using System.Text;

namespace SeltaVel.Localisation.Widgets
{
    /// <summary>
    /// This class should be on individual widgets so they can check there are translation errors.
    /// It can be used on a widget but that is not what it was deigned for.
    /// </summary>
    public class TranslationChecking
    {
        private readonly string _translation;
        private readonly string _english;

        private ErrorCodes _errorCode = ErrorCodes.None;

        public TranslationChecking(string translation, string english)
        {
            _translation = translation;
            _english = english;
        }

        /// <summary>
        /// FindErrors produces a string of all the issues with the translation. This can then be displayed on a widget.
        /// If there are no errors the string will be empty.
        /// </summary>
        public ErrorCodes FindErrors(out string str)
        {
            StringBuilder sb = new StringBuilder();
        
            CheckFormatCode(sb, "{0}", ErrorCodes.Format0);
            CheckFormatCode(sb, "{1}", ErrorCodes.Format1);
            CheckFormatCode(sb, "{2}", ErrorCodes.Format2);
            CheckFormatCode(sb, "{3}", ErrorCodes.Format3);

            // Indices 4 to 9 all share FormatN, so the code does not say which one is wrong.
            // Indices 10 and above are not checked here.
            CheckFormatCode(sb, "{4}", ErrorCodes.FormatN);
            CheckFormatCode(sb, "{5}", ErrorCodes.FormatN);
            CheckFormatCode(sb, "{6}", ErrorCodes.FormatN);
            CheckFormatCode(sb, "{7}", ErrorCodes.FormatN);
            CheckFormatCode(sb, "{8}", ErrorCodes.FormatN);
            CheckFormatCode(sb, "{9}", ErrorCodes.FormatN);
   
            // Each tag pair must be counted the same in both texts, and within the English there
            // must be as many left tags as right ones.
            CheckLeftRightTags(sb, "<<", ">>", ErrorCodes.StyleCodes);
        
            CheckLeftRightTags(sb, "<!", "!>", ErrorCodes.StyleCodes);
        
            CheckLeftRightTags(sb, "<&", "&>", ErrorCodes.StyleCodes);
        
            CheckLeftRightTags(sb, "<*", "*>", ErrorCodes.StyleCodes);
        
            // Only these named colours are counted; other colour values are not checked.
            CheckFormatCode(sb, "<color=red>", ErrorCodes.Color);
            CheckFormatCode(sb, "<color=green>", ErrorCodes.Color);
            CheckFormatCode(sb, "<color=blue>", ErrorCodes.Color);
            CheckFormatCode(sb, "<color=cyan>", ErrorCodes.Color);
            CheckFormatCode(sb, "<color=white>", ErrorCodes.Color);
            CheckFormatCode(sb, "<color=magenta>", ErrorCodes.Color);
            CheckFormatCode(sb, "</color>", ErrorCodes.Color);

            CheckLeftRightTags(sb, "<b>", "</b>", ErrorCodes.Font);
            CheckLeftRightTags(sb, "<i>", "</i>", ErrorCodes.Font);

            // Errors add up as flags, and the text has one line per failed check.
            str = sb.ToString();
            return _errorCode;
        }

        /// <summary>
        /// Counts the number of pairs of <,> (for example) are used, which is a left right tag. These typically provide style to the text.
        /// </summary>
        private void CheckLeftRightTags(StringBuilder sb, string codeLeft, string codeRight, ErrorCodes errorIfFails)
        {
            var cLeftInEnglish = 0;
            var cRightInEnglish = 0;
        
            // Both counts are taken before the test, so cLeftInEnglish and cRightInEnglish are
            // always set for the balance check below.
            var badR = !Counter(codeRight, out cRightInEnglish);
            var badL = !Counter(codeLeft, out cLeftInEnglish);
        
            if (badL || badR)
            {
                _errorCode |= errorIfFails;
                sb.AppendLine("The same " + codeLeft + " " + codeRight + " style codes are not equally used. ");
            }
        
            // This compares left and right counts in the English only, not in the translation.
            if (cLeftInEnglish != cRightInEnglish)
            {
                _errorCode |= errorIfFails;
                sb.AppendLine("Left and right codes " + codeLeft + " " + codeRight+" are not used in equal numbers in the english. ");
            }
        }

        /// <summary>
        /// Counts the number of the given strings used in the text. This is a use for format codes or other strings to make sure they are not missed.
        /// </summary>
        private void CheckFormatCode(StringBuilder sb, string code, ErrorCodes errorIfFails)
        {
            if (!Counter(code, out _))
            {
                _errorCode |= errorIfFails;
                sb.AppendLine("The same number of "+ code+" format codes are not used. ");
            }
        }
        
        bool Counter(string find, out int inEnglish)
        {
            // Both texts must be non-null, or Count throws.
            var inTrans = Count(_translation, find);
            inEnglish = Count(_english, find);
        
            return inTrans == inEnglish;
        }
    
        int Count(string text, string find)
        {
            //Count number of occurrences (https://stackoverflow.com/questions/7101238/count-number-of-occurrences-of-a-given-substring-in-a-string)

            var occurrences = text.Length - text.Replace(find, "").Length;
            return occurrences / find.Length;
        }
    }
}
