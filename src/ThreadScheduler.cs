using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Calls queued from the socket threads, run on the main thread by ThreadSchedulerHook in the
/// next frame, in the order they were queued.
/// </summary>
public class ThreadScheduler
{
	private static readonly List<Invocation> invocations = new List<Invocation>();

	public static void CallInMainThread(object target, string methodName, params object[] parameters)
	{
		lock (invocations)
		{
			invocations.Add(new Invocation(target, methodName, parameters));
		}
	}

	public static void RemoveInvocations(Predicate<Invocation> match)
	{
		lock (invocations)
		{
			invocations.RemoveAll(match);
		}
	}

	/// <summary>
	/// Runs what was queued before this call; calls queued while these run wait for the next one.
	/// </summary>
	public static void RunInvocations()
	{
		Invocation[] pending;
		lock (invocations)
		{
			pending = invocations.ToArray();
			invocations.Clear();
		}
		foreach (Invocation invocation in pending)
		{
			try
			{
				invocation.Invoke();
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
