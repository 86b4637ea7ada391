/*
 * Draws debug text over the scene: a status window of fixed 2D lines, plus labels queued at 3D
 * world points that Draw projects to the screen with the caller's view-projection matrix.
 * Commands.Initialise calls Initialise. The options DebugTextEnabled and 3DDebugTextEnabled switch
 * off everything or just the 3D labels.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Debugging
{
    public static class DebugText
    {
        /// <summary>
        /// One queued label: its text, colour, scale and world position.
        /// </summary>
        struct Text3D
        {
            public string Text;
            public Color Colour;
            public float Scale;
            public Vector3 Position;
            public Text3D(string text, Color colour, float scale, Vector3 position)
            {
                this.Text = text;
                this.Colour = colour;
                this.Scale = scale;
                this.Position = position;
            }
        }
        
        /// <summary>
        /// Lines shown 5% in from the top-left corner of the back buffer; callers edit them through
        /// StatusWindow.Text.
        /// </summary>
        private static TextStatusWindow log;
        private static List<Text3D> text3D;

        private static SpriteBatch spriteBatch;
        private static SpriteFont font;
        private static GraphicsDevice device;

        public static TextStatusWindow StatusWindow
        {
            get { return log; }
        }

        /// <summary>
        /// Needs Commands.Vars to exist, so it must run after Commands has created its Options.
        /// </summary>
        internal static void Initialise(Game game)
        {
            device = game.GraphicsDevice;
            spriteBatch = new SpriteBatch(device);

            PresentationParameters p = device.PresentationParameters;
            ResourceContentManager rm = new ResourceContentManager(game.Services, ContentResource.ResourceManager);
            font = rm.Load<SpriteFont>("Consolas");

            log = new TextStatusWindow(game.GraphicsDevice, font, new Vector2(p.BackBufferWidth * 0.05f, p.BackBufferHeight * 0.05f));
            text3D = new List<Text3D>();

            //Initialise the variables, font and status window.
            Commands.Vars["DebugTextEnabled"] = true;
            Commands.Vars["3DDebugTextEnabled"] = true;
        }
        
        /// <summary>
        /// Draw empties the queue each frame, drawn or not, so callers add labels again every
        /// frame.
        /// </summary>
        public static void Write3D(string text, Color colour, float scale, Vector3 position)
        {
            text3D.Add(new Text3D(text, colour, scale, position));
        }

        /// <summary>
        /// When disabled, the queue is still emptied, so labels do not pile up while hidden. The 3D
        /// labels and the status window share one sprite batch.
        /// </summary>
        public static void Draw(Matrix viewProjection)
        {
            if (!Commands.Vars["DebugTextEnabled"])
            {
                text3D.Clear();
                return;
            }
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            Draw3D(viewProjection);
            Draw2D();
            spriteBatch.End();
        }

        private static void Draw2D()
        {
            log.Draw(spriteBatch);
        }
        
        private static void Draw3D(Matrix viewProjection)
        {
            if (!Commands.Vars["3DDebugTextEnabled"])
            {
                text3D.Clear();
                return;
            }
            for (int i = 0; i < text3D.Count; i++)
            {
                Vector4 pos = new Vector4(text3D[i].Position, 1.0f);

                Vector4.Transform(ref pos, ref viewProjection, out pos);
                // A label behind the camera, with W zero or less, is not drawn.
                if (pos.W <= 0) continue;

                // Dividing by W gives coordinates from -1 to 1, which are then mapped to 0 to 1; Y
                // is flipped because screen Y grows downward. A point at the centre of view, X =
                // 0, maps to 0.5, which on an 800-pixel-wide buffer is x = 400.
                pos.X = (pos.X * 0.5f / pos.W) + 0.5f;
                pos.Y = 1.0f - ((pos.Y * 0.5f / pos.W) + 0.5f);

                pos.X *= device.PresentationParameters.BackBufferWidth;
                pos.Y *= device.PresentationParameters.BackBufferHeight;

                // The label's top-left corner sits on the projected point.
                spriteBatch.DrawString(font, text3D[i].Text, new Vector2(pos.X, pos.Y), text3D[i].Colour, 0f, Vector2.Zero, text3D[i].Scale, SpriteEffects.None, 0f);
            }
            text3D.Clear();
        }
    }
}
