// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingOn;
        internal float resumeTime;
        internal int resumeFrame;

        /// <summary>Runs the routine to its next yield and records what it waits on.</summary>
        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            waitingOn = routine.Current;
            resumeFrame = Time.frameCount + 1;
            if (waitingOn is WaitForSeconds wait)
                resumeTime = Time.time + wait.seconds;
        }

        internal bool IsDue()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeTime - 1e-5f;
                case Coroutine other:
                    return other.done;
                case WWW www:
                    return www.isDone;
                default:
                    return Time.frameCount >= resumeFrame;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        /// <summary>Finds the method as messages are found, so a base class's private routine is started too.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Engine.FindMessage(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            IEnumerator routine = (IEnumerator)method.Invoke(this, args);
            return StartCoroutine(routine, methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            // Unity refuses to start a coroutine on an inactive GameObject and logs an error. This
            // stub makes no such check and starts the coroutine anyway.
            Coroutine coroutine = new Coroutine { owner = this, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            coroutine.Step();
            if (coroutine.done)
                coroutines.Remove(coroutine);
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.methodName == methodName)
                    Stop(coroutine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
                Stop(coroutine);
        }

        private void Stop(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, methodName = methodName, time = Time.time + time });
        }
    }
}
