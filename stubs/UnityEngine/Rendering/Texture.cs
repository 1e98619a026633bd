// Stand-in for Unity's Texture, Texture2D and Sprite (no renderer here): assets that carry only a size or a name.
namespace UnityEngine
{
    public class Texture : Object
    {
        private readonly int m_Width;

        protected Texture(int width, int height)
        {
            m_Width = width;
        }

        public int width
        {
            get { return m_Width; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    /// <summary>Made by the host (Host.CreateSprite), as a scene or asset would hold one.</summary>
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
