/*
 * Delegate type behind IPlugIn.ProgressEvent, receiving an OutputProgressEventArgs value.
 */
namespace TALLENEX.Interfaces
{
    public delegate void ProgressEventHandler(object sender, OutputProgressEventArgs e);
}
