// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke) (engine not available here).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken, live, started;

        public bool enabled
        {
            get { return enabledFlag; }
            set { if (enabledFlag == value) return; enabledFlag = value; if (go != null && Engine.suspend == 0) Engine.Reconcile(go); }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, Engine.CallByName(this, methodName) as IEnumerator, methodName);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.now + time });
    }
}
