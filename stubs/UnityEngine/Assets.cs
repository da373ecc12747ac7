// Stand-in for the Unity engine: sprites, renderers, UI images and audio, written from the project's
// calls. Sprites and clips are blank placeholders; nothing is drawn or heard.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// A blank sprite of the given size in world units.
        /// </summary>
        public Sprite(Vector2 size)
        {
            bounds = new Bounds(Vector3.zero, new Vector3(size.x, size.y, 0f));
        }

        public Bounds bounds { get; private set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;

        /// <summary>
        /// The sprite's size times the lossy scale, centred on the position.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, transform.lossyScale)); }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A source plays until it is stopped.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
