// Stand-in for the engine's built-in components and services (Camera, Light, Canvas, textures, Material,
// Shader, Graphics, audio, Time, Debug, LayerMask). Nothing is drawn or heard here: cameras, lights and
// materials keep the values set on them, textures keep real pixels, and sounds played and warnings
// logged are recorded for the host's part to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public enum LightType
    {
        Point = 2
    }

    public enum LightShadows
    {
        None = 0
    }

    public enum PrimitiveType
    {
        Cube = 3
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float depth { get; set; }
        public bool usePhysicalProperties { get; set; }

        /// <summary>
        /// The first enabled camera, on an active object, tagged "MainCamera".
        /// </summary>
        public static Camera main => GameObject.All
            .Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>())
            .FirstOrDefault(c => c != null && c.enabled);
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; }
        public float range { get; set; } = 10f;
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public LightShadows shadows { get; set; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingLayerID { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    /// <summary>
    /// A texture with real pixels, stored row by row from the bottom row up.
    /// </summary>
    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            isReadable = true;
        }

        public bool isReadable { get; internal set; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var block = new Color[blockWidth * blockHeight];
            for (var j = 0; j < blockHeight; j++)
            {
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            for (var j = 0; j < blockHeight; j++)
            {
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// Uploads the pixels to the GPU; there is none here, so the pixels stay as they are.
        /// </summary>
        public void Apply()
        {
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (!isReadable)
            {
                throw new InvalidOperationException("Texture '" + name + "' is not readable.");
            }
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("The pixel block is outside the texture.");
            }
        }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// The shader of that name; there is no renderer to compile it here.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    /// <summary>
    /// A shader with its values, kept by name.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out var value) ? value : 0f;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws source into dest through the material; there is no renderer here, so nothing is drawn.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }

    /// <summary>
    /// A sound; its length is read from the file it was loaded from.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>
    /// Plays sounds; each one-shot is recorded in PlayedOneShots with its volume.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<(AudioClip clip, float volume)> PlayedOneShots = new List<(AudioClip clip, float volume)>();

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public void PlayOneShot(AudioClip clip)
        {
            PlayedOneShots.Add((clip, volume));
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Logs; each warning is kept in Warnings.
    /// </summary>
    public static class Debug
    {
        public static readonly List<string> Warnings = new List<string>();

        public static void LogWarning(object message)
        {
            Warnings.Add(message?.ToString());
            Console.Error.WriteLine("Warning: " + message);
        }
    }

    public static class LayerMask
    {
        private static readonly string[] BuiltinLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(BuiltinLayers, layerName);
        }
    }
}
