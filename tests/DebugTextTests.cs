using System.Collections.Generic;
using Debugging;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class DebugTextTests
    {
        class TextGame : Game
        {
            string disabled;

            public TextGame(string disabled)
            {
                this.disabled = disabled;
            }

            protected override void Initialize()
            {
                Commands.Initialise(this);
                if (disabled != null) Commands.Vars[disabled] = false;
                DebugText.StatusWindow.Text.Add(new TextStatus("status", Color.White, 1.0f));
                base.Initialize();
            }

            protected override void Draw(GameTime gameTime)
            {
                DebugText.Write3D("label", Color.White, 1.0f, new Vector3(0.5f, 0, 0));
                DebugText.Draw(new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 });
            }
        }

        [Theory]
        [InlineData(null, "status\nlabel")]
        [InlineData("3DDebugTextEnabled", "status")]
        [InlineData("DebugTextEnabled", "")]
        public void DrawsTheStatusLinesAndLabelsThatAreEnabled(string disabled, string screen)
        {
            List<string> debug;
            Assert.Equal(screen, Play.Run(new TextGame(disabled), "\n", out debug));
            if (disabled == null)
            {
                // The status window sits at a twentieth of the 800x600 screen.
                Assert.Contains(new KeyValuePair<Vector2, string>(new Vector2(40, 30), "status"), SpriteBatch.Screen);
                Assert.Contains(new KeyValuePair<Vector2, string>(new Vector2(600, 300), "label"), SpriteBatch.Screen);
            }
        }
    }
}
