// Stand-in for UnityEngine.MonoBehaviour: Unity's messages (found by reflection, private too), the
// enable/disable bookkeeping, coroutines and Invoke. The frame loop that drives them is Host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Live, m_Started;

        // Brings Awake/OnEnable/OnDisable up to date with the active and enabled state.
        internal void Sync()
        {
            if (Host.Loading || m_Destroyed) return;
            bool active = gameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Host.Send(this, "Awake");
                active = gameObject.activeInHierarchy && !m_Destroyed;
            }
            bool live = active && enabled && m_Awoken;
            if (live == m_Live) return;
            m_Live = live;
            Host.Send(this, live ? "OnEnable" : "OnDisable");
            if (!gameObject.activeInHierarchy) StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Host.Coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine co in Host.Coroutines) if (co.m_Owner == this && co.m_Root == routine) co.m_Done = true; }
        public void StopAllCoroutines() { foreach (Coroutine co in Host.Coroutines) if (co.m_Owner == this) co.m_Done = true; }

        public void Invoke(string methodName, float time) { Host.Invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time }); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        // True when what the coroutine last yielded lets it go on at this point of the frame.
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done || endOfFrame != m_Wait is WaitForEndOfFrame) return false;
            if (endOfFrame) return true;
            if (Time.frameCount <= m_Frame) return false;
            if (m_Wait is WaitForSeconds) return Time.time >= m_Until;
            if (m_Wait is CustomYieldInstruction c) return !c.keepWaiting;
            if (m_Wait is Coroutine co) return co.m_Done;
            return true;
        }

        internal void Advance()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); m_Done = true; return; }
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) m_Done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested && !(top.Current is CustomYieldInstruction)) { m_Stack.Push(nested); continue; }
                m_Wait = top.Current;
                m_Frame = Time.frameCount;
                if (m_Wait is WaitForSeconds w) m_Until = Time.time + w.m_Seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly System.Func<bool> m_Predicate;
        public WaitUntil(System.Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly System.Func<bool> m_Predicate;
        public WaitWhile(System.Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }
}
