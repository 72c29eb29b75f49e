/*
 * Serializable pair of scrapable strings, a header and a paragraph, with a copy method.
 */
using System;
using SeltaVel.Localisation.Widgets;
using Newtonsoft.Json;

namespace SeltaVel.Core.Text
{
    [Serializable]
    public class HeaderAndParagraph
    {
        public LocalStringScraped Header { get; set; } = new LocalStringScraped("");
        public LocalStringScraped Paragraph  { get; set; } = new LocalStringScraped("");

        [JsonConstructor]
        public HeaderAndParagraph(){}

        public HeaderAndParagraph(string header = "", string para = "")
        {
            Header.ScrapableEnglish = header;
            Paragraph.ScrapableEnglish = para;
        }

        public HeaderAndParagraph DeepCopy()
        {
            // The new object holds the same two LocalStringScraped instances, not copies of them.
            return new HeaderAndParagraph {Header = Header, Paragraph = Paragraph};
        }
    }
}
