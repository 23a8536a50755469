/*
 * Checks Image and Animation on the GPU thread. The tests cover the layered rectangle texture,
 * where an image lands and how it turns, the order in which an animation walks its sheet, and how
 * a non-looping animation stops. Each test reads back real pixels or the animation's frame state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using nGame.Graphics;
using Xunit;

public class GraphicsTests
{
    [Fact]
    public void RectangleTextureHasFadeBorderBlendAndFillRings()
    {
        Gpu.Run(game =>
        {
            // Row 7, columns 0 to 6, runs from the left edge to the centre: two fading pixels
            // (alpha 0, then 127), two solid border pixels, two blends toward the fill, then the
            // fill.
            Texture2D texture = Image.CreateRectangleTexture(game.GraphicsDevice, 14, 14, 2, 2, 2, new Color(0, 0, 200), new Color(200, 100, 0));
            Color[] pixels = new Color[14 * 14];
            texture.GetData(pixels);
            Color[] row = pixels.AsSpan(7 * 14, 7).ToArray();
            Assert.Equal(new Color[]
            {
                new Color(200, 100, 0, 0), new Color(200, 100, 0, 127),
                new Color(200, 100, 0), new Color(200, 100, 0),
                new Color(133, 66, 66), new Color(66, 33, 133),
                new Color(0, 0, 200)
            }, row);
            // The corner lies on the outermost ring only.
            Assert.Equal(new Color(200, 100, 0, 0), pixels[0]);
        });
    }

    [Fact]
    public void ImageDrawsAtItsPositionAndTurnsAboutItsCentre()
    {
        Gpu.Run(game =>
        {
            SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
            Image image = new Image();
            // A 4 by 2 texture with red on the left half and blue on the right half of both rows.
            image.LoadGraphicsContent(batch, Gpu.Texture(game.GraphicsDevice, 4,
                Color.Red, Color.Red, Color.Blue, Color.Blue, Color.Red, Color.Red, Color.Blue, Color.Blue));
            image.Initialize();
            // Centred at (5, 5), the image covers x 3..6 on row 4, which is what upright[42..47]
            // samples.
            image.Position = new Vector2(5f, 5f);
            Color[] upright = Gpu.Render(game.GraphicsDevice, batch, 10, 10, () => image.Draw(Gpu.Seconds(0)));
            image.Rotation = Math.PI;
            Color[] turned = Gpu.Render(game.GraphicsDevice, batch, 10, 10, () => image.Draw(Gpu.Seconds(0)));

            Assert.Equal(new[] { Color.Transparent, Color.Red, Color.Red, Color.Blue, Color.Blue, Color.Transparent }, upright.AsSpan(42, 6).ToArray());
            // Turning by π swaps the halves; turned[33] (row 3, column 3) and turned[56] (row 5,
            // column 6) pin its vertical placement.
            Assert.Equal(new[] { Color.Transparent, Color.Blue, Color.Blue, Color.Red, Color.Red, Color.Transparent }, turned.AsSpan(42, 6).ToArray());
            Assert.Equal(Color.Transparent, turned[33]);
            Assert.Equal(Color.Red, turned[56]);
        });
    }

    [Fact]
    public void AnimationRunsDownEachColumnThenRightAndLoops()
    {
        Gpu.Run(game =>
        {
            SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
            Color r = Color.Red, g = Color.Lime, b = Color.Blue, w = Color.White;
            Animation animation = new Animation();
            animation.Initialize();
            // A 4 by 4 sheet of 2 by 2 frames: red top-left, blue top-right, lime bottom-left,
            // white bottom-right.
            animation.LoadGraphicsContent(batch, Gpu.Texture(game.GraphicsDevice, 4,
                r, r, b, b, r, r, b, b, g, g, w, w, g, g, w, w));
            // The expected order is red, lime, blue, white at one second per frame; from blue, two
            // seconds pass white and wrap to red.
            animation.Load(2, 2, 4, true, 1f);
            animation.Position = new Vector2(1f, 1f);
            Color Shown(double seconds)
            {
                animation.Update(Gpu.Seconds(seconds));
                // Every pixel of a frame has one colour, so index 3, the bottom-right pixel, shows
                // the current frame.
                return Gpu.Render(game.GraphicsDevice, batch, 2, 2, () => animation.Draw(Gpu.Seconds(0)))[3];
            }

            Assert.Equal(g, Shown(1));
            Assert.Equal(b, Shown(1));
            Assert.Equal(r, Shown(2));
            // Once stopped and set to frame 3, a one-second Update still shows white, so nothing
            // advances.
            animation.Stop();
            animation.currentFrame = 3;
            Assert.Equal(w, Shown(1));
            Assert.False(animation.IsStarted);
        });
    }

    [Fact]
    public void UnloopedAnimationStopsOnItsLastFrame()
    {
        Gpu.Run(game =>
        {
            Animation animation = new Animation();
            animation.Initialize();
            // No sprite batch is needed because nothing is drawn; a 6 by 2 texture holds three 2
            // by 2 frames.
            animation.LoadGraphicsContent(null, Gpu.Texture(game.GraphicsDevice, 6, new Color[12]));
            animation.Load(2, 2, 3, false, 1f);
            for (int i = 0; i < 3; i++)
            {
                animation.Update(Gpu.Seconds(1));
            }

            // Three one-second steps over three frames end on the last frame, 2, and stop there
            // instead of wrapping.
            Assert.Equal(2f, animation.currentFrame);
            Assert.False(animation.IsStarted);
        });
    }
}
