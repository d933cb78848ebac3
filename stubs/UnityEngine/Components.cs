// Stand-in for the Unity engine (see README): renderers, textures, camera, collider and audio.
// They hold the values the game gives them; nothing is drawn and no sound is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int _width, int _height)
        {
            width = _width;
            height = _height;
        }

        /// <summary>
        /// Both methods are empty here, so the texture's pixels never change; in Unity, ReadPixels
        /// copies from the active render target and Apply uploads the result.
        /// </summary>
        public void ReadPixels(Rect _source, int _destX, int _destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        /// <summary>
        /// The depth argument is ignored in this stub, while Unity allocates a depth buffer of that
        /// many bits.
        /// </summary>
        public RenderTexture(int _width, int _height, int _depth)
        {
            width = _width;
            height = _height;
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Returns a blank sprite and ignores every argument, unlike Unity, which cuts the sprite
        /// from the texture rectangle.
        /// </summary>
        public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot, float _pixelsPerUnit)
        {
            return new Sprite();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void SetFloat(string _name, float _value) => Values[_name] = _value;
        public void SetInt(string _name, int _value) => Values[_name] = _value;
        public void SetColor(string _name, Color _value) => Values[_name] = _value;
        public void SetTexture(string _name, Texture _value) => Values[_name] = _value;
        public void SetTextureScale(string _name, Vector2 _value) => Values[_name + "_Scale"] = _value;
    }

    public class Renderer : Component
    {
        private Material OwnMaterial;

        public Material material => OwnMaterial ?? (OwnMaterial = new Material());
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] Positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return Positions.Length; }
            set { System.Array.Resize(ref Positions, value); }
        }

        public void SetPosition(int _index, Vector3 _position) => Positions[_index] = _position;

        public void SetPositions(Vector3[] _positions)
        {
            positionCount = _positions.Length;
            _positions.CopyTo(Positions, 0);
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }
    }

    /// <summary>
    /// An orthographic camera looking along +z; the view is orthographicSize high on each side of
    /// its position, over the screen (or its target texture).
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// The first enabled, active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Engine.Cameras)
                {
                    if (cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        private float PixelHeight => targetTexture ? targetTexture.height : Screen.height;
        private float PixelWidth => targetTexture ? targetTexture.width : Screen.width;
        private float UnitsPerPixel => 2f * orthographicSize / PixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 _screen)
        {
            Vector3 pos = transform.position;
            return new Vector3(pos.x + (_screen.x - PixelWidth / 2f) * UnitsPerPixel, pos.y + (_screen.y - PixelHeight / 2f) * UnitsPerPixel, pos.z + _screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 _world)
        {
            Vector3 pos = transform.position;
            return new Vector3((_world.x - pos.x) / UnitsPerPixel + PixelWidth / 2f, (_world.y - pos.y) / UnitsPerPixel + PixelHeight / 2f, _world.z - pos.z);
        }

        /// <summary>
        /// Draws nothing here; in Unity it renders the camera's view into targetTexture.
        /// </summary>
        public void Render() { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
        {
            return new AudioClip { name = _name, length = (float)_lengthSamples / _frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private bool Playing;
        private float StartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>
        /// Game time since Play.
        /// </summary>
        public float time => Engine.GameTime - StartTime;
        public bool isPlaying => Playing && clip != null && (loop || time < clip.length);

        public void Play()
        {
            Playing = true;
            StartTime = Engine.GameTime;
        }

        public void Stop()
        {
            Playing = false;
        }

        /// <summary>
        /// Plays nothing and changes no state, unlike Unity, which plays the clip once at the
        /// scaled volume.
        /// </summary>
        public void PlayOneShot(AudioClip _clip, float _volumeScale) { }
    }
}
