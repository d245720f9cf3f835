namespace TALLENEX.StruCam
{
    /// <summary>
    /// The face of a piece that a hole is on; a new hole's face is Undefined.
    /// </summary>
    public enum Face
    {
        Undefined,
        Web,
        RearWeb,
        TopFlange,
        BottomFlange
    }

    /// <summary>
    /// The tool that makes a hole.
    /// </summary>
    public enum ToolType
    {
        Round,
        PopMark,
        Countersunk,
        Stamp
    }

    /// <summary>
    /// Whether a hole is dimensioned to X or from X.
    /// </summary>
    public enum HoleReference
    {
        To_X,
        From_X
    }

    public enum ProfileDirection
    {
    }

    public enum DimensionReference
    {
    }
}
