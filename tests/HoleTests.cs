/*
 * Checks holes and slots on plain, rolled and end-for-end-turned pieces, then sorting, validity,
 * counting, removal and slot conversion in a hole list. The builders set face, position, diameter
 * and hole code R, so each test states only what differs. Expected world values follow the face
 * order T, F, B, R.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALLENEX.StruCam;
using Xunit;

namespace TALLENEX.Tests
{
    public class HoleTests
    {
        private static Piece TurnedEndForEnd()
        {
            // Front R comes just before top T in TFBR, so this piece counts as turned end for end,
            // and its sizes give the mirrored values asserted below.
            return new Piece { Length = 1000, Depth = 200, FlangeWidth = 100, CurrentTopViewFace = "T", CurrentFrontViewFace = "R" };
        }

        private static Hole NewHole(Piece piece, Face face, double x, double y, double diameter = 10)
        {
            // Every hole and slot built here has diameter 10, which is the amount a round slot
            // adds to its total length.
            return new Hole(piece) { Face = face, X = x, Y = y, Diameter = diameter, HoleCode = 'R' };
        }

        private static Hole NewSlot(Piece piece, double x, double y, double slotLength, double slotAngle)
        {
            Hole slot = NewHole(piece, Face.Web, x, y);
            slot.IsSlot = true;
            slot.SlotLength = slotLength;
            slot.SlotAngle = slotAngle;
            return slot;
        }

        [Fact]
        public void DescribesAHoleAndItsSlot()
        {
            Hole slot = NewSlot(new Piece(), 50, 30, 20, 90);
            Hole popMark = new Hole(new Piece()) { ToolType = ToolType.PopMark, HoleCode = 'R', Face = Face.TopFlange };
            Hole stamp = new Hole(new Piece()) { ToolType = ToolType.Stamp };

            // A slot of length 20 at 90 degrees from (50, 30) ends at (50, 50); its total length
            // of 30 is the slot length plus the round tool's diameter of 10.
            Assert.Equal(50, slot.SlotX, 9);
            Assert.Equal(50, slot.SlotY, 9);
            Assert.Equal(30, slot.TotalSlotLength);
            Assert.True(popMark.IsPopMark);
            Assert.False(popMark.IsStamp);
            Assert.True(stamp.IsStamp);
            // A slot fails when slots are not allowed; with slots allowed, it passes with the code
            // list R but not with SC.
            Assert.False(slot.Valid(false));
            Assert.True(slot.Valid(true, "R"));
            Assert.False(slot.Valid(true, "SC"));
            Assert.True(popMark.Valid(false, "R", "T"));
            Assert.False(popMark.Valid(false, "R", "BFR"));
            Assert.True(Hole.IsFaceValid(Face.Web, "F"));
            Assert.False(Hole.IsFaceValid(Face.TopFlange, "BFR"));
            Assert.False(Hole.IsFaceValid(Face.Undefined, "TBFR"));
            Assert.True(Hole.IsToolValid('S', "RSC"));
            Assert.False(Hole.IsToolValid('P', "RSC"));
        }

        [Fact]
        public void OnlyARoundSlotAddsItsDiameterAndOnlyAVirtualOrSlotHoleIsLeftOut()
        {
            Hole squareSlot = NewSlot(new Piece(), 0, 0, 20, 0);
            squareSlot.ToolType = ToolType.Countersunk;
            Hole virtualHole = NewHole(new Piece(), Face.Web, 0, 0);
            virtualHole.IsVirtual = true;

            // With a countersunk tool the total stays at the slot length of 20, with no diameter
            // added.
            Assert.Equal(20, squareSlot.TotalSlotLength);
            Assert.False(virtualHole.Valid(false));
            Assert.True(virtualHole.Valid(true));
        }

        [Fact]
        public void PlacesAHoleOnAPieceRolledOrTurnedEndForEnd()
        {
            Piece rolled = new Piece { CurrentTopViewFace = "F", CurrentFrontViewFace = "B" };
            Hole rolledWeb = NewHole(rolled, Face.Web, 100, 50);
            rolledWeb.SlotAngle = 30;
            Hole rolledFlange = NewHole(rolled, Face.TopFlange, 100, 20);
            // The piece is not turned, since front B is not just before top F. Web code T at index
            // 0, less top index 1, wraps to 3, which is view R, the bottom flange; X, Y and the
            // angle stay as given.
            Assert.Equal("R", rolledWeb.View);
            Assert.Equal(Face.BottomFlange, rolledWeb.WorldFace);
            Assert.Equal(Face.BottomFlange, rolledWeb.WorldHoleFaceCode);
            Assert.Equal(100, rolledWeb.WorldX);
            Assert.Equal(50, rolledWeb.WorldY);
            Assert.Equal(30, rolledWeb.WorldSlotAngle);
            Assert.Equal("T", rolledFlange.View);
            Assert.Equal(Face.Web, rolledFlange.WorldFace);

            Piece turned = TurnedEndForEnd();
            Hole web = NewHole(turned, Face.Web, 100, 50);
            web.SlotAngle = 30;
            Hole flange = NewHole(turned, Face.TopFlange, 100, 20);
            // Turned: X is 1000 - 100, web Y is depth 200 - 50, and the angle is 30 + 180.
            Assert.Equal(900, web.WorldX);
            Assert.Equal(150, web.WorldY);
            Assert.Equal(210, web.WorldSlotAngle);
            Assert.Equal("T", web.View);
            Assert.Equal(Face.Web, web.WorldFace);
            // When turned, the view index is the top index minus the face index: 0 - 1 wraps to 3,
            // which is view R. Flange Y is measured from the other edge, 100 - 20 = 80.
            Assert.Equal("R", flange.View);
            Assert.Equal(Face.BottomFlange, flange.WorldFace);
            Assert.Equal(80, flange.WorldY);
        }

        [Fact]
        public void AHoleSeenFromBelowIsOnTheRearWebOnlyWhenCountersunk()
        {
            Piece piece = new Piece();
            Hole round = NewHole(piece, Face.RearWeb, 0, 0);
            Hole countersunk = NewHole(piece, Face.RearWeb, 0, 0);
            countersunk.ToolType = ToolType.Countersunk;

            // On an unturned piece the rear web is seen in view B, and its hole face is given as
            // the web unless the tool is countersunk. An undefined face gives an empty view.
            Assert.Equal("B", round.View);
            Assert.Equal(Face.RearWeb, round.WorldFace);
            Assert.Equal(Face.Web, round.WorldHoleFaceCode);
            Assert.Equal(Face.RearWeb, countersunk.WorldHoleFaceCode);
            Assert.Equal(string.Empty, new Hole(piece).View);
        }

        [Fact]
        public void SortsHolesByWorldXAsThePieceIsTurned()
        {
            foreach (Piece piece in new[] { new Piece { Length = 1000 }, TurnedEndForEnd() })
            {
                Hole far = NewHole(piece, Face.Web, 300, 0);
                Hole near = NewHole(piece, Face.Web, 100, 0);
                List<Hole> holes = new List<Hole> { far, near };

                // Sorting goes by world X. Unturned, the hole at 100 comes first; turned, 300 maps
                // to 700 and 100 maps to 900, so the far hole comes first.
                holes.Sort();

                Assert.Equal(piece.CurrentFrontViewFace == "F" ? near : far, holes[0]);
            }
        }

        [Fact]
        public void HolesInOneColumnSortByFaceThenDiameterThenY()
        {
            Piece piece = new Piece();
            Hole flange = NewHole(piece, Face.TopFlange, 100.5, 0);
            Hole wide = NewHole(piece, Face.Web, 100, 0, 20);
            Hole high = NewHole(piece, Face.Web, 100, 90);
            Hole low = NewHole(piece, Face.Web, 100.5, 10);
            List<Hole> holes = new List<Hole> { flange, wide, high, low };

            // X values of 100 and 100.5 fall in one column, so the face decides first (web before
            // top flange), then diameter 10 before 20, then Y 10 before 90.
            holes.Sort();

            Assert.Equal(new[] { low, high, wide, flange }, holes);
            // A half-unit difference in X and Y still compares equal, while comparing with null
            // throws.
            Assert.Equal(0, low.CompareTo(NewHole(piece, Face.Web, 100, 10.5)));
            Assert.Throws<ArgumentException>(() => low.CompareTo(null));
        }

        [Fact]
        public void CountsAndClearsAPiecesHoles()
        {
            Piece piece = new Piece();
            HolesList holes = new HolesList(piece)
            {
                NewHole(piece, Face.Web, 10, 0),
                NewSlot(piece, 20, 0, 30, 0),
                new Hole(piece) { ToolType = ToolType.PopMark },
                new Hole(piece) { X = 40, ToolType = ToolType.Stamp },
                new Hole(piece) { X = 50, ToolType = ToolType.Stamp },
                new Hole(piece) { IsVirtual = true },
            };

            // Of the six entries, four count as holes; of the stamps at X 40 and 50, the mark
            // position reported is 40.
            Assert.Equal(1, holes.GetNumberOfSlots);
            Assert.Equal(1, holes.GetNumberOfPopMarks);
            Assert.True(holes.HasPopMarks());
            Assert.Equal(4, holes.GetNumberOfHoles());
            Assert.True(holes.GetMarkPosition(out double markPosition));
            Assert.Equal(40, markPosition);

            holes.RemoveSlots();
            holes.RemovePopMarks();
            holes.RemoveVirtualHoles();
            holes.RemoveMark();

            // Only the plain round hole is left, so RemoveMark took both stamps; with no mark, the
            // call returns false and sets the position to 0.
            Assert.Single(holes);
            Assert.False(holes.HasPopMarks());
            Assert.False(holes.GetMarkPosition(out markPosition));
            Assert.Equal(0, markPosition);
        }

        [Fact]
        public void TurnsSlotsIntoHoles()
        {
            Piece piece = new Piece();
            HolesList single = new HolesList(piece) { NewSlot(piece, 0, 0, 20, 0) };
            single.ConvertSlotsToSingleHole();
            // The slot from 0 to 20 along X stays as a virtual entry, and a plain hole is added at
            // its midpoint, X 10.
            Assert.Equal(2, single.Count);
            Assert.True(single[0].IsVirtual);
            Assert.Equal(10, single[1].X, 9);
            Assert.Equal(0, single[1].Y, 9);
            Assert.False(single[1].IsSlot || single[1].IsVirtual);

            HolesList ends = new HolesList(piece) { NewSlot(piece, 0, 0, 20, 90), NewHole(piece, Face.Web, 5, 5) };
            ends[0].SlotId = 7;
            ends.AddVirtualHoles();
            // The second call adds nothing, leaving three entries. The virtual end of a 90-degree
            // slot of length 20 sits at Y 20 and carries the slot's id, 7.
            ends.AddVirtualHoles();
            Hole end = ends.Single(hole => hole.IsVirtual);
            Assert.Equal(3, ends.Count);
            Assert.Equal(20, end.Y, 9);
            Assert.Equal(7, end.SlotId);

            ends.ConvertSlotsToTwoHoles();
            Assert.True(ends[0].IsVirtual);
            Assert.False(ends[1].IsVirtual);
            ends.RemoveVirtualHoles();
            Assert.Equal(5, ends.Single().X);
        }
    }
}
