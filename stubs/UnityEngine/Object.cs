// Stand-in for the Unity engine (Unity itself can't be had here): objects, components and transforms,
// with only the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> doomed = new();

        public virtual string name { get; set; }

        // Destroyed at the end of the frame: a component alone, or an object with its children.
        public static void Destroy(Object obj) => doomed.Add(obj);

        internal static void DestroyDoomed()
        {
            foreach (var obj in doomed)
            {
                if (obj is Component component)
                    component.gameObject.components.Remove(component);
                else
                {
                    ((GameObject)obj).transform.SetParent(null);
                    ((GameObject)obj).RemoveFromScene();
                }
            }
            doomed.Clear();
        }

        // Copies the object (or the component's object) with its components' field values and its
        // children into the scene; given a component, returns the copy's.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Copy(source, source.name + "(Clone)");
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        static GameObject Copy(GameObject source, string name)
        {
            var copy = new GameObject(name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (var component in source.components.Skip(1))
            {
                // Field values are copied as they stand, so a field pointing at an object inside
                // the source still points there, and a started behaviour does not get Start again;
                // Unity points such references at the matching copy and starts the clone afresh.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Renderer renderer)
                    renderer.material = new Material { color = renderer.material.color };
                copy.components.Add(clone);
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, child.name).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        // A new object goes into the open scene, as in Unity.
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (var type in componentTypes)
                AddComponent(type);
            SceneManager.objects.Add(this);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            SceneManager.objects.FirstOrDefault(obj => obj.tag == tag && obj.activeInHierarchy);

        internal void RemoveFromScene()
        {
            SceneManager.objects.Remove(this);
            foreach (var child in transform.children)
                child.gameObject.RemoveFromScene();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new();
        public int childCount => children.Count;

        // Moving a transform moves its children with it.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 move = value - worldPosition;
                worldPosition = value;
                foreach (var child in children)
                    child.position += move;
            }
        }

        // The world position stays, as with Unity's default.
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => position += rotation * translation;
        /// <summary>
        /// Rotating turns only this transform, leaving children's positions and rotations alone,
        /// unlike Unity, where children turn with their parent.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
    }
}
