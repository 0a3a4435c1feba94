// Stand-in for UnityEngine's Coroutine, YieldInstruction and WaitForSeconds (engine not available here).
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;		// set when started by name (StopCoroutine(string) stops only those)
		internal bool done;		// ran to its end
		internal bool stopped;		// stopped or its object went away; a coroutine waiting on it never resumes
		internal int frame;		// frame of the last yield: resumes on a later frame
		internal double until;		// WaitForSeconds
		internal Coroutine child;	// nested coroutine it waits for
		internal Coroutine waiter;	// coroutine waiting for this one
	}
}
