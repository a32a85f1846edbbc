// Stand-in for Unity's Coroutine and yield instructions (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal double until;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate { }
}
