// Plain stand-in of the Unity engine: Object (fake null, Destroy, Instantiate, Find) and the attributes src uses.
using System;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";
        public int GetInstanceID() => m_InstanceID;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => m_InstanceID;

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        internal Object CloneAsset()
        {
            var c = (Object)MemberwiseClone();
            c.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
            c.m_Name = m_Name + "(Clone)";
            return c;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);

        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, default);
        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, null, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Engine.Clone(original, parent, instantiateInWorldSpace, null, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, parent, false, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
