// Stands in for UnityEngine.MonoBehaviour: coroutines, Invoke family and messages on the engine's simulated steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        // Runs synchronously to the first yield; an inactive object starts nothing (as Unity, with an error).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, owner = this };
            routines.Add(c);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            Coroutine c = StartCoroutine(e);
            if (c != null) c.method = methodName;
            return c;
        }

        public void StopCoroutine(string methodName) { Stop(c => c.method == methodName); }
        public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines.ToArray()) if (match(c)) { c.done = true; routines.Remove(c); }
        }

        // Runs after time seconds of scaled time, never synchronously; calls stack and keep firing while inactive.
        public void Invoke(string methodName, float time) { AddInvoke(methodName, time, -1); }
        /// <summary>
        /// No lower limit is checked on repeatRate here, while Unity throws when the repeat rate is
        /// not above a small positive minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { AddInvoke(methodName, time, repeatRate); }
        void AddInvoke(string n, float time, float rate)
        {
            Engine.timed.Add(new Engine.Timed { owner = this, method = n, at = Engine.time + time, rate = rate, frame = Engine.frame });
        }
        public void CancelInvoke() { CancelInvoke(null); }
        public void CancelInvoke(string methodName)
        {
            foreach (Engine.Timed t in Engine.timed) if (t.owner == this && (methodName == null || t.method == methodName)) t.cancelled = true;
        }
        public bool IsInvoking(string methodName)
        {
            foreach (Engine.Timed t in Engine.timed) if (!t.cancelled && t.owner == this && t.method == methodName) return true;
            return false;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        internal int frame;
        internal double until = -1;
        internal Coroutine waitFor;
        internal List<Coroutine> waiters;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
