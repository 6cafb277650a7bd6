/*
 * Turns markup text into positioned phrases for Paragraph. BuildParagraph first substitutes
 * dictionary properties, then splits the text on square brackets. Bracketed words switch line,
 * bold, italics or reveal speed; other segments are cut into phrases that fit screenPixelWidth,
 * wrapping at spaces or hyphens, or at a character when one word is too long. Each phrase records
 * its row, start x, font and speed. The style flags, current speed and phrase list are fields
 * shared by the split and wrap helpers during one build, and splitText resets them first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace GameUtilities.UserInterface.Paragraphs
{
    public class ParagraphBuilder
    {
        private List<Phrase> phrases;
        private ParagraphPropertyReplacer paragraphPropertyReplacer;
        private SpriteFont font;
        private SpriteFont boldFont;
        private SpriteFont italicFont;
        private SpriteFont boldItalicFont;
        private int screenPixelWidth;
        private float baseSpeed;
        private bool isBold;
        private bool isItalics;
        private float currentSpeed;
        private char[] seperators = new char[]
        {
      '[',
      ']'
        };

        public ParagraphBuilder(Dictionary<string, string> replacementDic, int screenPixelWidth, float baseSpeed, SpriteFont font)
            : this(replacementDic, screenPixelWidth, baseSpeed, font, null, null, null)
        {
        }

        public ParagraphBuilder(Dictionary<string, string> replacementDic, int screenPixelWidth, float baseSpeed, SpriteFont font, SpriteFont italicFont, SpriteFont boldFont, SpriteFont boldItalicFont)
        {
            if (font == null)
                throw new ArgumentNullException(nameof(font));
            this.font = font;
            this.italicFont = italicFont;
            this.boldFont = boldFont;
            this.boldItalicFont = boldItalicFont;
            // Each missing style font falls back to the regular font, so chooseFont never returns
            // null.
            if (italicFont == null)
                this.italicFont = font;
            if (boldFont == null)
                this.boldFont = font;
            if (boldItalicFont == null)
                this.boldItalicFont = font;
            this.screenPixelWidth = screenPixelWidth;
            this.baseSpeed = baseSpeed;
            this.paragraphPropertyReplacer = new ParagraphPropertyReplacer(replacementDic);
        }

        public ParagraphData BuildParagraph(string text, Color color)
        {
            ParagraphData paragraph = new ParagraphData();
            text = this.paragraphPropertyReplacer.ReplaceStringProperties(text);
            List<Phrase> phrases = this.splitText(text, color);
            paragraph.Initialize(phrases, this.findMaxPixelLength(phrases), this.findNumberOfLines(phrases));
            return paragraph;
        }

        private List<Phrase> splitText(string text, Color color)
        {
            this.phrases = new List<Phrase>();
            isBold = false;
            isItalics = false;
            currentSpeed = baseSpeed;
            int line = 0;
            float xPosition = 0.0f;
            // Splitting on both brackets with empty entries removed turns "Hi [b]there" into "Hi
            // ", "b", "there". A segment is read as a tag only when it equals a tag name exactly,
            // and any segment that does is never drawn as text.
            foreach (string segment in text.Split(seperators, StringSplitOptions.RemoveEmptyEntries))
            {
                switch (segment)
                {
                    case "":
                        continue;
                    case "BR":
                    case "br":
                        ++line;
                        xPosition = 0.0f;
                        continue;
                    case "I":
                    case "i":
                        isItalics = true;
                        continue;
                    case "B":
                    case "b":
                        isBold = true;
                        continue;
                    case "FS":
                    case "fs":
                        this.currentSpeed = this.baseSpeed;
                        continue;
                    case "HS":
                    case "hs":
                        // The speed is a per-character delay in milliseconds (see Phrase.Update),
                        // so doubling it halves the reveal rate, e.g. 40 becomes 80. These tags do
                        // not stack: each sets the speed from the base.
                        this.currentSpeed = this.baseSpeed * 2f;
                        continue;
                    case "QS":
                    case "qs":
                        this.currentSpeed = this.baseSpeed * 4f;
                        continue;
                    case "/I":
                    case "/i":
                        this.isItalics = false;
                        continue;
                    case "/B":
                    case "/b":
                        this.isBold = false;
                        continue;
                    default:
                        this.createDialogDetails(ref xPosition, ref line, segment, color);
                        // Continues after the last phrase made, which may be on a later row if the
                        // segment wrapped.
                        xPosition = this.phrases[this.phrases.Count - 1].XEndPosition;
                        continue;
                }
            }
            return this.phrases;
        }

        private void createDialogDetails(ref float xPosition, ref int line, string workingText, Color color)
        {
            while (workingText.Length > 0)
            {
                // Gets the whole text if it fits from xPosition; otherwise the longest prefix
                // ending before a space or hyphen that fits; otherwise null.
                string newText = this.findNextTextBreak(workingText, xPosition);
                if (newText == null)
                {
                    // Nothing fits after earlier text on this row, so the whole segment is retried
                    // from the start of the next row.
                    if (xPosition != 0.0)
                    {
                        ++line;
                        xPosition = 0.0f;
                        this.createDialogDetails(ref xPosition, ref line, workingText, color);
                        return;
                    }
                    // At a row start even the first word is too wide, so it is cut at the widest
                    // prefix that fits.
                    newText = this.breakLineUgly(workingText);
                }
                this.buildLineDetails(newText, line, xPosition, color);
                // A shorter piece means the rest wraps. For example, "hello world" at x 60 on a
                // 100-pixel row yields "hello", then " world" starts the next row at x 0, where
                // Phrase drops the leading space.
                if (newText.Length < workingText.Length)
                {
                    ++line;
                    xPosition = 0.0f;
                }
                workingText = workingText.Remove(0, newText.Length);
            }
        }

        private string findNextTextBreak(string text, float currentXPosition)
        {
            // Measures with the font of the active style, the one the phrase is drawn with.
            if ((double)this.chooseFont().MeasureString(text).X + currentXPosition <= this.screenPixelWidth)
                return text;
            for (int i = text.Length - 1; i > 0; --i)
            {
                // The search looks strictly below i, and a result equal to the length means no
                // break point remains. Remove(i) keeps only the text before the space or hyphen,
                // so a hyphen starts the next row.
                i = this.findNextSpaceOrHyphen(i, text);
                if (i == text.Length)
                    return null;
                string textBeforeBreak = text.Remove(i);
                if ((double)this.chooseFont().MeasureString(textBeforeBreak).X + currentXPosition <= this.screenPixelWidth)
                    return textBeforeBreak;
            }
            return null;
        }

        private void buildLineDetails(string text, int line, float xPosition, Color color)
        {
            this.phrases.Add(new Phrase(text, this.chooseFont(), xPosition, this.currentSpeed, line, color));
        }

        private string breakLineUgly(string text)
        {
            for (int length = text.Length; length > 0; --length)
            {
                if ((double)this.chooseFont().MeasureString(text.Remove(length)).X <= this.screenPixelWidth)
                    return text.Remove(length);
            }
            // Thrown only when even one character is wider than the whole row.
            throw new Exception("A single character is too large for the dialog box.");
        }

        private int findNextSpaceOrHyphen(int startingCharacter, string text)
        {
            // Index 0 is never checked, so a break never leaves an empty first piece.
            for (int index = startingCharacter - 1; index > 0; --index)
            {
                if (text[index] == ' ' || text[index] == '-')
                    return index;
            }
            return text.Length;
        }

        private SpriteFont chooseFont()
        {
            if (this.isBold && this.isItalics)
                return this.boldItalicFont;
            if (this.isBold)
                return this.boldFont;
            if (this.isItalics)
                return this.italicFont;
            return this.font;
        }

        private int findNumberOfLines(List<Phrase> phrases)
        {
            if (phrases.Count == 0)
                return 0;
            // Rows only grow as phrases are appended, so the last phrase has the highest row; rows
            // opened by a trailing [BR] with no text after it are not counted.
            return phrases[phrases.Count - 1].Row + 1;
        }

        private int findMaxPixelLength(List<Phrase> phrases)
        {
            float maxXEndPosition = 0.0f;
            foreach (Phrase phrase in phrases)
            {
                if (phrase.XEndPosition > maxXEndPosition)
                    maxXEndPosition = phrase.XEndPosition;
            }
            // The widest row end, truncated to whole pixels, e.g. 118.7 becomes 118.
            return (int)maxXEndPosition;
        }
    }
}
