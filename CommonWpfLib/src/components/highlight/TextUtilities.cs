/*
 * Maps between line numbers and character positions in a string. Each '\n' counts as a line break,
 * and lines are numbered from zero.
 */
namespace CommonWpfLib.components.highlight
{
    using System;
    public class TextUtilities
    {
        // Gets the number of lines in the text.
        public static int GetLineCount(string text)
        {
            // Counting starts at one, so an empty string has one line and "a\nb\n" has three.
            int lineIndex = 1;
            for (int textIndex = 0; textIndex < text.Length; textIndex++)
            {
                if (text[textIndex] == '\n')
                    lineIndex++;
            }

            return lineIndex;
        }

        // Gets the first character index of a line specified by its lineIndex.
        public static int GetFirstCharIndexFromLineIndex(string text, int lineIndex)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (lineIndex <= 0)
                return 0;

            int currentLineIndex = 0;
            for (int textIndex = 0; textIndex < text.Length - 1; textIndex++)
            {
                if (text[textIndex] == '\n')
                {
                    currentLineIndex++;
                    if (currentLineIndex == lineIndex)
                        return Math.Min(textIndex + 1, text.Length - 1);
                }
            }

            return Math.Max(text.Length - 1, 0);
        }

        // Gets the last character index of a line specified by its lineIndex.
        public static int GetLastCharIndexFromLineIndex(string text, int lineIndex)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (lineIndex < 0)
                return 0;

            int currentLineIndex = 0;
            for (int textIndex = 0; textIndex < text.Length - 1; textIndex++)
            {
                if (text[textIndex] == '\n')
                {
                    if (currentLineIndex == lineIndex)
                        return textIndex;

                    currentLineIndex++;
                }
            }

            return Math.Max(text.Length - 1, 0);
        }

    }
}
