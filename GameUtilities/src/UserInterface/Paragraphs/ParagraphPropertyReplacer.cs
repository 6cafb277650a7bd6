/*
 * Substitutes every dictionary key found in a paragraph's text with its value, one pair at a time
 * in enumeration order, so a later pair can change text an earlier one inserted; a null dictionary
 * leaves the text unchanged.
 */
using System;
using System.Collections.Generic;

namespace GameUtilities.UserInterface.Paragraphs
{
    class ParagraphPropertyReplacer
    {
        private Dictionary<string, string> replacementDic;

        public ParagraphPropertyReplacer(Dictionary<string, string> replacementDic)
        {
            this.replacementDic = replacementDic;
        }

        public string ReplaceStringProperties(string text)
        {
            if (this.replacementDic == null)
                return text;
            foreach (KeyValuePair<string, string> replacementPair in this.replacementDic)
                text = text.Replace(replacementPair.Key, replacementPair.Value);
            return text;
        }
    }
}
