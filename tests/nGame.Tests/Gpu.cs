/*
 * Runs every test action on one background thread that owns a single shared game and its
 * GraphicsDevice. The game is created on the first Run and advanced one frame, so that content is
 * loaded and its first image is captured. Run blocks its caller until the action ends and rethrows
 * any exception with its original stack. Render draws into an offscreen target and reads the
 * pixels back, while Texture and Seconds build inputs for the tests.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using nGame;

// The game, keeping what its first frame drew before that frame is presented.
class ShownGame : Game1
{
    public Color[] Screen;

    protected override void Draw(GameTime gameTime)
    {
        base.Draw(gameTime);
        // Only the first Draw is captured; later frames leave Screen as it is.
        if (this.Screen == null)
        {
            this.Screen = new Color[this.GraphicsDevice.PresentationParameters.BackBufferWidth * this.GraphicsDevice.PresentationParameters.BackBufferHeight];
            // Read inside Draw because the back buffer is presented only after Draw returns.
            this.GraphicsDevice.GetBackBufferData(this.Screen);
        }
    }
}

// The game's GraphicsDevice answers only on the thread that made it, so every test runs there.
static class Gpu
{
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
    static ShownGame game;

    static Gpu()
    {
        // A background thread doesn't keep the test process alive once the tests finish.
        new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
    }

    public static void Run(Action<ShownGame> test)
    {
        ExceptionDispatchInfo error = null;
        using ManualResetEventSlim done = new ManualResetEventSlim();
        work.Add(() =>
        {
            try
            {
                // Made once and shared by all tests; RunOneFrame loads content and draws once,
                // which fills Screen.
                if (game == null)
                {
                    game = new ShownGame();
                    game.RunOneFrame();
                }
                test(game);
            }
            catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            // Set after the catch, so the waiting caller is released even when the test throws.
            done.Set();
        });
        done.Wait();
        // Rethrown on the caller's thread so the test framework sees the failure.
        error?.Throw();
    }

    public static Color[] Render(GraphicsDevice device, SpriteBatch batch, int width, int height, Action draw)
    {
        using RenderTarget2D target = new RenderTarget2D(device, width, height);
        device.SetRenderTarget(target);
        // Untouched pixels stay Transparent, which the tests use to find an image's edges.
        device.Clear(Color.Transparent);
        // Point sampling keeps each texel's exact colour instead of blending neighbours.
        batch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);
        draw();
        batch.End();
        device.SetRenderTarget(null);
        Color[] pixels = new Color[width * height];
        target.GetData(pixels);
        return pixels;
    }

    public static Texture2D Texture(GraphicsDevice device, int width, params Color[] pixels)
    {
        // Height is the pixel count divided by the width; for example, 8 colours at width 4 give 2
        // rows.
        Texture2D texture = new Texture2D(device, width, pixels.Length / width);
        texture.SetData(pixels);
        return texture;
    }

    /// <summary>
    /// Elapsed time is the given seconds, and total time is zero.
    /// </summary>
    public static GameTime Seconds(double seconds) => new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
}
