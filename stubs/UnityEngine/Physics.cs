// Stand-in for the Unity engine: bodies, sphere colliders and their contacts, the character controller.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;

        // Pushes the body away from the point, for one physics step of a body of mass 1; the push falls to
        // nothing at the radius, or stays whole when the radius is 0.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float falloff = explosionRadius > 0 ? Mathf.Clamp(1 - away.magnitude / explosionRadius, 0, 1) : 1;
            velocity += away.normalized * explosionForce * falloff * Time.deltaTime;
        }
    }

    // A sphere round the object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) => gameObject = other;
    }

    // Moves as told and stops at the floor, the plane y = 0.
    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public static class Physics
    {
        internal static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
            World.objects.Any(o => o.activeInHierarchy && (layerMask.value & 1 << o.layer) != 0 && o.GetComponent<Collider>() is Collider c
                && Vector3.Distance(o.transform.position, position) < radius + c.radius);

        internal static void Step(GameObject[] live)
        {
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
            {
                if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            // Sorted along x, each shape is checked against those whose x is within reach.
            var shapes = live.Select(o => (o, c: o.GetComponent<Collider>(), p: o.transform.position, moving: o.GetComponent<Rigidbody>() != null || o.GetComponent<CharacterController>() != null))
                .Where(s => s.c != null).OrderBy(s => s.p.x).ToArray();
            float reach = shapes.Select(s => s.c.radius).DefaultIfEmpty().Max();
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < shapes.Length; i++)
            {
                for (int j = i + 1; j < shapes.Length && shapes[j].p.x - shapes[i].p.x < shapes[i].c.radius + reach; j++)
                {
                    var (a, b) = (shapes[i], shapes[j]);
                    if (!a.moving && !b.moving || Vector3.Distance(a.p, b.p) >= a.c.radius + b.c.radius) continue;
                    now.Add((a.o, b.o));
                    if (touching.Contains((a.o, b.o)) || touching.Contains((b.o, a.o))) continue;
                    if (a.c.isTrigger || b.c.isTrigger)
                    {
                        World.Send(a.o, "OnTriggerEnter", b.c);
                        World.Send(b.o, "OnTriggerEnter", a.c);
                    }
                    else
                    {
                        World.Send(a.o, "OnCollisionEnter", new Collision(b.o));
                        World.Send(b.o, "OnCollisionEnter", new Collision(a.o));
                    }
                }
            }
            touching = now;
        }
    }
}
