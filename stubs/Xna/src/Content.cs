// A plain stand-in for the XNA Framework's content managers: what they load is the placeholder
// font.
using System;
using System.Resources;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        public string RootDirectory { get; set; }

        public ContentManager(IServiceProvider serviceProvider)
        {
        }
    }

    /// <summary>
    /// Loads assets from the resources of a ResourceManager.
    /// </summary>
    public class ResourceContentManager : ContentManager
    {
        private ResourceManager resource;

        public ResourceContentManager(IServiceProvider serviceProvider, ResourceManager resource) : base(serviceProvider)
        {
            this.resource = resource;
        }

        /// <summary>
        /// The named resource must be there, though what it holds is not read: the font it gives
        /// is the placeholder.
        /// </summary>
        public T Load<T>(string assetName)
        {
            if (resource.GetObject(assetName) == null)
                throw new ContentLoadException("Error loading \"" + assetName + "\". Resource not found.");
            return (T)(object)new SpriteFont();
        }
    }

    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message)
        {
        }
    }
}
