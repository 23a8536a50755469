namespace nGame.System
{
    /// <summary>
    /// The way a map object faces, in quarter turns clockwise from North.
    /// </summary>
    public enum Direction
    {
        North,
        East,
        South,
        West
    }
}
