/*
 * Tests the two text checkers. TranslationChecking compares a translation with its English and
 * reports each failed check as an ErrorCodes flag plus one line of text.
 * EnglishChecker.CheckEnglishIsOkay refuses English that is null, skips a format index, uses
 * non-numeric placeholders or uses an unsupported format.
 */
using System;
using SeltaVel.Localisation.Widgets;
using Xunit;

namespace SeltaVel.Localisation.Tests
{
    public class CheckingTests
    {
        [Fact]
        public void FindErrors_CombinesTheFailedChecks_OneLineEach()
        {
            // The translation drops {1} and leaves <b> and <color=red> without closing tags; three
            // flags are expected, each with its own non-empty line of text.
            var codes = new TranslationChecking("Hallo {0} <b>Welt <color=red>x", "Hello {0} {1} <b>world</b> <color=red>x</color>")
                .FindErrors(out var text);

            Assert.Equal(ErrorCodes.Format1 | ErrorCodes.Color | ErrorCodes.Font, codes);
            Assert.Equal(3, text.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Length);
            // HasAFlagNoGarbage is expected true when at least one of the given flags is set (Font
            // here) and false when none of them is.
            Assert.True(codes.HasAFlagNoGarbage(ErrorCodes.Font | ErrorCodes.StyleCodes));
            Assert.False(codes.HasAFlagNoGarbage(ErrorCodes.StyleCodes | ErrorCodes.Format0));

            // Format items and tags in a different order are not an error; with no errors the text
            // comes back empty, not null.
            Assert.Equal(ErrorCodes.None, new TranslationChecking("<b>{1}</b> {0}", "{0} <b>{1}</b>").FindErrors(out text));
            Assert.Equal("", text);
        }

        [Fact]
        public void FindErrors_FlagsHighIndicesAndStyleTagsUnbalancedInTheEnglish()
        {
            Assert.Equal(ErrorCodes.FormatN, new TranslationChecking("x", "{7}").FindErrors(out _));

            // Both texts are identical, so the StyleCodes flag here comes from the English alone,
            // whose angle brackets do not pair up.
            var codes = new TranslationChecking("<<a", "<<a").FindErrors(out var text);
            Assert.Equal(ErrorCodes.StyleCodes, codes);
            Assert.Contains("not used in equal numbers in the english", text);
        }

        [Fact]
        public void CheckEnglishIsOkay_RefusesNullGapsNonIndicesAndBrokenFormats()
        {
            Assert.True(EnglishChecker.CheckEnglishIsOkay("Hello {0}, you have {1:N2} gold", out var error));
            Assert.Equal("", error);

            Assert.False(EnglishChecker.CheckEnglishIsOkay(null, out error));
            Assert.Equal("English was null", error);
            // Indices must run from 0 without gaps, so {0} with {2} fails on the missing 1.
            Assert.False(EnglishChecker.CheckEnglishIsOkay("{0} and {2}", out error));
            Assert.Contains("missed index 1", error);
            Assert.False(EnglishChecker.CheckEnglishIsOkay("Hello {name}", out error));
            Assert.Contains("Cannot parse", error);
            // The D2 format is refused even though the index itself is valid.
            Assert.False(EnglishChecker.CheckEnglishIsOkay("{0:D2}", out error));
            Assert.Contains("(D2) does not work", error);
        }
    }
}
