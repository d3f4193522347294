// Stand-in for Unity's 2D physics (plain): circle colliders on their object's layer, Linecast,
// OverlapCircle, trigger enter/stay/exit messages each frame, and Rigidbody2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Unlike Unity, which moves the body during the next physics step, this stub sets the
        /// transform's position at once and keeps its z.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => EngineHost.objects.Where(o => o.Live)
            .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static Vector2 Center(Collider2D c) => c.transform.position;

        /// <summary>The nearest collider, from start, that the segment crosses and whose layer is in the mask.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            float lengthSq = d.x * d.x + d.y * d.y;
            Collider2D nearest = Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).Select(c =>
            {
                Vector2 toCenter = Center(c) - start;
                float t = lengthSq > 0 ? Mathf.Clamp((toCenter.x * d.x + toCenter.y * d.y) / lengthSq, 0, 1) : 0;
                return (c, t, miss: (start + d * t - Center(c)).magnitude > c.radius);
            }).Where(h => !h.miss).OrderBy(h => h.t).Select(h => h.c).FirstOrDefault();
            return new RaycastHit2D { collider = nearest };
        }

        /// <summary>The nearest collider that overlaps the circle.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius) =>
            Colliders().Where(c => (Center(c) - point).magnitude <= radius + c.radius)
                .OrderBy(c => (Center(c) - point).magnitude).FirstOrDefault();

        internal static void Step()
        {
            List<Collider2D> all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Trigger messages here need no Rigidbody2D on either object, unlike Unity,
                    // which sends them only when at least one of the pair has one.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && (Center(a) - Center(b)).magnitude <= a.radius + b.radius)
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach (var pair in now) Notify(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Notify(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                EngineHost.Send(b, message, other);
        }
    }
}
