// A plain stand-in for the XNA Framework's Game: no window, the keyboard is standard input and
// the screen is the text written to standard output.
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        private GraphicsDevice graphicsDevice;
        private GameServiceContainer services;
        private ContentManager content;
        private bool exiting;

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        public GameServiceContainer Services
        {
            get { return services; }
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public bool IsActive
        {
            get { return true; }
        }

        public Game()
        {
            services = new GameServiceContainer();
            content = new ContentManager(services);
        }

        /// <summary>
        /// Runs 60 frames a second, Update then Draw, until Exit is called or standard input has
        /// ended and all of it has been typed.
        /// </summary>
        public void Run()
        {
            PresentationParameters parameters = new PresentationParameters();
            parameters.BackBufferWidth = 800;
            parameters.BackBufferHeight = 600;
            graphicsDevice = new GraphicsDevice(parameters);
            exiting = false;
            Keyboard.Start(Console.In);
            Initialize();

            GameTime gameTime = new GameTime();
            Stopwatch clock = Stopwatch.StartNew();
            for (long frame = 1; ; frame++)
            {
                bool typed = Keyboard.NextFrame();
                SpriteBatch.Screen.Clear();
                Update(gameTime);
                Draw(gameTime);

                bool ending = exiting || Keyboard.HasEnded;
                // The screen is written once all the input typed so far is used, and as the run
                // ends.
                if (typed && Keyboard.AllTyped || ending)
                    SpriteBatch.WriteScreen(Console.Out);
                if (ending) break;

                int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
            }
            UnloadContent();
        }

        public void Exit()
        {
            exiting = true;
        }

        /// <summary>
        /// The base calls LoadContent.
        /// </summary>
        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        public void Dispose()
        {
        }
    }

    public class GraphicsDeviceManager
    {
        private Game game;

        public GraphicsDevice GraphicsDevice
        {
            get { return game.GraphicsDevice; }
        }

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
        }
    }

    /// <summary>
    /// Holds no services: nothing here asks for one.
    /// </summary>
    public class GameServiceContainer : IServiceProvider
    {
        public object GetService(Type serviceType)
        {
            return null;
        }
    }

    public class GameTime
    {
    }

    public enum PlayerIndex
    {
        One, Two, Three, Four
    }
}
