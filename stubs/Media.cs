// Stand-in for the Unity engine: GUI elements, camera, animation, sound and rendering as plain
// holders of their state. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public sealed class Texture2D : Texture { }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue = 2000;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
        public Rect pixelInset;

        /// <summary>The screen rectangle made from the viewport position, the scale (a fraction of the
        /// screen, centred on the position) and the pixel inset; enabled or not.</summary>
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position, s = transform.localScale;
            float w = s.x * Screen.width, h = s.y * Screen.height;
            var r = new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
            return r.Contains(screenPosition);
        }
    }

    public sealed class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material();
    }

    public sealed class Camera : Behaviour
    {
        public int cullingMask = -1;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                var g = Engine.scene.Find(o => o.tag == "MainCamera" && o.GetComponent<Camera>() && o.GetComponent<Camera>().enabled);
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        /// <summary>A perspective camera with a 60 degree vertical field of view, in screen pixels.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = (float)Math.Tan(30 * Mathf.Deg2Rad) * p.z, aspect = (float)Screen.width / Screen.height;
            return new Vector3((p.x / (f * aspect) + 1) / 2 * Screen.width, (p.y / f + 1) / 2 * Screen.height, p.z);
        }
    }

    public sealed class AnimationState
    {
        public float length;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
        string first;
        /// <summary>The clip played last, for the host to read; null once stopped.</summary>
        public string played;

        /// <summary>Host side: gives the object a clip of that length; the first is the default clip.</summary>
        public void AddClip(string name, float length)
        {
            clips[name] = new AnimationState { length = length };
            if (first == null) first = name;
        }

        public AnimationState this[string name] { get { AnimationState s; return clips.TryGetValue(name, out s) ? s : null; } }
        public bool Play() { played = first; return first != null; }
        public bool Play(string animation) { if (!clips.ContainsKey(animation)) return false; played = animation; return true; }
        public void Stop() { played = null; }
    }

    public sealed class AudioSource : Behaviour
    {
        float level = 1;
        public bool isPlaying;
        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public void Play() { isPlaying = true; }
    }

    public sealed class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
    }
}
