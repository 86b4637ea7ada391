/*
 * Keeps a list of coloured text lines and draws the most recent ones inside a fixed rectangle,
 * newest at the bottom. It clips by drawing through a viewport set to that rectangle. The console
 * uses one for its output.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Debugging
{
    /// <summary>
    /// A TextLog is scrolling log of text. You can set the size of the TextLog
    /// and the scale of rendered text.
    /// </summary>
    public class TextLog
    {
        struct TextLine
        {
            public string Text;
            public Color Colour;
            public TextLine(string text, Color colour)
            {
                Text = text;
                Colour = colour;
            }
        }
        
        private SpriteBatch spriteBatch;
        private List<TextLine> lines;
        private SpriteFont font;
        /// <summary>
        /// The log's rectangle; X, Y, Width and Height read and write it, and Draw makes it the
        /// device viewport.
        /// </summary>
        private Viewport viewport;
        private float textScale;
        private bool wrap;
        private bool visible;
    
        public int X
        {
            get { return viewport.X; }
            set { viewport.X = value; }
        }
        public int Y
        {
            get { return viewport.Y; }
            set { viewport.Y = value; }
        }
        public int Width
        {
            get { return viewport.Width; }
            set { viewport.Width = value; }
        }
        public int Height
        {
            get { return viewport.Height; }
            set { viewport.Height = value; }
        }
        public float TextScale
        {
            get { return textScale; }
            set { textScale = value; }
        }
        public bool IsVisible
        {
            get { return visible; }
            set { visible = value; }
        }

        public TextLog(int x, int y, int width, int height, float textScale, SpriteFont font, GraphicsDevice device)
        {
            viewport = new Viewport();
            viewport.X = x;
            viewport.Y = y;
            viewport.Width = width;
            viewport.Height = height;
            this.font = font;
            this.textScale = textScale;
            spriteBatch = new SpriteBatch(device);
            lines = new List<TextLine>();
            visible = true;
        }

        /// <summary>
        /// While wrap is false, the line is appended unchanged; lines are kept until Clear.
        /// </summary>
        public void AddLine(string text, Color colour)
        {
            if (wrap)
            {
            }
            else
                lines.Add(new TextLine(text, colour));
        }

        public void Clear()
        {
            lines.Clear();
        }

        /// <summary>
        /// Does nothing when hidden or empty. Lines are measured at textScale and stacked upward
        /// from the bottom edge.
        /// </summary>
        public void Draw()
        {
            if (!visible || lines.Count == 0) return;

            Viewport originalViewport = spriteBatch.GraphicsDevice.Viewport;
            // Setting this viewport puts the sprite origin at the log's corner and clips drawing
            // to its rectangle; the caller's viewport is restored after End.
            spriteBatch.GraphicsDevice.Viewport = viewport;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            Vector2 text = new Vector2(0, viewport.Height);
            TextLine line;
            float height;
            for (int i = lines.Count - 1; i >= 0; i--)
            {
                line = lines[i];
                height = font.MeasureString(line.Text).Y * textScale;
                text.Y -= height;
                spriteBatch.DrawString(font, line.Text, text, line.Colour, 0f, Vector2.Zero, textScale, SpriteEffects.None, 0f);
                // The line that crosses the top edge is still drawn, cut off by the viewport, and
                // older lines are skipped. With a height of 240 and 20-pixel lines, twelve lines
                // fill it exactly; the thirteenth is drawn above the top edge and ends the loop.
                if (text.Y < 0)
                {
                    break;
                }
            }

            spriteBatch.End();
            spriteBatch.GraphicsDevice.Viewport = originalViewport;
        }
    }
}
