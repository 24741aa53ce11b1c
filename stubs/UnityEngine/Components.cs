// Stand-in for the Unity engine: components that keep what is set on them; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        int lengthSamples, frequency;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, lengthSamples = lengthSamples, frequency = frequency };
        }

        public float length { get { return frequency > 0 ? (float)lengthSamples / frequency : 0f; } }
    }

    /// <summary>Play state is worked out from Time.time when asked: startTime is when the clip's
    /// start is (or was) heard, pausedAt the play time reached when Pause was called.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool playOnAwake;

        bool started, paused;
        float startTime, pausedAt;

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { started = true; paused = false; startTime = Time.time + delay; }
        public void Stop() { started = false; paused = false; }

        public void Pause()
        {
            if (!started || paused) return;
            pausedAt = Time.time - startTime;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            startTime = Time.time - pausedAt;
            paused = false;
        }

        public bool isPlaying
        {
            get
            {
                if (!started || paused || clip == null) return false;
                // Play time follows Time.time, so it runs with Time.timeScale and ignores pitch.
                // In Unity, playback runs on the audio clock, and pitch changes how fast it goes.
                float t = Time.time - startTime;
                return t >= 0f && (loop || t < clip.length);
            }
        }

        public float time
        {
            get
            {
                if (!started || clip == null) return 0f;
                float t = paused ? pausedAt : Time.time - startTime;
                if (t <= 0f || clip.length <= 0f) return 0f;
                if (loop) return t % clip.length;
                return t < clip.length ? t : 0f;
            }
        }
    }

    public class Animator : Behaviour
    {
        // Replaced, never changed in place, so a copy made by Instantiate cannot share edits.
        string[] trueBools = new string[0];

        /// <summary>
        /// Any name is stored here, with no controller or parameter list. Unity warns and ignores a
        /// parameter that the controller does not define.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value) return;
            var list = new System.Collections.Generic.List<string>(trueBools);
            if (value) list.Add(name); else list.Remove(name);
            trueBools = list.ToArray();
        }

        public bool GetBool(string name) { return Array.IndexOf(trueBools, name) >= 0; }

        /// <summary>Names of the bools that are true, in the order they were set.</summary>
        internal string[] TrueBools { get { return (string[])trueBools.Clone(); } }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool playOnAwake = true;
        // A system that does not loop stops by itself duration seconds after Play.
        public bool loop = true;
        public float duration = 5f;
        bool playing;
        float playTime;

        // Awake, not OnEnable: the engine sends OnEnable to Behaviours only.
        void Awake() { if (playOnAwake) Play(); }

        public void Play() { playing = true; playTime = Time.time; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && (loop || Time.time - playTime < duration); } }
        /// <summary>
        /// This reports 1 while playing and 0 otherwise. Unity counts the particles that are
        /// actually alive.
        /// </summary>
        public int particleCount { get { return isPlaying ? 1 : 0; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        // Instantiate skips readonly fields, so a clone has its own token and makes its own material copy.
        readonly object token = new object();
        Material material_;
        object materialFor; // token of the renderer material_ was made for

        /// <summary>Like Unity, the first get makes this renderer its own copy of the material.</summary>
        public Material material
        {
            get
            {
                if (material_ == null || materialFor != token)
                {
                    material_ = material_ == null ? new Material()
                        : new Material { name = material_.name + " (Instance)", color = material_.color };
                    materialFor = token;
                }
                return material_;
            }
            set { material_ = value; materialFor = token; }
        }

        public Material sharedMaterial
        {
            get { return material_; }
            set { material_ = value; materialFor = null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];

        /// <summary>
        /// Both are empty here. Unity recomputes the bounds and normals from the vertices and
        /// triangles.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class TextAsset : Object
    {
        readonly string text_;
        internal TextAsset(string text) { text_ = text; }
        public string text { get { return text_; } }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public FontStyle fontStyle = FontStyle.Normal;
    }

    public class Camera : Behaviour { }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 angularVelocity;

        /// <summary>
        /// The torque goes straight into angularVelocity, ignoring mass, inertia and the physics
        /// time step. Unity's default force mode applies it as a force over the time step.
        /// </summary>
        public void AddTorque(Vector3 torque) { if (gameObject.activeInHierarchy) angularVelocity += torque; }
    }

    public class ConstantForce : Behaviour
    {
        /// <summary>
        /// The force is only stored and never applied. Unity adds it to the rigidbody on every
        /// physics step.
        /// </summary>
        public Vector3 force;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // RequireComponent is defined in Core.cs.

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
        public bool resizeTextForBestFit;
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition;
        public float horizontalNormalizedPosition;
    }
}
