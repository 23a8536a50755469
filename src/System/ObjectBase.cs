namespace nGame.System
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using nGame.Graphics;

    /// <summary>
    /// An object standing on one tile of the map.
    /// </summary>
    public class ObjectBase
    {
        public bool passable;
        public bool hasAction;
        public int Status;
        public AABB aabb;
        protected Vector2 position;
        protected Direction dir;
        protected ContentManager content;
        protected SpriteBatch spriteBatch;
        protected Animation graphicsImage;
        protected int sizeX;
        protected int sizeY;

        public ObjectBase(Vector2 position, int dir)
        {
            this.position = position;
            this.dir = (Direction)dir;
        }

        public virtual void LoadGraphicsContent(SpriteBatch spriteBatch, ContentManager content)
        {
            this.spriteBatch = spriteBatch;
            this.content = content;
            // Initialized here, as Initialize after a subclass's Load would undo its frames and size.
            this.graphicsImage = new Animation();
            this.graphicsImage.Initialize();
        }

        public virtual void ChangeStatus(int i)
        {
        }

        public virtual void Update(GameTime gameTime)
        {
            this.graphicsImage.Update(gameTime);
            // Tiles are 50 px; the image turns about its frame's centre, so it stands at the tile's centre.
            this.graphicsImage.Position = new Vector2(this.position.X * 50 + 25, this.position.Y * 50 + 25);
        }

        public void Draw(GameTime gameTime)
        {
            this.graphicsImage.Draw(gameTime);
        }
    }
}
