/*
 * Holds a built paragraph's phrases together with its widest row end and its row count, set by
 * ParagraphBuilder through Initialize; the list is stored by reference, not copied.
 */
using System.Collections.Generic;

namespace GameUtilities.UserInterface.Paragraphs
{
    public class ParagraphData
    {

        private List<Phrase> phrases;
        private int maxPixelLength;
        private int numberOfLines;

        public void Initialize(List<Phrase> phrases, int maxPixelLength, int numberOfLines)
        {
            this.phrases = phrases;
            this.maxPixelLength = maxPixelLength;
            this.numberOfLines = numberOfLines;
        }

        public List<Phrase> Phrases => this.phrases;

        public int MaxPixelLength => this.maxPixelLength;

        public int NumberOfLines => this.numberOfLines;
    }

}
