// Plain stand-in of the Unity engine: Object (fake null, Destroy, Instantiate, Find) and the attributes src uses.
using System;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value ?? "";
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);

        public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type form exists here, whereas Unity's attribute also takes two or three
        /// required component types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
