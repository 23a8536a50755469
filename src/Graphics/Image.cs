/*
 * Draws a textured sprite with a position, rotation, scale, tint and source rectangle, and builds
 * solid rectangle textures whose border fades at its edges. LoadGraphicsContent supplies the
 * SpriteBatch and texture and sets Size to the whole texture. Initialize then resets the transform
 * and derives the source rectangle and a centre origin from Size, and Draw passes all of this to
 * the SpriteBatch. Animation uses CalculateSource to cut a texture into equal frames. Its Update
 * advances a fractional frame position by elapsed time and copies the matching frame into the
 * inherited source rectangle.
 */
namespace nGame.Graphics
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using global::System.Collections.Generic;

    public class Image
    {
        /// <summary>
        /// Point inside the source rectangle that lands on Position and about which the sprite
        /// rotates; Initialize and Animation.Load set it to the centre of one frame.
        /// </summary>
        protected Vector2 origin;
        /// <summary>
        /// Size of one drawn frame in pixels; CalculateSource divides the texture by it to find the
        /// frame grid.
        /// </summary>
        protected Vector2 size;
        protected Rectangle source;
        private Color color;
        private SpriteEffects effects;
        private float layer;
        private double rotation;
        private SpriteBatch spriteBatch;
        private Vector2 position;
        private Vector2 scale;
        private Texture2D texture;

        /// <summary>
        /// The outermost rings fade from transparent up to borderColor, then borderWidth solid
        /// rings follow, then rings blend from borderColor toward color, and color fills everything
        /// inside.
        /// </summary>
        public static Texture2D CreateRectangleTexture(GraphicsDevice graphicsDevice, int width,
            int height, int borderWidth, int borderInnerTransitionWidth, int borderOuterTransitionWidth,
            Color color, Color borderColor)
        {
            Texture2D texture = new Texture2D(graphicsDevice, width, height, false, SurfaceFormat.Color);
            int y = -1;
            int pixelCount = width * height;
            Color[] colorArray = new Color[pixelCount];
            // One colour per ring, indexed from the outer edge inward; ring j holds the pixels
            // exactly j pixels from the nearest edge.
            Color[] colorArray2 = new Color[(borderWidth + borderOuterTransitionWidth) + borderInnerTransitionWidth];
            for (int i = 0; i < borderOuterTransitionWidth; i++)
            {
                // Alpha rises with i from 0; with an outer transition of 2, ring 0 gets alpha 0
                // and ring 1 gets 127.
                float amount = ((float)i) / ((float)borderOuterTransitionWidth);
                colorArray2[i] = new Color(borderColor.R, borderColor.G, borderColor.B, (byte)(255f * amount));
            }
            for (int i = borderOuterTransitionWidth; i < (borderWidth + borderOuterTransitionWidth); i++)
            {
                colorArray2[i] = borderColor;
            }
            for (int i = borderWidth + borderOuterTransitionWidth; i < ((borderWidth + borderOuterTransitionWidth) + borderInnerTransitionWidth); i++)
            {
                // amount falls toward 0 across the inner rings, so they move from borderColor
                // toward the fill; with 3 inner rings it is 0.75, 0.5, 0.25. These colours are
                // fully opaque.
                float amount = 1f - ((i - (borderWidth + borderOuterTransitionWidth)) + 1) / (float)(borderInnerTransitionWidth + 1);
                colorArray2[i] = new Color((byte)MathHelper.Lerp(color.R, borderColor.R, amount), (byte)MathHelper.Lerp(color.G, borderColor.G, amount), (byte)MathHelper.Lerp(color.B, borderColor.B, amount));
            }
            for (int i = 0; i < pixelCount; i++)
            {
                // y starts at -1 and rises at the first pixel of each row, so the first row is 0.
                if ((i % width) == 0)
                {
                    y++;
                }
                int x = i % width;
                bool onRing = false;
                // The first matching ring wins; pixels deeper than every ring keep the fill color.
                for (int j = 0; j < colorArray2.Length; j++)
                {
                    if (InShell(x, y, width, height, j))
                    {
                        colorArray[i] = colorArray2[j];
                        onRing = true;
                        break;
                    }
                }
                if (!onRing)
                {
                    colorArray[i] = color;
                }
            }
            texture.SetData<Color>(colorArray);
            return texture;
        }

        /// <summary>
        /// True when (x, y) lies on the perimeter of the rectangle inset by shell pixels on every
        /// side: on its left or right column within its vertical span, or on its top or bottom row
        /// within its horizontal span.
        /// </summary>
        private static bool InShell(int x, int y, int width, int height, int shell)
        {
            if (((x == shell) && IsBetween((float)y, (float)shell, (float)((height - 1) - shell))) || ((x == ((width - 1) - shell)) && IsBetween((float)y, (float)shell, (float)((height - 1) - shell))))
            {
                return true;
            }
            return (((y == shell) && IsBetween((float)x, (float)shell, (float)((width - 1) - shell))) || ((y == ((height - 1) - shell)) && IsBetween((float)x, (float)shell, (float)((width - 1) - shell))));
        }

        private static bool IsBetween(float value, float min, float max)
        {
            return ((value >= min) && (value <= max));
        }

        public Vector2 Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        public double Rotation
        {
            get
            {
                return this.rotation;
            }
            set
            {
                this.rotation = value;
            }
        }

        public Vector2 Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        public Texture2D image
        {
            get
            {
                return this.texture;
            }
        }

        public void LoadGraphicsContent(SpriteBatch spriteBatch, Texture2D texture)
        {
            this.spriteBatch = spriteBatch;
            this.texture = texture;
            // Size covers the whole texture here; Initialize must run afterwards so its source
            // rectangle and origin cover the texture, and Draw needs the SpriteBatch stored here.
            this.size = new Vector2((float)texture.Width, (float)texture.Height);
        }

        public virtual void Initialize()
        {
            this.position = new Vector2(0f, 0f);
            this.color = Color.White;
            this.rotation = 0.0;
            this.scale = Vector2.One;
            this.effects = SpriteEffects.None;
            this.layer = 0.5f;
            this.source = this.CalculateSource(0);
            // A centre origin makes Position the sprite's centre and makes rotation turn it about
            // that centre.
            this.origin = new Vector2((float)(this.source.Width / 2), (float)(this.source.Height / 2));
        }

        public void Draw(GameTime gameTime)
        {
            this.spriteBatch.Draw(this.texture, this.position, new Rectangle?(this.source), this.color, (float)this.rotation, this.origin, this.scale, this.effects, this.layer);
        }

        /// <summary>
        /// Index 0 or below gives one Size-sized rectangle at the top-left. Higher indices are
        /// 1-based frames counted down each column before moving right. An index past the last
        /// frame clamps to the bottom-right frame. Example: a 300x100 texture with Size 100x100 has
        /// 3 columns of 1 row, and index 2 gives column 2, row 1, so (100, 0, 100, 100).
        /// </summary>
        protected Rectangle CalculateSource(int index)
        {
            if (index <= 0)
            {
                return new Rectangle(0, 0, (int)this.size.X, (int)this.size.Y);
            }
            int column = 1;
            int row = index;
            int frameWidth = (int)this.size.X;
            int frameHeight = (int)this.size.Y;
            int columns = this.texture.Width / frameWidth;
            int rows = this.texture.Height / frameHeight;
            while (row > rows)
            {
                column++;
                row -= rows;
            }
            if (index > (rows * columns))
            {
                column = columns;
                row = rows;
            }
            return new Rectangle((column - 1) * frameWidth, (row - 1) * frameHeight, frameWidth, frameHeight);
        }
    }
    
    /// <summary>
    /// A simple animation class
    /// </summary> 
    public class Animation : Image
    {
        private List<Rectangle> frames;
        private bool isLooped;
        private bool isStarted;
        /// <summary>
        /// Fractional frame position whose integer part indexes frames; public so callers can pick
        /// a frame directly.
        /// </summary>
        public float currentFrame;
        private float framesPerSecond;

        public bool IsStarted
        {
            get { return isStarted; }
            set { isStarted = value; }
        }

        public Animation()
        {
            this.frames = new List<Rectangle>();
        }

        public override void Initialize()
        {
            base.Initialize();
            this.framesPerSecond = 1;
            this.currentFrame = 0;
            this.isLooped = true;
            this.isStarted = true;
        }

        /// <summary>
        /// Size is narrowed to one frame first so that CalculateSource slices the texture; the
        /// rectangles for indices 1 to Frames are then appended in order. speed is in frames per
        /// second.
        /// </summary>
        public void Load(int SizeX, int SizeY, int Frames, bool loop, float speed)
        {
            this.framesPerSecond = speed;
            this.isLooped = loop;

            this.size = new Vector2(SizeX, SizeY);
            origin = new Vector2(this.size.X / 2, this.size.Y / 2);
            for (int f = 1; f <= Frames; f++)
                this.frames.Add(CalculateSource(f));

        }

        public void Play()
        {
            this.isStarted = true;
        }

        public void Stop()
        {
            this.isStarted = false;
        }

        public void Update(GameTime gameTime)
        {

            if (this.isStarted == true)
            {

                // Advances by speed times elapsed seconds; 10 frames per second over 0.016 s adds
                // 0.16.
                this.currentFrame += this.framesPerSecond * (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (this.isLooped == true)
                {
                    // The float remainder wraps the position; with 4 frames, 4.06 becomes 0.06,
                    // which shows frame 0.
                    this.currentFrame %= frames.Count;

                }
                else
                {
                    // Ends on the last frame once the position reaches Count, so the lookup below stays in range.
                    if (this.currentFrame >= frames.Count)
                    {
                        this.currentFrame = frames.Count - 1;
                        this.isStarted = false;
                    }
                }
            }

            // This runs even when stopped, so a currentFrame set from outside still chooses the
            // drawn frame.
            this.source = this.frames[(int)this.currentFrame];
        }
      
    }
}
