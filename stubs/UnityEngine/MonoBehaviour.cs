// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines; its messages are called by EngineHost's player loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null.");
                return null;
            }
            return CoroutineRunner.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null, false);
        }

        /// <summary>
        /// Private here, while Unity's StartCoroutine(string, object) is public, so callers can't
        /// pass a value to a coroutine named by string.
        /// </summary>
        Coroutine StartCoroutine(string methodName, object value, bool hasValue)
        {
            IEnumerator routine = Messages.CreateRoutine(this, methodName, value, hasValue);
            if (routine == null)
                return null;
            return CoroutineRunner.Start(this, routine, methodName);
        }

        public void StopAllCoroutines()
        {
            CoroutineRunner.StopAll(this);
        }
    }
}
