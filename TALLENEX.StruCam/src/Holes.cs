using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.StruCam.Utilities;
using TALLENEX.StruCam.Utility;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Hole class is to construct and handle holes
    /// </summary>
    [Serializable()]
    public class Hole : IComparable<Hole>
    {

        #region Constants
        public const double SAMEDIAMETERTOLERANCE = 0.0001;
        #endregion

        #region fields
        private double mDiameter;
        private ProfileDirection mHoleDirection;
        private double mX, mY;
        private ToolType mToolType;
        private HoleReference mHoleReference;
        private int mSlotID;
        private bool mIsSlot, mIsVirtual;
        private double mSlotAngle;
        private double mSlotHeight;
        private double mSlotLength;
        private char mHoleCode;
        private bool mActiveHole;
        private readonly Piece mPiece;
        private DimensionReference? mDimReference;
        private double? mHeadDiameter;
        private double? mDepth;
        private double mCounterSunkAngle;
        private Face mFace;
        #endregion

        #region Constructors
        public Hole(Piece currentPiece)
        {
            this.mPiece = currentPiece;
            this.IsVirtual = false;
            this.IsSlot = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Diameter property
        /// </summary>
        public double Diameter
        {
            get
            {
                return this.mDiameter;
            }
            set
            {
                this.mDiameter = value;
            }
        }
        /// <summary>
        /// Gets the parent piece that this hole belongs to.
        /// </summary>
        public Piece ParentPiece
        {
            get
            {
                return this.mPiece;
            }
        }
        /// <summary>
        /// HoleDirection property
        /// </summary>
        public ProfileDirection HoleDirection
        {
            get
            {
                return this.mHoleDirection;
            }
            set
            {
                this.mHoleDirection = value;
            }
        }

        /// <summary>
        /// X Property
        /// </summary>
        public double X
        {
            get
            {
                return this.mX;
            }
            set
            {
                this.mX = value;
            }
        }

        /// <summary>
        /// Y Property
        /// </summary>
        public double Y
        {
            get
            {
                return this.mY;
            }
            set
            {
                this.mY = value;
            }
        }

        /// <summary>
        /// ToolType Property
        /// </summary>
        public ToolType ToolType
        {
            get
            {
                return this.mToolType;
            }
            set
            {
                this.mToolType = value;
            }
        }

        /// <summary>
        /// To_X and From_X
        /// </summary>
        public HoleReference HoleRef
        {
            get
            {
                return this.mHoleReference;
            }
            set
            {
                this.mHoleReference = value;
            }
        }
        /// <summary>
        /// Hole Code property
        /// </summary>
        public char HoleCode
        {
            get
            {
                return this.mHoleCode;
            }
            set
            {
                this.mHoleCode = value;
            }
        }
        /// <summary>
        /// Hole Face property
        /// </summary>
        public Face Face
        {
            get
            {
                return this.mFace;
            }
            set
            {
                this.mFace = value;
            }
        }
        /// <summary>
        /// Hole Slot ID property.
        /// </summary>
        public int SlotId
        {
            get
            {
                return this.mSlotID;
            }
            set
            {
                this.mSlotID = value;
            }
        }

        public double SlotLength
        {
            get
            {
                return this.mSlotLength;
            }
            set
            {
                this.mSlotLength = value;
            }
        }

        public double SlotHeight
        {
            get
            {
                return this.mSlotHeight;
            }
            set
            {
                this.mSlotHeight = value;
            }
        }

        public double TotalSlotLength
        {
            get
            {
                // For a round tool the stored SlotLength runs centre to centre, so the tool
                // diameter is added to get the full cut length; a 20 long slot with a 10 diameter
                // tool cuts 30.
                double length = this.SlotLength;
                if (this.IsSlot && this.ToolType == ToolType.Round)
                {
                    length = this.SlotLength + this.Diameter;
                }

                return length;
            }
        }
        /// <summary>
        /// Is the hole in a slot
        /// </summary>
        public bool IsSlot
        {
            get
            {
                return this.mIsSlot;
            }
            set
            {
                this.mIsSlot = value;
            }
        }
        /// <summary>
        /// Is this a virtual hole created to do flat work, not a physical hole
        /// </summary>
        public bool IsVirtual
        {
            get
            {
                return this.mIsVirtual;
            }
            set
            {
                this.mIsVirtual = value;
            }
        }
        /// <summary>
        /// Hole slot angle property
        /// </summary>
        public double SlotAngle
        {
            get
            {
                return this.mSlotAngle;
            }
            set
            {
                this.mSlotAngle = value;
            }
        }

        /// <summary>
        /// Hole slot X co-ordinate
        /// </summary>
        public double SlotX
        {
            // SlotX and SlotY give the far end of the slot centre line, measured from the hole
            // centre at (X, Y).
            get
            {
                // SlotAngle is in degrees; an angle of 90 with SlotLength 20 gives SlotX equal to X
                // and SlotY equal to Y + 20.
                return this.X + this.SlotLength * Math.Cos(this.SlotAngle * (Math.PI / 180.0));
            }
        }

        public double SlotY
        {
            get
            {
                return this.Y + this.SlotLength * Math.Sin(this.SlotAngle * (Math.PI / 180.0));
            }
        }

        /// <summary>
        /// This hole is a PopMark based on the tool type.
        /// </summary>
        public bool IsPopMark
        {
            get
            {
                if (this.ToolType == ToolType.PopMark)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// to control if punch hole is the active hole
        /// </summary>
        public bool ActivateHole
        {
            get
            {
                return this.mActiveHole;
            }
            set
            {
                this.mActiveHole = value;
            }
        }

        /// <summary>
        /// View is a combination of the Face and the Piece Orientation.
        /// </summary>
        public string View
        {
            // The hole face is first turned into a view code, then remapped by the piece's current
            // top and front view faces, so the result changes when the piece is turned.
            get
            {
                String viewFace = Utility.Utility.GetViewFace(Face);
                return viewFace.FaceToView(this.mPiece.CurrentTopViewFace, this.mPiece.CurrentFrontViewFace);
            }
        }

        /// <summary>
        /// CounterSunk Angle
        /// </summary>
        public double CounterSunkAngle
        {
            get
            {
                return this.mCounterSunkAngle;
            }
            set
            {
                this.mCounterSunkAngle = value;
            }
        }

        /// <summary>
        /// Dim Reference
        /// </summary>
        public DimensionReference? DimReference
        {
            get
            {
                return this.mDimReference;
            }
            set
            {
                this.mDimReference = value;
            }
        }

        /// <summary>
        /// Headdiameter
        /// </summary>
        public double? HeadDiameter
        {
            get
            {
                return this.mHeadDiameter;
            }
            set
            {
                this.mHeadDiameter = value;
            }
        }
        /// <summary>
        /// Depth
        /// </summary>
        public double? Depth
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
        #endregion

        /// <summary>
        /// Compares two holes by world X, world face, diameter and world Y.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(Hole other)
        {
            // A null argument throws rather than sorting first, so a list passed to Sort must hold
            // no null entries.
            if (other == null)
            {
                throw new ArgumentException("Hole Object Required");
            }
            // Ordering is X,Face, Diameter, Y
            int returnValue = -1;
            // Holes within 1.0 of each other in world X are treated as the same column, so
            // ordering falls through to face, then diameter, then world Y.
            if (Math.Abs(this.WorldX - other.WorldX) < 1.0D)
            {
                if (this.WorldFace == other.WorldFace)
                {
                    // Diameters within 0.1 count as equal here, a much looser tolerance than
                    // SAMEDIAMETERTOLERANCE.
                    if (Math.Abs(this.Diameter - other.Diameter) < 0.1)
                    {
                        if (Math.Abs(this.WorldY - other.WorldY) < 1.0D)
                        {
                            // Zero is returned only when X, face, diameter and Y all match within
                            // tolerance; every other unequal case that is not greater falls back
                            // to -1.
                            returnValue = 0;
                        }
                        else if (this.WorldY > other.WorldY)
                        {
                            returnValue = 1;
                        }
                    }
                    else if (this.Diameter > other.Diameter)
                    {
                        returnValue = 1;
                    }
                }
                else if (HoleOrderIndex(this.WorldFace) > HoleOrderIndex(other.WorldFace))
                {
                    returnValue = 1;
                }
            }
            else if (this.WorldX > other.WorldX)
            {
                returnValue = 1;
            }

            return returnValue;

        }



        #region methods
        /// <summary>
        /// Is the hole valid?
        /// </summary>
        /// <param name="bIncludedSlots">includes slots</param>
        /// <returns>is it valiid</returns>
        public bool Valid(bool bIncludedSlots)
        {
            // Any hole code of R, S or C on any of the four faces is valid.
            const string VALIDHOLES = "RSC";
            const string VALIDFACES = "TBFR";
            return this.Valid(bIncludedSlots, VALIDHOLES, VALIDFACES);
        }

        /// <summary>
        /// Is the hole valid
        /// </summary>
        /// <param name="bIncludedSlots">includes slots</param>
        /// <param name="strHoles">Valid Holes</param>
        /// <returns>is it valid</returns>
        public bool Valid(bool bIncludedSlots, string strHoles)
        {
            const string VALIDDEFAULTFACES = "TBFR";
            return this.Valid(bIncludedSlots, strHoles, VALIDDEFAULTFACES);
        }

        /// <summary>
        /// Is the hole valid
        /// </summary>
        /// <param name="bIncludedSlots">includes slots</param>
        /// <param name="strHoles">valid holes</param>
        /// <param name="strFaces">Valid Faces</param>
        /// <returns></returns>
        public bool Valid(bool bIncludedSlots, string strHoles, string strFaces)
        {
            // A hole passes when its hole code and face are in the lists, unless slots are excluded
            // and it is a slot or a virtual hole.
            bool bReturnValue = IsToolValid(this.HoleCode, strHoles) && IsFaceValid(this.Face, strFaces);
            if (!bIncludedSlots)
            {
                if (this.IsSlot || this.IsVirtual)
                {
                    //The Hole is not to be included in a list so slots and virtual holes are excluded
                    return false;

                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Hole orientation is valid
        /// </summary>
        /// <param name="currentHoleFace">face code  top web bottom or rear</param>
        /// <param name="validFaceCodes">valid face code list</param>
        /// <returns>is it valid</returns>
        public static bool IsFaceValid(Face currentHoleFace, string validFaceCodes)
        {
            bool bReturnValue = false;
            switch (currentHoleFace)
            {
                case Face.TopFlange:
                    if (validFaceCodes.IndexOf('T') > -1)
                    {
                        bReturnValue = true;
                    }
                    break;
                case Face.BottomFlange:
                    if (validFaceCodes.IndexOf('B') > -1)
                    {
                        bReturnValue = true;
                    }
                    break;
                case Face.Web:
                    if (validFaceCodes.IndexOf('F') > -1)
                    {
                        bReturnValue = true;
                    }
                    break;
                case Face.RearWeb:
                    if (validFaceCodes.IndexOf('R') > -1)
                    {
                        bReturnValue = true;
                    }
                    break;
            }
            return bReturnValue;
        }
        /// <summary>
        /// Is the hole type valid?
        /// </summary>
        /// <param name="toolCode">tool code</param>
        /// <param name="strHoles">Valid Codes</param>
        /// <returns>is it valid</returns>
        public static bool IsToolValid(Char toolCode, string strHoles)
        {
            bool bReturnValue = false;
            if (strHoles.IndexOf(toolCode) > -1)
            {
                bReturnValue = true;
            }
            return bReturnValue;
        }
        /// <summary>
        /// Rank the face for ordering
        /// </summary>
        /// <param name="face">face order</param>
        /// <returns>rank of face</returns>
        private static int HoleOrderIndex(Face face)
        {
            int returnValue;
            if (face == Face.Web)
            {
                returnValue = 0;
            }
            else if (face == Face.RearWeb)
            {
                returnValue = 1;
            }
            else if (face == Face.TopFlange)
            {
                returnValue = 2;
            }
            else if (face == Face.BottomFlange)
            {
                returnValue = 3;
            }
            else
            {
                returnValue = 4;
            }

            return returnValue;

        }
        #endregion

        /// <summary>
        /// X value
        /// </summary>
        public double WorldX
        {
            get
            {
                return this.mX.TransformToWorldX(this.mPiece);
            }
        }
        /// <summary>
        /// Y Value
        /// </summary>
        public double WorldY
        {
            get
            {
                return this.mY.TransformToWorldY(this.mPiece, this.Face);
            }
        }
        /// <summary>
        /// Slot Angle
        /// </summary>
        public double WorldSlotAngle
        {
            get
            {
                return this.mSlotAngle.TransToWorldAngle(this.Face, this.mPiece);
            }
        }

        /// <summary>
        /// Hole on front face
        /// </summary>
        public Face WorldHoleFaceCode
        {
            get
            {
                String sFrontViewFaceCode = this.View;
                Face worldHoleFaceCode = Face.Undefined;
                if (sFrontViewFaceCode == "T")
                {
                    worldHoleFaceCode = Face.Web;
                }
                else if (sFrontViewFaceCode == "B")
                {
                    if (this.ToolType != ToolType.Countersunk)
                    {
                        worldHoleFaceCode = Face.Web;
                    }
                    else
                    {
                        worldHoleFaceCode = Face.RearWeb;

                    }
                }
                else if (sFrontViewFaceCode == "F")
                {
                    worldHoleFaceCode = Face.TopFlange;
                }
                else if (sFrontViewFaceCode == "R")
                {
                    worldHoleFaceCode = Face.BottomFlange;
                }
                return worldHoleFaceCode;
            }
        }

        public bool IsStamp
        {
            get
            {
                if (this.ToolType == ToolType.Stamp)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Hole face on Beam Co-ordinate system
        /// </summary>
        public Face WorldFace
        {
            get
            {
                String sFrontViewFaceCode = this.View;
                Face worldFace = Face.Web;
                switch (sFrontViewFaceCode)
                {
                    case "T":
                        worldFace = Face.Web;
                        break;
                    case "B":
                        worldFace = Face.RearWeb;
                        break;
                    case "F":
                        worldFace = Face.TopFlange;
                        break;
                    case "R":
                        worldFace = Face.BottomFlange;
                        break;
                }
                return worldFace;
            }

        }
    }

    /// <summary>
    /// Holes List to hold holes in a piece
    /// </summary>
    [Serializable()]
    public class HolesList : List<Hole>
    {

        #region Constants
        /// <summary>
        /// This is the X and Y tolerance used to decide that a slot end already has a virtual hole.
        /// </summary>
        private const double TOLD2 = 0.01;
        #endregion

        #region Fields
        private readonly Piece mPiece;
        #endregion

        /// <summary>
        /// Holes List Holds holes in a piece
        /// </summary>
        /// <param name="currentPiece">the Current Piece</param>
        public HolesList(Piece currentPiece)
        {
            this.mPiece = currentPiece;
        }

        /// <summary>
        /// Count the slots
        /// </summary>
        public int GetNumberOfSlots
        {
            get
            {
                int numberOfSlots = 0;
                foreach (Hole temporaryHole in this)
                {
                    if (temporaryHole.IsSlot)
                    {
                        ++numberOfSlots;
                    }
                }

                return numberOfSlots;
            }
        }

        /// <summary>
        /// Counts the pop marks
        /// </summary>
        public int GetNumberOfPopMarks
        {
            get
            {
                int numberOfPopMarks = 0;
                foreach (Hole temporaryHole in this)
                {
                    if (temporaryHole.IsPopMark)
                    {
                        ++numberOfPopMarks;
                    }
                }

                return numberOfPopMarks;
            }
        }
        /// <summary>
        /// Checks if the holes list has a pop mark in it?
        /// </summary>
        /// <returns></returns>
        public bool HasPopMarks()
        {
            foreach (Hole hole in this)
            {
                if (hole.IsPopMark)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Helper function
        /// </summary>
        /// <param name="strHoleTypes"></param>
        /// <param name="strFaceTypes"></param>
        private static void SetFaceAndHoleDefaults(ref string strHoleTypes, ref string strFaceTypes)
        {
            if (string.IsNullOrEmpty(strHoleTypes))
            {
                strHoleTypes = "RCS";
            }
            if (string.IsNullOrEmpty(strFaceTypes))
            {
                strFaceTypes = "TBFR";
            }
        }
        /// <summary>
        /// Convert Slots to Single Holes, update current hole list to include new slot converted holes
        /// </summary>
        public void ConvertSlotsToSingleHole()
        {
            List<Hole> newHoleList = new List<Hole>();
            foreach (Hole currentHole in this)
            {
                if (currentHole.IsSlot)
                {
                    Hole newSlotHole = new Hole(this.mPiece);

                    // Midpoint of start and end: a slot from (0, 0) with length 20 at 0 degrees
                    // gives a hole at (10, 0).
                    double startPositionPlusHalfSlotX = 0.5 * currentHole.X + 0.5 * currentHole.SlotX;
                    double startPositionPlusHalfSlotY = 0.5 * currentHole.Y + 0.5 * currentHole.SlotY;
                    newSlotHole.X = startPositionPlusHalfSlotX;
                    newSlotHole.Y = startPositionPlusHalfSlotY;
                    newSlotHole.Diameter = currentHole.Diameter;
                    newSlotHole.HoleCode = currentHole.HoleCode;
                    newSlotHole.Face = currentHole.Face;
                    newSlotHole.ToolType = currentHole.ToolType;
                    // The slot itself stays in the list, flagged virtual, so RemoveVirtualHoles
                    // can drop it later.
                    currentHole.IsVirtual = true;

                    newHoleList.Add(newSlotHole);


                }

            }

            // Just add the list onto the end of existing list
            foreach (Hole eachHole in newHoleList)
            {
                this.Add(eachHole);
            }
        }

        /// <summary>
        /// Marks every slot in the list as virtual
        /// </summary>
        public void ConvertSlotsToTwoHoles()
        {

            foreach (Hole currentHole in this)
            {
                if (currentHole.IsSlot && !currentHole.IsVirtual)
                {
                    currentHole.IsVirtual = true;
                }
            }
        }

        /// <summary>
        /// Removes the slots
        /// </summary>
        public void RemoveSlots()
        {
            // The loop runs from the end so that RemoveAt does not shift entries that have not yet
            // been checked.
            for (int holeIndex = this.Count - 1; holeIndex >= 0; holeIndex--)
            {
                Hole currentHole = this[holeIndex];
                if (currentHole.IsSlot)
                {
                    this.RemoveAt(holeIndex);
                }
            }
        }

        /// <summary>
        /// Removes the pop marks
        /// </summary>
        public void RemovePopMarks()
        {
            for (int holeIndex = this.Count - 1; holeIndex >= 0; holeIndex--)
            {
                Hole currentHole = this[holeIndex];
                if (currentHole.ToolType == ToolType.PopMark)
                {
                    this.RemoveAt(holeIndex);
                }
            }
        }

        /// <summary>
        /// Dump the virtual holes.
        /// </summary>
        public void RemoveVirtualHoles()
        {
            for (int holeIndex = this.Count - 1; holeIndex >= 0; holeIndex--)
            {
                Hole currentHole = this[holeIndex];
                if (currentHole.IsVirtual)
                {
                    this.RemoveAt(holeIndex);
                }
            }
        }
        /// <summary>
        /// Dump the stamp marks.
        /// </summary>
        public void RemoveMark()
        {
            for (int holeIndex = this.Count - 1; holeIndex >= 0; holeIndex--)
            {
                Hole currentHole = this[holeIndex];
                if (currentHole.ToolType == ToolType.Stamp)
                {
                    this.RemoveAt(holeIndex);
                }
            }
        }

        /// <summary>
        /// Return stamp mark position to caller
        /// </summary>
        public bool GetMarkPosition(out double markPosition)
        {
            bool hasStamp = false;
            markPosition = 0.0;
            foreach (Hole currentHole in this)
            {
                if (currentHole.ToolType == ToolType.Stamp)
                {
                    markPosition = currentHole.X;
                    hasStamp = true;
                    break;
                }
            }

            return hasStamp;
        }

        /// <summary>
        /// Adds in the virtual holes
        /// </summary>
        public void AddVirtualHoles()
        {
            // These queries are deferred and read the list each time they are enumerated; the new
            // holes are added only after they are done, so this is safe.
            IEnumerable<Hole> virtualHoles = from holes in this
                                             where holes.IsVirtual
                                             select holes;

            IEnumerable<Hole> slots =
                                      from holes in this
                                      where holes.IsSlot
                                      select holes;



            int numberOfSlots = slots.Count();



            List<Hole> holeToAddToList = new List<Hole>();

            if (numberOfSlots > 0)
            {
                foreach (Hole currentSlot in slots)
                {
                    double slotX = currentSlot.SlotX;
                    double slotY = currentSlot.SlotY;
                    Face currentFace = currentSlot.Face;
                    bool doesHoleAlreadyExist = false;
                    foreach (Hole existingHole in virtualHoles)
                    {
                        if (existingHole.Face == currentFace)
                        {
                            if (Checks.TolEQ(slotX, existingHole.X, TOLD2) && Checks.TolEQ(slotY, existingHole.Y, TOLD2))
                            {
                                doesHoleAlreadyExist = true;
                            }
                        }
                    }

                    if (!doesHoleAlreadyExist)
                    {
                        // The new hole takes the slot's SlotId so it can be matched back to its
                        // slot.
                        Hole currentHole = new Hole(currentSlot.ParentPiece);
                        currentHole.X = slotX;
                        currentHole.Y = slotY;
                        currentHole.Face = currentFace;
                        currentHole.IsVirtual = true;
                        currentHole.SlotId = currentSlot.SlotId;
                        currentHole.ToolType = currentSlot.ToolType;
                        currentHole.Diameter = currentSlot.Diameter;
                        holeToAddToList.Add(currentHole);
                    }
                }
            }


            if (holeToAddToList.Count > 0)
            {
                this.AddRange(holeToAddToList);
            }
        }


        /// <summary>
        /// Counts the number of holes, excluding stamps
        /// </summary>
        /// <returns> Number of holes</returns>
        public int GetNumberOfHoles()
        {
            IEnumerable<Hole> nonStampHoles = from holes in this where !holes.IsStamp select holes;
            return nonStampHoles.Count();
        }


    }
}
