// Stand-in for the Unity engine (UnityEngine): built-in components that only keep their state (nothing is drawn or played).
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        // World-space box: `size` (settable by the host, a unit square by default) times the world scale, centred on the object.
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour { }
    public sealed class BoxCollider2D : Collider2D { }

    public sealed class Camera : Behaviour
    {
        internal static Camera hidden;

        // The first enabled camera in the scene, else a hidden default one.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindAll(typeof(Camera)))
                    if (c.enabled) return c;
                if (hidden == null)
                {
                    var go = new GameObject("Main Camera") { asset = true };
                    hidden = go.AddComponent<Camera>();
                }
                return hidden;
            }
        }

        // Screen coordinates are world coordinates here.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) => ForEach(withChildren, p => p.isPlaying = true);
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => ForEach(withChildren, p => p.isPlaying = false);
        public void Clear(bool withChildren) { }
        void ForEach(bool withChildren, System.Action<ParticleSystem> act)
        {
            if (!withChildren) act(this);
            else foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        // Plays from `time` (a position set before Play is kept, as Unity seeks there); Stop rewinds to 0.
        public void Play() => isPlaying = true;
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        // The one-shots played so far (a sound plays nothing here; a test reads this).
        public int oneShots { get; private set; }
        public void PlayOneShot(AudioClip clip) => oneShots++;
    }

    public sealed class Animator : Experimental.Director.DirectorPlayer
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed { get; set; } = 1f;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.Experimental.Director
{
    public class DirectorPlayer : Behaviour
    {
        public void SetTime(double time) { }
    }
}
