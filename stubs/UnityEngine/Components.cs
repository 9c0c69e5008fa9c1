// Stand-in for the Unity engine: components that hold state for the scripts and the Host's screen
// (Animator, AudioSource, Rigidbody, colliders, Renderer, Light, ParticleEmitter, Animation,
// Camera, NavMeshAgent), plain raycasts against the ground plane y = 0, and blank assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Material : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        internal readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();
        internal string playing;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
        public void Play(int stateNameHash) { playing = stateNameHash.ToString(); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake;
        /// <summary>
        /// isPlaying stays true until Stop is called, because this stub never plays the clip out.
        /// In Unity it turns false by itself once a clip that does not loop has ended.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        void OnEnable() { if (playOnAwake) Play(); }
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    /// <summary>
    /// Nothing here moves the body by its velocity or pulls it down by gravity. Unity's physics
    /// applies both on each fixed step.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleEmitter : Component
    {
        public bool enabled = true;
        public bool emit = true;
    }

    public class Animation : Behaviour { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        // The only collider a ray can hit is the ground plane y = 0.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (origin.y < 0 || d.y >= 0) return false;
            hitInfo.distance = origin.y / -d.y;
            hitInfo.point = origin + d * hitInfo.distance;
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // The camera found here may have its Camera component disabled. Unity's
                // Camera.main returns only an enabled camera tagged MainCamera.
                GameObject o = Host.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        // A straight-down ray from the camera, one unit a pixel away from the screen centre.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 shift = new Vector3(position.x - Screen.width / 2f, 0, position.y - Screen.height / 2f);
            return new Ray(transform.position + shift, -Vector3.up);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity { get; private set; }
        Vector3 destination;
        bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        // Walks in a straight line and stops at stoppingDistance from the destination.
        void Update()
        {
            Vector3 gap = destination - transform.position;
            float step = System.Math.Min(speed * Time.deltaTime, gap.magnitude - stoppingDistance);
            if (!hasDestination || step <= 0)
            {
                velocity = Vector3.zero;
                return;
            }
            transform.position = transform.position + gap.normalized * step;
            velocity = gap.normalized * speed;
        }
    }
}
