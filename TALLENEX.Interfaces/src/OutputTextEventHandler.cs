/*
 * Delegate type behind ITextOutput.OutputTextEvent, receiving the message and its colour.
 */
namespace TALLENEX.Interfaces
{
    public delegate void OutputTextEventHandler(object sender, OutputTextEventArgs e);
}
