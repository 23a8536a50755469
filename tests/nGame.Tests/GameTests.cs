/*
 * These tests run on the shared GPU thread. The first checks a Handle's flags, collision box,
 * facing rotation and shown frame after a status change, then renders it to confirm it covers its
 * 50 px tile. The second reads the pixels the game drew in its first frame. ShownHandle exposes
 * the protected animation so these checks can see its frame and rotation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using nGame.Graphics;
using nGame.System;
using Xunit;

public class GameTests
{
    class ShownHandle : Handle
    {
        public ShownHandle(Vector2 tile, int dir) : base(tile, dir) { }
        public Animation Shown => this.graphicsImage;
    }

    [Fact]
    public void HandleShowsTheFrameOfItsStatusOverItsTile()
    {
        Gpu.Run(game =>
        {
            SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
            ShownHandle handle = new ShownHandle(new Vector2(1f, 2f), (int)Direction.East);
            handle.LoadGraphicsContent(batch, game.Content);
            Assert.False(handle.passable);
            Assert.True(handle.hasAction);
            // Tile (1, 2) times 50 px gives a box at (50, 100) that is one tile, 50 by 50.
            Assert.Equal((50, 100, 50, 50), (handle.aabb.X, handle.aabb.Y, handle.aabb.Width, handle.aabb.Height));
            // East is one quarter turn from North, π/2 radians.
            Assert.Equal(Math.PI / 2, handle.Shown.Rotation, 6);

            handle.ChangeStatus(2);
            handle.Update(Gpu.Seconds(1));
            // After one second the frame is still 2 and the animation isn't running, so the status
            // selects a frame instead of playing one.
            Assert.Equal(2f, handle.Shown.currentFrame);
            Assert.False(handle.Shown.IsStarted);

            // Pixels are indexed row*200+column; the tile spans x 50..99 and y 100..149, so x=49,
            // x=100 and row 150 lie just outside it.
            Color[] pixels = Gpu.Render(game.GraphicsDevice, batch, 200, 200, () => handle.Draw(Gpu.Seconds(0)));
            Color grey = new Color(128, 128, 128);
            Assert.Equal(grey, pixels[100 * 200 + 50]);
            Assert.Equal(grey, pixels[149 * 200 + 99]);
            Assert.Equal(Color.Transparent, pixels[100 * 200 + 49]);
            Assert.Equal(Color.Transparent, pixels[100 * 200 + 100]);
            Assert.Equal(Color.Transparent, pixels[150 * 200 + 50]);
        });
    }

    [Fact]
    public void StartDrawsThePanelAndTheHandle()
    {
        Gpu.Run(game =>
        {
            int width = game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            Color[] screen = game.Screen;
            Assert.Equal(Color.CornflowerBlue, screen[10 * width + 10]);
            Assert.Equal(Color.White, screen[240 * width + 305]);
            Assert.Equal(Color.SteelBlue, screen[240 * width + 450]);
            // (125, 125) is the centre of tile (2, 2), where Game1 places its handle.
            Assert.Equal(new Color(128, 128, 128), screen[125 * width + 125]);
        });
    }
}
