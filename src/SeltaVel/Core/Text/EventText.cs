/*
 * Serializable event text with a title, a message and a header/paragraph list, each holding
 * scrapable English.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Core.Text
{
    [Serializable]
    public class EventText
    {
        public LocalStringScraped Title { get; set; }  = new LocalStringScraped($"Message to display title");
        public LocalStringScraped Message { get; set; }  = new LocalStringScraped($"Message to display main message");
        public List<HeaderAndParagraph> Paragraphs { get; set; }  = new List<HeaderAndParagraph>();

        public EventText DeepCopy()
        {
            // The copy gets its own paragraph list, but Title and Message are the same objects as
            // the source's.
            EventText copy = new EventText {Title = Title, Message = Message};
        
            Paragraphs.ForEach( t => copy.Paragraphs.Add( t.DeepCopy() ));
        
            return copy;
        }
    }
}
