// Stand-in for the Unity engine: objects, components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // A component passed here is not a GameObject, so the cast gives null and the copy
            // throws; Unity would copy the component's object and return the copied component.
            var copy = Copy(original as GameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original as GameObject, parent) as T;

        public static void Destroy(Object obj, float t = 0) => World.doomed.Add((obj, Time.time + t));

        // Copies the object, its components and children; fields that point into the original point into the copy.
        static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var root = Clone(original, parent, map);
            root.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<MonoBehaviour>())
            {
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var mapped))
                        {
                            f.SetValue(c, mapped);
                        }
                        else if (v is IList list && list.OfType<Object>().Any())
                        {
                            var l = v is System.Array a ? (IList)a.Clone() : (IList)System.Activator.CreateInstance(v.GetType(), v);
                            for (int i = 0; i < l.Count; i++)
                            {
                                if (l[i] is Object e && map.TryGetValue(e, out var m)) l[i] = m;
                            }
                            f.SetValue(c, l);
                        }
                    }
                }
            }
            return root;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.parent = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => c != original.transform))
            {
                // MemberwiseClone copies every field, private and unserialized ones too, where
                // Unity's Instantiate copies only serialized fields; a list field holding no
                // Object also stays shared with the original here, while Unity gives the copy its
                // own list.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = go;
                k.Copied();
                go.components.Add(k);
                map[c] = k;
            }
            foreach (var child in original.transform.children)
            {
                Clone(child.gameObject, go.transform, map);
            }
            return go;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            World.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives null here, while Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => World.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        // Takes the object and its children out of the scene, as a prefab asset that Instantiate copies.
        public GameObject AsPrefab()
        {
            World.objects.Remove(this);
            foreach (var child in transform.children)
            {
                child.gameObject.AsPrefab();
            }
            return this;
        }

        internal void Kill()
        {
            destroyed = true;
            World.objects.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (var c in components) c.destroyed = true;
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal virtual void Copied() { }
    }

    /// <summary>
    /// Unlike Unity's Behaviour, this one has no enabled flag.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => World.invokes.Add((this, methodName, Time.time + time));
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Parent scale plays no part in position here, unlike Unity, which scales the local
            // position by the parents' scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set
            {
                if (value.magnitude > 1e-5f) rotation = Quaternion.LookRotation(value);
            }
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        // Degrees from 0 to 360 for a rotation made as z, then x, then y.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = forward, u = up, r = right;
                float x = System.MathF.Asin(Mathf.Clamp(-f.y, -1, 1)) * Mathf.Rad2Deg;
                float y = Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg;
                float z = Mathf.Atan2(r.y, u.y) * Mathf.Rad2Deg;
                return new Vector3((x + 360) % 360, (y + 360) % 360, (z + 360) % 360);
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers.x, eulers.y, eulers.z), relativeTo);

        public void Rotate(Vector3 axis, float angle) => Turn(Quaternion.AngleAxis(angle, axis), Space.Self);

        void Turn(Quaternion q, Space relativeTo) => rotation = relativeTo == Space.Self ? rotation * q : q * rotation;

        public void LookAt(Vector3 worldPosition) => forward = worldPosition - position;

        public void LookAt(Transform target) => LookAt(target.position);

        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
