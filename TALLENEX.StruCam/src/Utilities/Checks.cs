using System;

namespace TALLENEX.StruCam.Utilities
{
    public static class Checks
    {
        /// <summary>
        /// True when the two values differ by no more than the tolerance.
        /// </summary>
        public static bool TolEQ(double first, double second, double tolerance)
        {
            return Math.Abs(first - second) <= tolerance;
        }
    }
}
