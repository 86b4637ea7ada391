/*
 * Draws a list of TextStatus lines stacked downward from a set position; callers add, change or
 * hide entries in the Text list between frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Debugging
{
    public class TextStatusWindow
    {
        private List<TextStatus> text;
        private SpriteFont font;
        private SpriteBatch batch;
        private GraphicsDevice device;
        private Vector2 position;
        
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public List<TextStatus> Text
        {
            get { return text; }
        }

        public TextStatusWindow(GraphicsDevice device, SpriteFont font, Vector2 position)
        {
            this.device = device;
            this.position = position;
            this.font = font;
            this.text = new List<TextStatus>();
            batch = new SpriteBatch(device);
        }

        /// <summary>
        /// Uses the window's own batch; the overload below draws into a batch the caller has
        /// already begun, as DebugText does.
        /// </summary>
        public void Draw()
        {
            batch.Begin(SpriteBlendMode.AlphaBlend);
            Draw(batch);
            batch.End();
        }

        public void Draw(SpriteBatch batch)
        {
            // A local copy, so each line moves down without changing the stored position.
            Vector2 position = this.position;
            for (int i = 0; i < text.Count; i++)
            {
                // Hidden entries take up no space.
                if (!text[i].IsVisible) continue;
                batch.DrawString(font, text[i].Text, position, text[i].Colour, 0, Vector2.Zero, text[i].Scale, SpriteEffects.None, 0);
                // Each line advances by the font's line spacing times its scale, so a scale of 2
                // takes the height of two lines.
                position.Y += font.LineSpacing * text[i].Scale;
            }
        }
    }

    /// <summary>
    /// One line of the status window, visible from construction; its public fields may be changed
    /// at any time and the change shows on the next draw.
    /// </summary>
    public class TextStatus
    {
        public string Text;
        public Color Colour;

        /// <summary>
        /// Scaling for the text (1.0f is normal size).
        /// </summary>
        public float Scale;

        public bool IsVisible;

        public TextStatus(string text, Color colour, float scale)
        {
            this.Text = text;
            this.Colour = colour;
            this.Scale = scale;
            this.IsVisible = true;
        }
    }
}
