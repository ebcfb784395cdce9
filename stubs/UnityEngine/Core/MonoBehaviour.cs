// Stand-in for UnityEngine's MonoBehaviour (no Unity here): coroutines and Invoke timers on the virtual clock; messages are found by reflection (LifeCycle).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class InvokeEntry
    {
        public MonoBehaviour target;
        public string method;
        public double due;
        public float repeat;
        public bool cancelled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (destroyed || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Resume();
            return co;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = LifeCycle.CallByName(this, methodName, value) as IEnumerator;
            if (routine == null) return null;
            Coroutine co = StartCoroutine(routine);
            if (co != null) co.methodName = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this)) routine.finished = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines)
                if (ReferenceEquals(co.owner, this) && ReferenceEquals(co.routine, routine)) co.finished = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.coroutines)
                if (ReferenceEquals(co.owner, this) && co.methodName == methodName) co.finished = true;
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { AddInvoke(methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0f)
            {
                Debug.LogError("InvokeRepeating: repeat rate must be above 0");
                return;
            }
            AddInvoke(methodName, time, repeatRate);
        }

        void AddInvoke(string methodName, float time, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.target = this;
            e.method = methodName;
            e.due = Time.timeD + (time < 0f ? 0f : time);
            e.repeat = repeat;
            Engine.invokes.Add(e);
        }

        public void CancelInvoke()
        {
            foreach (InvokeEntry e in Engine.invokes)
                if (ReferenceEquals(e.target, this)) e.cancelled = true;
        }

        public void CancelInvoke(string methodName)
        {
            foreach (InvokeEntry e in Engine.invokes)
                if (ReferenceEquals(e.target, this) && e.method == methodName) e.cancelled = true;
        }

        public bool IsInvoking()
        {
            foreach (InvokeEntry e in Engine.invokes)
                if (ReferenceEquals(e.target, this) && !e.cancelled) return true;
            return false;
        }

        public bool IsInvoking(string methodName)
        {
            foreach (InvokeEntry e in Engine.invokes)
                if (ReferenceEquals(e.target, this) && !e.cancelled && e.method == methodName) return true;
            return false;
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
