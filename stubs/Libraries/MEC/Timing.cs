// Small working replacement of MEC "More Effective Coroutines" (namespace MovementEffects), written from its callers: IEnumerator<float> coroutines ticked once per frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace MovementEffects
{
    /// <summary>Names one coroutine started by Timing.RunCoroutine; the default handle is invalid.</summary>
    public struct CoroutineHandle
    {
        internal readonly int Id;
        internal CoroutineHandle(int id) { Id = id; }
        public bool IsValid { get { return Id != 0; } }
    }

    /// <summary>
    /// Each yielded float is the Time.time to resume at (0 or a past time = next frame);
    /// NaN (from WaitUntilDone) parks the coroutine until another one ends.
    /// Coroutines are ticked from Engine.FrameUpdate and dropped when the engine is reset.
    /// </summary>
    public static class Timing
    {
        class Routine
        {
            public int Id;
            public IEnumerator<float> Body;
            public float ResumeAt;
            public int WaitFor;
            public bool Done;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static int nextId;
        static int waitTarget;
        static bool hooked;
        static int lastFrame = -1;

        public static float DeltaTime { get { return Time.deltaTime; } }

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            Hook();
            DropAfterReset();
            var r = new Routine { Id = ++nextId, Body = coroutine };
            routines.Add(r);
            Step(r);
            return new CoroutineHandle(r.Id);
        }

        public static float WaitForSeconds(float seconds)
        {
            return Time.time + seconds;
        }

        /// <summary>Parks the calling coroutine until the other one has finished.</summary>
        public static float WaitUntilDone(CoroutineHandle otherCoroutine)
        {
            if (Find(otherCoroutine.Id) == null) return 0f;
            waitTarget = otherCoroutine.Id;
            return float.NaN;
        }

        public static void KillCoroutines(CoroutineHandle handle)
        {
            var r = Find(handle.Id);
            if (r != null) r.Done = true;
        }

        static Routine Find(int id)
        {
            if (id == 0) return null;
            foreach (var r in routines)
                if (r.Id == id && !r.Done) return r;
            return null;
        }

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.FrameUpdate += Tick;
        }

        static void Tick()
        {
            DropAfterReset();
            float now = Time.time;
            int count = routines.Count; // coroutines started during this tick already ran their first step
            for (int i = 0; i < count; i++)
            {
                var r = routines[i];
                if (r.Done) continue;
                if (r.WaitFor != 0)
                {
                    if (Find(r.WaitFor) != null) continue;
                    r.WaitFor = 0;
                }
                else if (r.ResumeAt > now) continue;
                Step(r);
            }
            routines.RemoveAll(r => r.Done);
        }

        // Engine.Reset sets the frame counter back: coroutines of the old session are dropped.
        static void DropAfterReset()
        {
            if (Time.frameCount < lastFrame) routines.Clear();
            lastFrame = Time.frameCount;
        }

        static void Step(Routine r)
        {
            bool more;
            waitTarget = 0;
            try { more = r.Body.MoveNext(); }
            catch (Exception e)
            {
                // Logged and recorded like the engine's own failures; the coroutine ends.
                Engine.Report(e);
                more = false;
            }
            if (!more) { r.Done = true; return; }
            float t = r.Body.Current;
            if (float.IsNaN(t) && waitTarget != 0) { r.WaitFor = waitTarget; r.ResumeAt = 0f; }
            else { r.WaitFor = 0; r.ResumeAt = float.IsNaN(t) ? 0f : t; }
            waitTarget = 0;
        }
    }
}
