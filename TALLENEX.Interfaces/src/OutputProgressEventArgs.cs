/*
 * Carries one progress value for ProgressEventHandler subscribers; Porcentage stores whatever
 * integer it is given, with no range check.
 */
namespace TALLENEX.Interfaces
{
    public class OutputProgressEventArgs
    {
        int mPercentage;

        public OutputProgressEventArgs(int percent) 
        {
            Porcentage = percent;
        }

        public int Porcentage
        {
            get { return mPercentage; }
            set { mPercentage = value; }
        }
    }
}
