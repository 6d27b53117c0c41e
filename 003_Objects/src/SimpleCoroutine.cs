/*
 * An abstract component whose ExecuteCoroutine and Stop do nothing here, though subclasses may
 * override them.
 */
using UnityEngine;

public abstract partial class SimpleCoroutine : MonoBehaviour
{
	public virtual void ExecuteCoroutine(MonoBehaviour master_)
	{
	}

	public virtual void Stop()
	{
	}

	protected SimpleCoroutine()
	{
	}

	protected MonoBehaviour master;

	protected Coroutine thisCourtine;
}
