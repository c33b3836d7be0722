// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines and Invoke timers; its messages are called by EngineHost's player loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public static void print(object message)
        {
            Debug.Log(message);
        }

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

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine(methodName, value, true);
        }

        Coroutine StartCoroutine(string methodName, object value, bool hasValue)
        {
            IEnumerator routine = Messages.CreateRoutine(this, methodName, value, hasValue);
            if (routine == null)
                return null;
            return CoroutineRunner.Start(this, routine, methodName);
        }

        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        public void StopCoroutine(string methodName)
        {
            CoroutineRunner.Stop(this, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            CoroutineRunner.Stop(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            CoroutineRunner.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            CoroutineRunner.StopAll(this);
        }

        // ---- Invoke ----

        public void Invoke(string methodName, float time)
        {
            InvokeRunner.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            InvokeRunner.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            InvokeRunner.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            InvokeRunner.Cancel(this, methodName);
        }

        public bool IsInvoking()
        {
            return InvokeRunner.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return InvokeRunner.IsInvoking(this, methodName);
        }
    }
}
