// Plain stand-in of the Unity engine: yield instructions and the coroutine scheduler of the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, this one does not implement IEnumerator, so it cannot
    /// be iterated; the scheduler just polls keepWaiting each frame until it turns false.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : m_Progress;
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done, m_EndOfFrame;
        internal float m_Until = float.NegativeInfinity;
        internal object m_Wait;
        internal int m_Frame;
    }
}

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in Coroutines.Where(c => c.m_Owner == (object)owner).ToList()) Stop(c);
        }

        static void Stop(Coroutine c) { c.m_Done = true; Coroutines.Remove(c); }

        // Coroutines end when their object is no longer active in hierarchy (or destroyed).
        internal static void StopInactiveCoroutines()
        {
            foreach (var c in Coroutines.Where(c => !c.m_Owner.gameObject.activeInHierarchy).ToList()) Stop(c);
        }

        static void Step(Coroutine co)
        {
            bool more;
            co.m_Frame = Time.frameCount;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (co.m_Done) return;
            if (!more)
            {
                Stop(co);
                // a coroutine waiting on this one goes on at once, as in Unity
                foreach (var parent in Coroutines.Where(p => p.m_Wait == co).ToList()) Step(parent);
                return;
            }
            co.m_Wait = null; co.m_EndOfFrame = false; co.m_Until = float.NegativeInfinity;
            var current = co.m_Routine.Current;
            switch (current)
            {
                case WaitForSeconds w: co.m_Until = Time.time + w.m_Seconds; break;
                case WaitForEndOfFrame _: co.m_EndOfFrame = true; break;
                case Coroutine _: case AsyncOperation _: case CustomYieldInstruction _: co.m_Wait = current; break;
                case IEnumerator e: co.m_Wait = co.m_Owner.StartCoroutine(e); break;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_Wait)
            {
                case Coroutine c: return c.m_Done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
            }
            return Time.time >= co.m_Until;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.m_Done || co.m_EndOfFrame != endOfFrame || (!endOfFrame && (co.m_Frame == Time.frameCount || !Ready(co)))) continue;
                Step(co);
            }
        }
    }
}
