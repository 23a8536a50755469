namespace nGame.System
{
    /// <summary>
    /// An axis-aligned collision box in pixels.
    /// </summary>
    public class AABB
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public AABB(int x, int y, int width, int height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }
    }
}
