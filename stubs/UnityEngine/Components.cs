// Stands in for Unity's built-in components, assets and engine globals (not Unity itself): particles, colliders,
// renderers, materials, animation, audio, flares, shader globals, fog, gizmos and player prefs, as far as they are called.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration { get; set; }

        public bool enableEmission { get; set; } = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public bool isPlaying { get; private set; }

        public bool isPaused { get; private set; }

        /// <summary>
        /// Play and Pause act on this system alone in this stub; Unity's act on child systems too
        /// by default.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPlaying = false;
            isPaused = true;
        }

        // A view of its system's emission: what is written here is written to the system.
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.enableEmission; }
                set { system.enableEmission = value; }
            }
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        // The world-space box around the collider's eight corners.
        public Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = min * -1;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f);
                    Vector3 world = transform.toWorld(center + Vector3.Scale(size, corner));
                    min = Vector3.Min(min, world);
                    max = Vector3.Max(max, world);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Returns the very object that was set. In Unity, reading material gives the renderer its
        /// own copy, whose name ends in " (Instance)".
        /// </summary>
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture GetTexture(string name)
        {
            return textures.GetValueOrDefault(name);
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Play sets isPlaying even with no clip, and it stays set until Stop. In Unity, Play
            // needs a default clip, and a clip that does not loop ends on its own.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public float maxDistance { get; set; }

        public float pitch { get; set; } = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Plays without any clip and stays playing until Stop. In Unity, a source with no clip
            // does not play, and a clip that does not loop stops by itself.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class LensFlare : Behaviour
    {
        public float brightness { get; set; }

        public float fadeSpeed { get; set; }
    }

    public static class Shader
    {
        private static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private static readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public static void SetGlobalFloat(string name, float value) { floats[name] = value; }

        public static float GetGlobalFloat(string name) { return floats.GetValueOrDefault(name); }

        public static void SetGlobalVector(string name, Vector4 value) { vectors[name] = value; }

        public static Vector4 GetGlobalVector(string name) { return vectors.GetValueOrDefault(name); }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }

    // No renderer here: drawing a gizmo prints what would be drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
            Console.WriteLine("Gizmos.DrawSphere at " + center + " radius " + radius + " in " + color);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) { return ints.GetValueOrDefault(key, defaultValue); }

        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
