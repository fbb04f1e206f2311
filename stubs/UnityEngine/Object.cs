// Stand-in for Unity's engine: UnityEngine.Object (identity, destroyed == null, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceId;
        int instanceId;
        internal string objectName = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject?.objectName : objectName;
            set { if (this is Component c) c.gameObject.objectName = value; else objectName = value; }
        }

        public int GetInstanceID()
        {
            if (instanceId == 0) instanceId = ++lastInstanceId;
            return instanceId;
        }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => $"{name} ({GetType().FullName})";

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), ba = Alive(b);
            if (!aa || !ba) return aa == ba;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Destroyed at the end of the current frame (EngineLoop.Step).</summary>
        public static void Destroy(Object obj) => EngineLoop.QueueDestroy(obj);
        /// <summary>
        /// This stub's DontDestroyOnLoad has an empty body, since its one scene is never unloaded.
        /// Unity's marks the object to survive scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static Object Instantiate(Object original) => Instantiate(original, null);

        /// <summary>Under a parent the copy keeps its local values; without one it takes the original's world position and rotation.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here; any other Object, such as a
            // Material or Texture, fails this cast. Unity's Instantiate clones any Object.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            root.objectName = src.objectName + "(Clone)";
            Transform rt = root.transform, st = src.transform;
            if (parent != null) rt.SetParent(parent, false);
            else
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
            }
            if (root.activeInHierarchy) EngineLoop.SetTreeActive(root, true, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.objectName, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            src.transform.CopyLocalTo(go.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var comp in src.components)
            {
                if (comp is Transform) continue;
                var c = go.AddComponentRaw(comp.GetType());
                if (comp is Behaviour b) ((Behaviour)c).disabledFlag = b.disabledFlag;
                map[comp] = c;
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields of the project's
        /// types (all fields of the stand-in's own types), with references into the copied hierarchy remapped.</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!own && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))))
                        continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (TryCopy(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
                }
            }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            if (depth > 10 || v is Delegate) return false;
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, depth + 1, out var e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) nl.Add(TryCopy(item, map, depth + 1, out var e) ? e : null);
                result = nl;
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
            result = NewInstance(t);
            CopyFields(v, result, map, depth + 1);
            return true;
        }

        /// <summary>A new instance through its parameterless constructor, public or not; without one, with no constructor run.</summary>
        internal static object NewInstance(Type t)
            => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
    }
}
