/*
 * Reveals a built paragraph's phrases one at a time and shows them one page of rows at a time.
 * ActivateBox loads and restarts the phrases. Each Update then ticks the current phrase or jumps
 * ahead on a button press; once the page's last row is fully shown, it waits for a press to move
 * the base row down one page. Draw places every revealed phrase from the page's first phrase up to
 * the current one, offset by the base row. phraseIndex and displayedTextBaseLine are shared by all
 * these steps and reset together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameUtilities.UserInterface.Paragraphs
{
    public class Paragraph
    {
        private List<Phrase> phrases = new List<Phrase>();

        private float linePixelHeight;
        private int maxDisplayedLinesOnScreen;
        private int displayedTextBaseLine;
        private int phraseIndex;
        private Color color = Color.White;

        public Paragraph(int maxVertLinesOnScreen, int linePixelHeight)
        {
            this.linePixelHeight = linePixelHeight;
            this.maxDisplayedLinesOnScreen = maxVertLinesOnScreen;
        }

        public Vector2 Position { get; set; }

        public float LayerDepth { get; set; }

        public float MaxBottomOfAnyParagraph => this.Position.Y + this.maxDisplayedLinesOnScreen * this.linePixelHeight;

        public float CurrentTextMaxBottom => this.Position.Y + this.MaxHeightOfCurrentParagraph;

        /// <summary>
        /// Needs at least one phrase loaded: the height is the last phrase's row plus one, times
        /// the line height, e.g. row 2 at 20 pixels gives 60.
        /// </summary>
        public float MaxHeightOfCurrentParagraph => this.linePixelHeight * (this.phrases[this.phrases.Count - 1].Row + 1);

        public bool IsParagraphCompletlyDisplayed
        {
            get
            {
                // Phrases are held in reading order, so the paragraph counts as finished once its
                // last phrase is fully revealed; an empty paragraph also counts as finished.
                if (this.phrases.Count > 0 && this.phrases[this.phrases.Count - 1].IsUpdateComplete == false)
                    return false;
                return true;
            }
        }

        public void ClearBox()
        {
            this.reset();
            this.phrases.Clear();
        }

        public void ActivateBox(ParagraphData paragraphData)
        {
            this.phrases.Clear();
            if (paragraphData == null)
                return;
            foreach (Phrase phrase in paragraphData.Phrases)
            {
                // These are the same Phrase objects the ParagraphData holds, so Reset restarts
                // their reveal there too.
                phrase.Reset();
                this.phrases.Add(phrase);
            }

            this.reset();
        }

        public void DeActivateBox()
        {
            this.phrases.Clear();
            this.reset();
        }

        public void Update(GameTime gameTime, bool isButtonPressed)
        {
            if (this.IsParagraphCompletlyDisplayed)
            {
                return;
            }

            if (this.isCurrentDisplayedDialogComplete())
            {
                // A press moves the base row by a whole page, e.g. from 0 to 3 with three lines on
                // screen. phraseIndex stays on the last phrase shown, which is complete, so the
                // next Update steps past it onto the new page.
                if (isButtonPressed)
                    this.displayedTextBaseLine += this.maxDisplayedLinesOnScreen;
            }
            else
            {
                this.updateCurrentPhrase(gameTime, isButtonPressed);
            }
        }

        public Color Color => this.color;

        public byte Alpha
        {
            get { return this.color.A; }
            set
            {
                this.color.A = value;
                foreach (Phrase phrase in this.phrases)
                    phrase.Alpha = value;
            }
        }

        public void Draw(SpriteBatch batch)
        {
            if (this.phrases.Count > 0)
            {
                int startIndex = this.findDrawStartIndex();
                for(int i = startIndex; i <= this.phraseIndex; i++)
                {
                    // Rows are placed relative to the page's base row: row 4 with base row 3 and
                    // 20-pixel lines lands 20 pixels below Position.
                    Vector2 position = new Vector2(this.Position.X, this.Position.Y + (this.phrases[i].Row - this.displayedTextBaseLine) * this.linePixelHeight);
                    this.phrases[i].Draw(batch, position, this.LayerDepth);

                    if (i + 1 >= this.phrases.Count)
                        break;
                }
            }
        }

        public void QuicklyFinishDisplayingText()
        {
            for (; this.phraseIndex < this.phrases.Count; this.phraseIndex++)
            {
                this.phrases[this.phraseIndex].ActivateAllText();
                // Stops on the last phrase, or on the last phrase whose successor lies below the
                // page, leaving phraseIndex there so Update can detect the full page.
                if (this.phraseIndex == this.phrases.Count - 1 || this.phrases[this.phraseIndex + 1].Row > this.displayedTextBaseLine + this.maxDisplayedLinesOnScreen - 1)
                    break;
            }
        }

        private void updateCurrentPhrase(GameTime gameTime, bool isButtonPressed)
        {
            if (isButtonPressed)
            {
                this.QuicklyFinishDisplayingText();
            }
            else
            {
                // A finished phrase hands over to the next one on a later Update, so each phrase
                // change takes one Update with no reveal.
                if (this.phrases[this.phraseIndex].IsUpdateComplete)
                    this.phraseIndex++;
                else
                    this.phrases[this.phraseIndex].Update(gameTime);
            }
        }

        private bool isCurrentDisplayedDialogComplete()
        {
            if (this.phrases.Count == 0)
                return false;
            return this.isLastLineBeingUpdated() && this.isLastPhraseOnCurrentLineComplete();
        }

        private bool isLastPhraseOnCurrentLineComplete()
        {
            if (!this.phrases[this.phraseIndex].IsUpdateComplete)
                return false;
            if (this.phraseIndex == this.phrases.Count - 1)
                return true;
            int row = this.phrases[this.phraseIndex].Row;
            return this.phrases[this.phraseIndex + 1].Row > row;
        }

        /// <summary>
        /// The page's last row is the base row plus lines on screen minus one, e.g. 0 + 3 - 1 = 2.
        /// </summary>
        private bool isLastLineBeingUpdated() => this.phrases[this.phraseIndex].Row >= this.displayedTextBaseLine + this.maxDisplayedLinesOnScreen - 1;

        /// <summary>
        /// The first phrase on the page: rows left empty by line breaks hold no phrase, so the page
        /// may start at a later row than its base row.
        /// </summary>
        private int findDrawStartIndex()
        {
            int startIndex = 0;
            for (; startIndex < this.phrases.Count; ++startIndex)
            {
                // Phrases are in row order, so the first one at or below the base row begins the
                // page; if none is, the index equals the count and Draw's loop does not run.
                if (this.phrases[startIndex].Row >= this.displayedTextBaseLine)
                    break;
            }
            return startIndex;
        }

        private void reset()
        {
            this.phraseIndex = 0;
            this.displayedTextBaseLine = 0;
        }
    }
}
