// Stand-in for the Unity engine (UnityEngine): the engine's own components. They keep the state the
// scripts set and read: sound (in real time), lights, materials, particles, GUI textures, canvases,
// the camera's mouse ray, legacy Animation, and the Animator, which sends the clip events the host
// gives it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays its clip for the clip's length (for good when looping), in real time.</summary>
    public class AudioSource : Behaviour
    {
        float startAt = float.NaN, level = 1f;

        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>Starts playing when its object wakes.</summary>
        public bool playOnAwake { get; set; }

        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay) { startAt = Host.RealTime + delay; }
        public void Stop() { startAt = float.NaN; }

        public bool isPlaying
        {
            get
            {
                if (clip == null || float.IsNaN(startAt) || Host.RealTime < startAt - 1e-4f) return false;
                return loop || Host.RealTime < startAt + clip.length;
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    /// <summary>A non-looping system stops once it has run its duration.</summary>
    public class ParticleSystem : Component
    {
        float born = Time.time;

        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; } = 10f;
        public float duration { get; set; } = 1f;
        public bool loop { get; set; } = true;
        public bool isStopped { get { return !loop && Time.time - born >= duration - 1e-4f; } }

        internal override Component Clone()
        {
            ParticleSystem copy = (ParticleSystem)base.Clone();
            copy.born = Time.time;
            return copy;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = Color.grey;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Scene())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        /// <summary>A straight-ahead ray through the point of the view (orthographicSize high on
        /// each side of the centre) that the pixel is over.</summary>
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            Vector3 offset = new Vector3((pixel.x / Screen.width - 0.5f) * w, (pixel.y / Screen.height - 0.5f) * h, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }
    }

    public enum WrapMode { Default, Once, Loop }

    /// <summary>Legacy animation: a clip plays from Play or CrossFade until Stop.</summary>
    public class Animation : Behaviour
    {
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void CrossFade(string clip, float fadeLength) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Keeps its parameters. When a bool turns to a value, each clip event the host gave
    /// for it is sent to this object after its delay (with its int argument where the method takes
    /// one), as the clips of an Animator controller would.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<(string param, bool value, string method, float delay, int arg)> events = new List<(string, bool, string, float, int)>();

        Dictionary<string, float> lengths = new Dictionary<string, float>();
        Dictionary<string, int> plays = new Dictionary<string, int>();

        public float speed { get; set; } = 1f;

        public void AddClipEvent(string param, bool value, string method, float delay, int arg = 0)
        {
            events.Add((param, value, method, delay, arg));
        }

        /// <summary>The clip a bool turns on lasts length seconds, then plays again while the bool still holds.</summary>
        public void SetClipLength(string param, float length) { lengths[param] = length; }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }

        public void SetBool(string name, bool value)
        {
            bool was = parameters.TryGetValue(name, out object old) && (bool)old;
            parameters[name] = value;
            if (was != value) Play(name, value);
        }

        void Play(string name, bool value)
        {
            int play = plays[name] = plays.GetValueOrDefault(name) + 1;
            foreach (var e in events)
                if (e.param == name && e.value == value)
                    Host.At(Time.time + e.delay, this, () =>
                    {
                        foreach (Component c in gameObject.components.ToArray())
                            if (c is MonoBehaviour m && !m.destroyed) m.Send(e.method, e.arg);
                    });
            if (value && lengths.TryGetValue(name, out float length))
                Host.At(Time.time + length, this, () =>
                {
                    if (plays[name] == play && (bool)parameters[name]) Play(name, true);
                });
        }

        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, object>();
            copy.plays = new Dictionary<string, int>();
            return copy;
        }
    }
}
