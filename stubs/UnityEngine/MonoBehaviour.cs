// Stand-in for Unity 4's UnityEngine: MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStarted, mOnEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			// A name with no such method throws NullReferenceException here. Unity only logs that
			// the coroutine couldn't be started.
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, value == null ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.mMethod == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.mRoutine == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.sInvokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.sInvokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { Engine.sInvokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.sInvokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
		public bool IsInvoking() { return Engine.sInvokes.Exists(i => i.owner == (object)this); }
		public bool IsInvoking(string methodName) { return Engine.sInvokes.Exists(i => i.owner == (object)this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mMethod;
		internal object mWait;
		internal double mUntil;
		internal int mFrame;
		internal bool mDone;

		internal bool Ready(bool endOfFrame)
		{
			if (mWait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || mFrame == Time.frameCount) return false;
			if (mWait is WaitForSeconds) return Time.sTime >= mUntil - 1e-5;
			if (mWait is Coroutine) return ((Coroutine)mWait).mDone;
			if (mWait is AsyncOperation) return ((AsyncOperation)mWait).isDone;
			if (mWait is WWW) return ((WWW)mWait).isDone;
			return true;
		}
		internal void Step()
		{
			try
			{
				if (!mRoutine.MoveNext()) { mDone = true; return; }
			}
			catch (Exception e) { mDone = true; Engine.Report(e); return; }
			mWait = mRoutine.Current;
			mFrame = Time.frameCount;
			if (mWait is WaitForSeconds) mUntil = Time.sTime + ((WaitForSeconds)mWait).mSeconds;
			if (mWait is IEnumerator) mWait = Engine.StartCoroutine(mOwner, (IEnumerator)mWait, null);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// A fixed 0.9 until done, where Unity reports the real loading progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}
