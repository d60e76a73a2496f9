// Plain stand-in for the Unity engine: cameras, renderers, materials, textures, particles and gizmos (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        private bool m_CustomProjection;
        private Matrix4x4 m_Projection;

        // First enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineCore.Objects)
                {
                    if (go.tag != "MainCamera" || !go.IsInScene || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.m_Components)
                    {
                        if (c is Camera cam && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                return m_CustomProjection ? m_Projection
                    : Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, 0.3f, 1000f);
            }
            set
            {
                m_Projection = value;
                m_CustomProjection = true;
            }
        }

        private float FocalPixels => Screen.height * 0.5f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);

        // A fixed perspective through the camera's transform; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The camera's rect, orthographic mode and any matrix set through projectionMatrix are
            // ignored here; Unity maps the point through the camera's pixel rect and its actual
            // projection.
            Vector3 local = transform.InverseTransformPoint(position);
            float z = Math.Abs(local.z) < 1e-6f ? (local.z < 0f ? -1e-6f : 1e-6f) : local.z;
            return new Vector3(Screen.width * 0.5f + local.x / z * FocalPixels,
                Screen.height * 0.5f + local.y / z * FocalPixels, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) / FocalPixels * z,
                (position.y - Screen.height * 0.5f) / FocalPixels * z, z);
            return transform.TransformPoint(local);
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public int renderQueue { get; set; } = 2000;

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] private Material m_Material;

        // Around the object's position, as big as its scale.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        /// <summary>
        /// Here this is true whenever the renderer is enabled and its object active; in Unity it is
        /// true only while some camera sees the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    // This stub makes a blank material named after the object, while Unity copies
                    // the shared material and names the copy after that material with "
                    // (Instance)".
                    m_Material = new Material { name = gameObject.name + " (Instance)" };
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float time = 5f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration => m_System.m_Duration;
        }

        internal float m_Duration = 5f;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_Time;

        public MainModule main => new MainModule(this);
        public bool isPlaying => m_Playing && gameObject.activeInHierarchy;

        // Fast-forwards the effect and leaves it paused, as the engine does.
        public void Simulate(float t)
        {
            // Calls add up here, whereas Unity's Simulate restarts the effect by default before
            // fast-forwarding it.
            m_Time += t;
            m_Playing = false;
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
            // There is no screen: nothing is drawn.
        }
    }
}
