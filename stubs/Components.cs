// Stand-in for the Unity engine's built-in components (Camera, colliders, Rigidbody, renderers,
// Material, Mesh, GUITexture, Animation, AudioSource, ParticleEmitter): a camera with a real
// perspective projection, colliders and rigidbodies that Engine's physics step reads, and plain
// data holders for the rest. Nothing is drawn and no sound plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// orthographicSize is stored but never used: projections in this stub are always
        /// perspective, while Unity uses an orthographic projection sized by it when the camera is
        /// orthographic.
        /// </summary>
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera c = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float Aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx = v.x / (v.z * TanHalf * Aspect), ny = v.y / (v.z * TanHalf);
            return new Vector3((rect.x + (nx + 1) * 0.5f * rect.width) * Screen.width, (rect.y + (ny + 1) * 0.5f * rect.height) * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = (position.x / Screen.width - rect.x) / rect.width * 2 - 1;
            float ny = (position.y / Screen.height - rect.y) / rect.height * 2 - 1;
            Vector3 direction = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode) { velocity += force * Engine.FrameTime; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material instance;
        // Each renderer gets its own material on first use, as in Unity.
        public Material material { get { return instance ?? (instance = new Material()); } }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1); }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        Mesh instance;
        public Mesh mesh { get { return instance ?? (instance = new Mesh()); } }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    // A clip plays for one second.
    public class Animation : Behaviour
    {
        string clip;
        float started = float.MinValue;

        public void Play() { Play("default"); }
        public void Play(string animation) { clip = animation; started = Time.time; }
        public bool IsPlaying(string name) { return clip == name && Time.time < started + 1f; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        /// <summary>
        /// The clip and volumeScale are ignored here; Unity plays the clip once at the source
        /// volume scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class ParticleEmitter : Component
    {
        public float maxEnergy;
    }
}
