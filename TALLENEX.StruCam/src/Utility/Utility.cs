namespace TALLENEX.StruCam.Utility
{
    /// <summary>
    /// Face codes and the transforms from piece to world co-ordinates. The codes go round the
    /// piece's length in the order T, F, B, R (top, front, bottom, rear).
    /// </summary>
    public static class Utility
    {
        private const string VIEWFACES = "TFBR";

        /// <summary>
        /// The one-letter code of a face; the empty string for an undefined face.
        /// </summary>
        public static string GetViewFace(Face face)
        {
            string viewFace = string.Empty;
            switch (face)
            {
                case Face.Web:
                    viewFace = "T";
                    break;
                case Face.TopFlange:
                    viewFace = "F";
                    break;
                case Face.RearWeb:
                    viewFace = "B";
                    break;
                case Face.BottomFlange:
                    viewFace = "R";
                    break;
            }
            return viewFace;
        }

        /// <summary>
        /// The view a face code is now seen in; a code outside TFBR comes back as it is.
        /// </summary>
        public static string FaceToView(this string viewFace, string topViewFace, string frontViewFace)
        {
            int faceIndex = viewFace.Length == 1 ? VIEWFACES.IndexOf(viewFace[0]) : -1;
            if (faceIndex < 0)
            {
                return viewFace;
            }
            int topIndex = VIEWFACES.IndexOf(topViewFace);
            int viewIndex = IsTurnedEndForEnd(topViewFace, frontViewFace) ? topIndex - faceIndex : faceIndex - topIndex;
            return VIEWFACES[(viewIndex + 4) % 4].ToString();
        }

        public static double TransformToWorldX(this double x, Piece piece)
        {
            if (IsTurnedEndForEnd(piece.CurrentTopViewFace, piece.CurrentFrontViewFace))
            {
                return piece.Length - x;
            }
            return x;
        }

        /// <summary>
        /// Y is measured across the web on the two webs and across a flange on the flanges.
        /// </summary>
        public static double TransformToWorldY(this double y, Piece piece, Face face)
        {
            if (IsTurnedEndForEnd(piece.CurrentTopViewFace, piece.CurrentFrontViewFace))
            {
                double width = (face == Face.TopFlange || face == Face.BottomFlange) ? piece.FlangeWidth : piece.Depth;
                return width - y;
            }
            return y;
        }

        /// <summary>
        /// Angles are in degrees.
        /// </summary>
        public static double TransToWorldAngle(this double angle, Face face, Piece piece)
        {
            if (IsTurnedEndForEnd(piece.CurrentTopViewFace, piece.CurrentFrontViewFace))
            {
                return (angle + 180.0) % 360.0;
            }
            return angle;
        }

        /// <summary>
        /// A piece is turned end for end when its front code is the one just before its top code;
        /// otherwise it is only rolled about its length, which changes no co-ordinate.
        /// </summary>
        private static bool IsTurnedEndForEnd(string topViewFace, string frontViewFace)
        {
            int topIndex = VIEWFACES.IndexOf(topViewFace);
            return VIEWFACES.IndexOf(frontViewFace) == (topIndex + 3) % 4;
        }
    }
}
