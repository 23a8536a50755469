/*
 * Builds a scene of one bordered rectangle panel and one handle object on map tile (2, 2) facing
 * East. Each frame it clears to cornflower blue and draws both inside a single sprite batch. A
 * fresh press of Space advances the handle's status. LoadContent has to run before Update and
 * Draw, because it creates the sprite batch, the panel and the handle that both of them use.
 */
namespace nGame
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using nGame.Graphics;
    using nGame.System;

    public class Game1 : Game
    {
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private Image panel;
        private Handle handle;
        private KeyboardState previousKeyboard;

        public Game1()
        {
            this.graphics = new GraphicsDeviceManager(this);
            this.Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
            this.panel = new Image();
            // The panel's texture is 300 by 200 in SteelBlue and White; the start-screen test
            // expects its white edge near x=305 and SteelBlue at (450, 240).
            this.panel.LoadGraphicsContent(this.spriteBatch, Image.CreateRectangleTexture(this.GraphicsDevice, 300, 200, 4, 3, 4, Color.SteelBlue, Color.White));
            this.panel.Initialize();
            this.panel.Position = new Vector2(450f, 240f);
            // ObjectBase.Update places a tile at tile*50+25, so tile (2, 2) puts the handle's
            // centre at pixel (125, 125).
            this.handle = new Handle(new Vector2(2f, 2f), (int)Direction.East);
            this.handle.LoadGraphicsContent(this.spriteBatch, this.Content);
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            // The status steps only on the frame Space goes down, so holding the key counts once,
            // and only when the handle reports an action.
            if (keyboard.IsKeyDown(Keys.Space) && this.previousKeyboard.IsKeyUp(Keys.Space) && this.handle.hasAction)
            {
                // Map/Handle is a strip of square frames.
                Texture2D strip = this.Content.Load<Texture2D>("Map/Handle");
                // Status wraps over the number of square frames; for example, a 200 by 50 strip
                // gives 4, so status 3 goes back to 0.
                this.handle.ChangeStatus((this.handle.Status + 1) % (strip.Width / strip.Height));
            }
            // Stored after the check, so the next Update compares against this frame's keys.
            this.previousKeyboard = keyboard;
            this.handle.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            this.GraphicsDevice.Clear(Color.CornflowerBlue);
            this.spriteBatch.Begin();
            this.panel.Draw(gameTime);
            this.handle.Draw(gameTime);
            this.spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
