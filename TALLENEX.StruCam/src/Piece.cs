using System;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A steel piece that holes belong to; the view faces are the codes of the faces now seen
    /// from the top and from the front, "T" and "F" on an unturned piece.
    /// </summary>
    [Serializable()]
    public class Piece
    {
        private string mCurrentTopViewFace;
        private string mCurrentFrontViewFace;
        private double mLength;
        private double mDepth;
        private double mFlangeWidth;

        public Piece()
        {
            this.CurrentTopViewFace = "T";
            this.CurrentFrontViewFace = "F";
        }

        public string CurrentTopViewFace
        {
            get
            {
                return this.mCurrentTopViewFace;
            }
            set
            {
                this.mCurrentTopViewFace = value;
            }
        }

        public string CurrentFrontViewFace
        {
            get
            {
                return this.mCurrentFrontViewFace;
            }
            set
            {
                this.mCurrentFrontViewFace = value;
            }
        }

        public double Length
        {
            get
            {
                return this.mLength;
            }
            set
            {
                this.mLength = value;
            }
        }

        /// <summary>
        /// Measured across the web.
        /// </summary>
        public double Depth
        {
            get
            {
                return this.mDepth;
            }
            set
            {
                this.mDepth = value;
            }
        }

        /// <summary>
        /// Measured across a flange.
        /// </summary>
        public double FlangeWidth
        {
            get
            {
                return this.mFlangeWidth;
            }
            set
            {
                this.mFlangeWidth = value;
            }
        }
    }
}
