// Stand-in for the Unity engine's audio, rendering, 2D physics and social components (UnityEngine): state only, and a plain 2D step.
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// isPlaying is set and never cleared, whereas in Unity it turns false when the clip ends;
        /// no sound is played.
        /// </summary>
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
        // One physics step of the force, as ForceMode2D.Force gives.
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
        /// <summary>
        /// Only two names are known, with fixed numbers; Unity reads the project's layer list and
        /// likewise gives -1 for a name it lacks.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Platform" ? 8 : -1;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Hit: the first active BoxCollider2D on a masked layer that overlaps the box swept along direction.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            // angle is ignored, and the hit is the first box in object order rather than the
            // nearest along the sweep as in Unity; the result holds only the collider.
            Vector3 d = direction;
            Vector2 end = origin + (Vector2)(d.magnitude > 0 ? d * (distance / d.magnitude) : d);
            float minX = Math.Min(origin.x, end.x) - size.x / 2, maxX = Math.Max(origin.x, end.x) + size.x / 2;
            float minY = Math.Min(origin.y, end.y) - size.y / 2, maxY = Math.Max(origin.y, end.y) + size.y / 2;
            return new RaycastHit2D { collider = Boxes().FirstOrDefault(b => (layerMask & (1 << b.gameObject.layer)) != 0 && Overlaps(b, minX, maxX, minY, maxY)) };
        }

        static IEnumerable<BoxCollider2D> Boxes() => Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(b => b.enabled);

        static bool Overlaps(BoxCollider2D box, float minX, float maxX, float minY, float maxY)
        {
            Vector3 p = box.transform.position;
            return p.x - box.size.x / 2 < maxX && p.x + box.size.x / 2 > minX && p.y - box.size.y / 2 < maxY && p.y + box.size.y / 2 > minY;
        }

        // The frame's 2D step: bodies fall and move; boxes that begin to overlap, one at least on a body,
        // trigger each other or, when neither is a trigger, stop the bodies and collide.
        internal static void Step(float dt)
        {
            // No Stay or Exit messages are sent, and overlapping bodies are not pushed apart,
            // unlike Unity's 2D physics.
            List<BoxCollider2D> boxes = Boxes().ToList();
            List<Rigidbody2D> bodies = boxes.Select(b => b.GetComponent<Rigidbody2D>()).ToList();
            foreach (Rigidbody2D body in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
            {
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    Vector3 p = b.transform.position;
                    if (ra == null && rb == null || a.gameObject == b.gameObject || !Overlaps(a, p.x - b.size.x / 2, p.x + b.size.x / 2, p.y - b.size.y / 2, p.y + b.size.y / 2))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Message(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Message(b.gameObject, "OnTriggerEnter2D", a);
                        continue;
                    }
                    if (ra != null) ra.velocity = Vector2.zero;
                    if (rb != null) rb.velocity = Vector2.zero;
                    Engine.Message(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Engine.Message(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            touching = now;
        }
    }

    public static class Social
    {
        internal static LocalUser user = new LocalUser();
        public static ILocalUser localUser => user;
        /// <summary>
        /// Nothing is sent anywhere; the callback gets true whenever the local user is signed in.
        /// </summary>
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
