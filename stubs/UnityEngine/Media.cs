// Stand-in for Unity's camera, sprites, textures, sound (played sounds are printed) and JsonUtility.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    // Orthographic, with the view's half height in orthographicSize.
    public class Camera : Component
    {
        /// <summary>
        /// Aspect is fixed here; Unity's follows the screen.
        /// </summary>
        public float orthographicSize = 5, aspect = 16f / 9, nearClipPlane = 0.3f;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
    }

    // Draws a sprite one unit wide, scaled and turned with the transform.
    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;

        public Bounds bounds => transform.Box(Vector2.one);
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are ignored here, unlike in Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class AudioClip : Object
    {
    }

    // The speaker's stand-in prints "play <clip name>".
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        private bool playing, paused;

        public bool isPlaying => playing && !paused;

        private void Start()
        {
            if (playOnAwake) Play();
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            Debug.Log("play " + clip.name);
        }

        public void PlayOneShot(AudioClip one)
        {
            if (one != null) Debug.Log("play " + one.name);
        }

        public void Pause() => paused = true;
        public void UnPause() => paused = false;
    }

    // Public fields only, through System.Text.Json.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
