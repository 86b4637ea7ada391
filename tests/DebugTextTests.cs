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

            protected override void Update(GameTime gameTime)
            {
                Commands.Update();
            }

            protected override void Draw(GameTime gameTime)
            {
                // W is 1 - z, so the label at z 2 lies behind the camera and is not drawn.
                DebugText.Write3D("label", Color.White, 1.0f, new Vector3(0.5f, 0, 0));
                DebugText.Write3D("behind", Color.White, 1.0f, new Vector3(0, 0, 2));
                DebugText.Draw(new Matrix { M11 = 1, M22 = 1, M33 = 1, M34 = -1, M44 = 1 });
            }
        }

        /// <summary>
        /// A label written while its flag is off is dropped, so turning the flag on again draws
        /// only this frame's label.
        /// </summary>
        [Theory]
        [InlineData(null, "\n", "status\nlabel")]
        [InlineData("3DDebugTextEnabled", "\n", "status")]
        [InlineData("DebugTextEnabled", "\n", "")]
        [InlineData(null, "`set 3ddebugtextenabled no\nset 3ddebugtextenabled yes\n", "status\nlabel")]
        [InlineData(null, "`set debugtextenabled no\nset debugtextenabled yes\n", "status\nlabel")]
        public void DrawsTheStatusLinesAndLabelsThatAreEnabled(string disabled, string input, string screen)
        {
            List<string> debug;
            Assert.Equal(screen, Play.Run(new TextGame(disabled), input, out debug));
            if (disabled == null)
            {
                // The status window sits at a twentieth of the 800x600 screen.
                Assert.Contains(new KeyValuePair<Vector2, string>(new Vector2(40, 30), "status"), SpriteBatch.Screen);
                Assert.Contains(new KeyValuePair<Vector2, string>(new Vector2(600, 300), "label"), SpriteBatch.Screen);
            }
        }
    }
}
