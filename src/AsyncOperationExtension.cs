/*
 * Runs coroutines on the shared CoroutineRunner rather than on a caller's own MonoBehaviour, so
 * static code and plain classes can start and stop them.
 */
using System;
using System.Collections;
using UnityEngine;

public static class AsyncOperationExtension
{
	public static Coroutine StartCoroutine(this IEnumerator routine)
	{
		return CoroutineRunner.Instance.StartCoroutine(routine);
	}

	public static void StopCoroutine(this Coroutine coroutine)
	{
		CoroutineRunner.Instance.StopCoroutine(coroutine);
	}

	/// <summary>
	/// Calls onDone once the operation has finished.
	/// </summary>
	public static Coroutine StartCoroutine(this AsyncOperation operation, Action onDone)
	{
		return WaitFor(operation, onDone).StartCoroutine();
	}

	private static IEnumerator WaitFor(AsyncOperation operation, Action onDone)
	{
		// Unity resumes here once the operation finishes; a null onDone throws.
		yield return operation;
		onDone();
	}
}
