/*
 * A map object that blocks movement, has an action, and shows its Status as one frame of a sprite
 * strip. On load the "Map/Handle" texture becomes a stopped, non-looping strip of square frames,
 * rotated to face the object's direction, and one frame sets the collision box. Each Update copies
 * Status into the animation's frame position before the base update runs.
 */
namespace nGame.System
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    public class Handle : ObjectBase
    {
        public Handle(Vector2 position, int dir)
            : base(position, dir)
        {
            this.passable = false;
            this.hasAction = true;
            // With the index copy in Update, the starting Status of 1 names the second frame of
            // the strip.
            this.Status = 1;
        }

        public override void LoadGraphicsContent(SpriteBatch spriteBatch, ContentManager content)
        {
            base.LoadGraphicsContent(spriteBatch, content);
            Texture2D texture2d = null;
            texture2d = this.content.Load<Texture2D>("Map/Handle");
            this.graphicsImage.LoadGraphicsContent(this.spriteBatch, texture2d);
            // Frames are squares as tall as the texture, so a strip 150 wide and 50 tall yields 3
            // frames.
            this.graphicsImage.Load(texture2d.Height, texture2d.Height, texture2d.Width / texture2d.Height, false, 1f);
            // Stopped so elapsed time never moves the frame; only Status does.
            this.graphicsImage.Stop();
            switch (this.dir)
            {
                case Direction.North:
                    this.graphicsImage.Rotation = 0.0;
                    break;

                case Direction.East:
                    this.graphicsImage.Rotation = MathHelper.PiOver2;
                    break;

                case Direction.South:
                    this.graphicsImage.Rotation = MathHelper.Pi;
                    break;

                case Direction.West:
                    // Each direction turns the sprite a further quarter turn from North; any other
                    // dir value leaves rotation unchanged.
                    this.graphicsImage.Rotation = MathHelper.Pi + MathHelper.PiOver2;
                    break;
            }

            this.sizeX = (int)graphicsImage.Size.X;
            this.sizeY = graphicsImage.image.Height;
            // Tile coordinates become pixels at 50 per tile; the box is one frame, not the whole strip.
            this.aabb = new AABB((int)this.position.X * 50, (int)this.position.Y * 50, sizeX, sizeY);
        }

        public override void ChangeStatus(int i)
        {
            this.Status = i;
        }

        public override void Update(GameTime gameTime)
        {
            // Status is used directly as the frame index, so it must stay below the frame count.
            this.graphicsImage.currentFrame = this.Status;

            base.Update(gameTime);
        }
    }
}
