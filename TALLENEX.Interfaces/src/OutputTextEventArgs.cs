/*
 * Carries one text message and the colour to show it in, for OutputTextEventHandler subscribers;
 * both are set by the constructor and can be changed later through their setters.
 */
using System.Drawing;

namespace TALLENEX.Interfaces
{
    public class OutputTextEventArgs
    {
        string mText;
        Color mTextColour;

        public OutputTextEventArgs(string text, Color textColor) 
        {
            Text = text;
            TextColour = textColor;
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        public Color TextColour
        {
            get { return mTextColour; }
            set { mTextColour = value; }
        }

    }
}
