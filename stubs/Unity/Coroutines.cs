// Stand-in for Unity's coroutines and yield instructions (not Unity's code).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // null waits a frame, WaitForSeconds its time, WaitForEndOfFrame the frame's end, a Coroutine its end.
        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= frame) return false;
            if (wait is WaitForSeconds) return Time.time >= until - 1e-4f;
            return !(wait is Coroutine c) || c.done;
        }

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested.
        internal void Step()
        {
            while (!done)
            {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more = false;
                if (!PlayerLoop.Guard(() => more = top.MoveNext())) done = true;
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = top.Current;
                frame = Time.frameCount;
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
        }
    }
}
