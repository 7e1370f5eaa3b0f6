// Stands in for Unity's coroutine yield instructions (the waiting is done by Engine's frame loop).
namespace UnityEngine
{
	/// <summary>Waits this many seconds of game time (scaled by Time.timeScale).</summary>
	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>Resumes on the next frame.</summary>
	public sealed class WaitForFixedUpdate { }

	/// <summary>Checked once a frame from the next frame on; the coroutine resumes when keepWaiting is false.</summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
}
