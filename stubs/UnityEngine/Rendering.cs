// Stand-in for the Unity engine: renderers, sprites, camera, particles, audio, text assets and a
// GUI that draws nothing. They hold state only; nothing is drawn or heard.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        public static readonly Texture2D whiteTexture = new Texture2D();
    }

    public sealed class Sprite : Object
    {
        internal float width;
        internal float height;

        public float pixelsPerUnit
        {
            // Always 100, the default import value, whereas Unity returns the sprite's own
            // pixels-per-unit setting.
            get { return 100f; }
        }

        public Bounds bounds
        {
            get { return new Bounds(new Vector3(width / pixelsPerUnit, height / pixelsPerUnit, 0)); }
        }
    }

    public sealed class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material _material;

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(Vector3.zero); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";

        public override Bounds bounds
        {
            get
            {
                Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size;
                Vector3 scale = transform.localScale;
                return new Bounds(new Vector3(size.x * scale.x, size.y * scale.y, 0));
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public sealed class AudioClip : Object
    {
        internal float seconds;

        public float length
        {
            get { return seconds; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Only Stop clears this, so it stays true after the clip would have ended, unlike
            // Unity, where isPlaying turns false when playback finishes.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public sealed class TextAsset : Object
    {
        internal string content;

        public string text
        {
            get { return content; }
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
