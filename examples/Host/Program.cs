/*
 * Loads the ModelParAddOn add-on from the program's own folder and exits with 1 if it did not
 * load. Otherwise it prints the add-on's title, version, text and progress to the console, then
 * runs its command and its options in turn on the loader's shared background worker, with the
 * first argument as the model folder.
 */
using System;
using System.ComponentModel;
using System.Threading;
using TALLENEX.Interfaces;

namespace Host
{
    /// <summary>
    /// Loads the ModelParAddOn add-on from the folder it runs in and runs its command and options
    /// on the worker, with the model folder given as the first argument.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Plugin plugin = new Plugin(AppContext.BaseDirectory, "ModelParAddOn");
            if (!plugin.PostProcessedLoaded)
            {
                Console.WriteLine("The add-on ModelParAddOn was not loaded.");
                return 1;
            }
            Console.WriteLine("Add-on: " + plugin.Title() + " " + plugin.Version());
            plugin.InternalPlugIn.OutputTextEvent += (sender, e) => Console.WriteLine("[" + e.TextColour.Name + "] " + e.Text);
            plugin.InternalPlugIn.ProgressEvent += (sender, e) => Console.WriteLine("Progress: " + e.Porcentage + "%");

            // The command runs before the options, and each Run returns only once its job has
            // completed, because the shared worker cannot start a second job while it is busy.
            Run(plugin.RunCmd, args[0]);
            Run(plugin.RunOptions, args[0]);
            return 0;
        }

        private static void Run(Func<object, DoWorkEventArgs, bool> run, string modelFolder)
        {
            using ManualResetEventSlim done = new ManualResetEventSlim();
            DoWorkEventHandler doWork = (sender, e) => run(sender, e);
            RunWorkerCompletedEventHandler completed = (sender, e) =>
            {
                // An exception thrown inside the work arrives here as e.Error; the wait is still
                // released, so Main goes on.
                if (e.Error != null)
                {
                    Console.WriteLine("Failed: " + e.Error.Message);
                }
                done.Set();
            };
            Plugin.PostProcessorWorker.DoWork += doWork;
            Plugin.PostProcessorWorker.RunWorkerCompleted += completed;
            Plugin.PostProcessorWorker.RunWorkerAsync(modelFolder);
            done.Wait();
            // Unhooking stops the next Run from firing this call's handlers again on the same
            // static worker.
            Plugin.PostProcessorWorker.DoWork -= doWork;
            Plugin.PostProcessorWorker.RunWorkerCompleted -= completed;
        }
    }
}
