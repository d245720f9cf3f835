/*
 * Reads the model settings from the folder passed as the work argument and reports each one as
 * green text, followed by a progress percentage, through the two events. The options command only
 * reports that there are none.
 */
using System.ComponentModel;
using System.Drawing;
using TALLENEX.Interfaces;
using TALLENEX.StruCam;

namespace ModelParAddOn
{
    /// <summary>
    /// An example add-on: RunCmd reads the model folder's par/model.par and sends each setting.
    /// </summary>
    [Plugin("ModelParAddOn")]
    public class ModelParAddOn : IPlugIn
    {
        public event OutputTextEventHandler OutputTextEvent;
        public event ProgressEventHandler ProgressEvent;

        public void RunCmd(object sender, DoWorkEventArgs eventArgs)
        {
            // The argument is the model folder string that was given to RunWorkerAsync.
            ModelPar modelPar = new ModelPar((string)eventArgs.Argument);
            modelPar.Read();
            string[] settings =
            {
                "Metric: " + modelPar.Metric,
                "Data set: " + modelPar.DataSet,
                "Imperial precision: 1/" + modelPar.ImperialPrecision,
                "Flat text: " + modelPar.FlatText,
                "Contract: " + modelPar.Contract,
            };
            for (int i = 0; i < settings.Length; i++)
            {
                OutputTextEvent(this, new OutputTextEventArgs(settings[i], Color.Green));
                // This is the integer percentage of settings sent so far: with five settings it
                // gives 20, 40, 60, 80 and then 100 after the last.
                ProgressEvent(this, new OutputProgressEventArgs(100 * (i + 1) / settings.Length));
            }
        }

        public void RunOptions(object sender, DoWorkEventArgs eventArgs)
        {
            OutputTextEvent(this, new OutputTextEventArgs("This add-on has no options.", Color.Gray));
        }
    }
}
