/*
 * Plug-in contract: a progress event, coloured text output, and command and options entry points
 * with the BackgroundWorker DoWork handler signature.
 */
using System.ComponentModel;

namespace TALLENEX.Interfaces
{
    public interface IPlugIn : ITextOutput
    {
        event ProgressEventHandler ProgressEvent;
        void RunCmd(object sender, DoWorkEventArgs eventArgs);
        void RunOptions(object sender, DoWorkEventArgs eventArgs);
    }
}
