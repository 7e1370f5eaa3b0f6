// Stands in for Unity's coroutine yield instructions (the waiting is done by Engine's frame loop).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>What StartCoroutine returns; yielding it waits until that coroutine ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Engine.CoroutineState m_State;
		internal Coroutine(Engine.CoroutineState state) { m_State = state; }
	}

	/// <summary>Waits this many seconds of game time (scaled by Time.timeScale).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>Resumes on the next frame.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>Resumes after this frame's updates.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Checked once a frame from the next frame on; the coroutine resumes when keepWaiting is false.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double m_Until;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; m_Until = Time.s_UnscaledTime + time; }
		public override bool keepWaiting { get { return Time.s_UnscaledTime + 1e-5 < m_Until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}
}
