// A plain stand-in for the XNA Framework's graphics: the screen is text. Textures draw nothing;
// SpriteBatch keeps each frame's strings and where they land, for Game to write out.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        private PresentationParameters presentationParameters;
        private Viewport viewport;

        public PresentationParameters PresentationParameters
        {
            get { return presentationParameters; }
        }

        public Viewport Viewport
        {
            get { return viewport; }
            set { viewport = value; }
        }

        internal GraphicsDevice(PresentationParameters presentationParameters)
        {
            this.presentationParameters = presentationParameters;
            viewport.Width = presentationParameters.BackBufferWidth;
            viewport.Height = presentationParameters.BackBufferHeight;
        }

        /// <summary>
        /// This stub clears nothing, unlike XNA, which fills the back buffer with the colour.
        /// </summary>
        public void Clear(Color color)
        {
        }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
    }

    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class Texture2D
    {
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format)
        {
        }

        /// <summary>
        /// This stub ignores the data, unlike XNA, which copies it into the texture.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
        }
    }

    public enum TextureUsage
    {
        None
    }

    public enum SurfaceFormat
    {
        Color
    }

    public enum SpriteBlendMode
    {
        None, AlphaBlend, Additive
    }

    public enum SpriteEffects
    {
        None
    }

    /// <summary>
    /// The placeholder font: every character is 8 pixels wide and 16 high.
    /// </summary>
    public class SpriteFont
    {
        public int LineSpacing
        {
            get { return 16; }
        }

        internal SpriteFont()
        {
        }

        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            return new Vector2(lines.Max(line => line.Length) * 8, lines.Length * LineSpacing);
        }
    }

    public class SpriteBatch
    {
        /// <summary>
        /// The strings drawn this frame, each at the point where it lands on the screen.
        /// </summary>
        internal static List<KeyValuePair<Vector2, string>> Screen = new List<KeyValuePair<Vector2, string>>();

        private GraphicsDevice graphicsDevice;

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        /// <summary>
        /// Writes this frame's strings top to bottom, one a line, then an empty line.
        /// </summary>
        internal static void WriteScreen(TextWriter output)
        {
            foreach (KeyValuePair<Vector2, string> text in Screen.OrderBy(text => text.Key.Y).ThenBy(text => text.Key.X))
                output.WriteLine(text.Value);
            output.WriteLine();
            output.Flush();
        }

        public void Begin(SpriteBlendMode blendMode)
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            Viewport viewport = graphicsDevice.Viewport;
            Screen.Add(new KeyValuePair<Vector2, string>(new Vector2(viewport.X + position.X, viewport.Y + position.Y), text));
        }

        /// <summary>
        /// Rotation, origin, scale, effects and layer depth are ignored in this stub, unlike XNA,
        /// which applies them. Only the position decides where the text lands.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawString(spriteFont, text, position, color);
        }
    }
}
