// Stand-in for the Unity engine's audio, rendering, 2D physics and social components (UnityEngine): state only, no simulation.
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, isPlaying;
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot) => isPlaying = true;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public int sortingOrder;
        public Material material;
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        // One physics step of the force, as ForceMode2D.Force gives; nothing moves the body here.
        public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Platform" ? 8 : -1;
    }

    public static class Physics2D
    {
        // Hit: the first active BoxCollider2D on a masked layer that overlaps the box swept along direction.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector3 d = direction;
            Vector2 end = origin + (Vector2)(d.magnitude > 0 ? d * (distance / d.magnitude) : d);
            float minX = Math.Min(origin.x, end.x) - size.x / 2, maxX = Math.Max(origin.x, end.x) + size.x / 2;
            float minY = Math.Min(origin.y, end.y) - size.y / 2, maxY = Math.Max(origin.y, end.y) + size.y / 2;
            foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
                foreach (BoxCollider2D box in go.components.OfType<BoxCollider2D>())
                {
                    Vector3 p = go.transform.position;
                    if (box.enabled && p.x - box.size.x / 2 < maxX && p.x + box.size.x / 2 > minX && p.y - box.size.y / 2 < maxY && p.y + box.size.y / 2 > minY)
                        return new RaycastHit2D { collider = box };
                }
            return new RaycastHit2D();
        }
    }

    public static class Social
    {
        internal static LocalUser user = new LocalUser();
        public static ILocalUser localUser => user;
        public static void ReportScore(long score, string board, Action<bool> callback) => callback(user.authenticated);

        // Signs in as the user id in SIGNIN_USER_ID; fails when it is unset.
        internal class LocalUser : ILocalUser
        {
            public string id { get; private set; } = "";
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                id = Environment.GetEnvironmentVariable("SIGNIN_USER_ID") ?? "";
                authenticated = id != "";
                callback(authenticated);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
