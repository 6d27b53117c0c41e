/*
 * Carries a request's payload beside the fault flag and error inherited from RequestState.
 * Constructors that take an EApiResponse mark it faulted for any status but SUCCESS, and the other
 * constructors leave isFaulted false. The == and != operators match the payload against a bare T
 * and count a null or faulted response as unequal.
 */
using System;
using System.Collections.Generic;

namespace Objects;

[Serializable]
public partial class RequestResponse<T> : RequestState
{
	public T data;

	public string dataAsText;

	/// <summary>
	/// The payload and whether the request went through, as the managers read them.
	/// </summary>
	public T Data { get => data; set => data = value; }

	public bool Success => !isFaulted;

	/// <summary>
	/// How the request ended (its fault and error), apart from the payload.
	/// </summary>
	public RequestState State
	{
		// Builds a new RequestState on each call, so changing the returned object does not alter
		// this response; the setter copies both fields back.
		get => new RequestState { isFaulted = isFaulted, error = error };
		set { isFaulted = value.isFaulted; error = value.error; }
	}

	public static bool operator ==(RequestResponse<T> wrapper, T type)
	{
		if ((object)wrapper == null || wrapper.isFaulted)
		{
			return false;
		}
		return wrapper.data.Equals(type);
	}

	public static bool operator !=(RequestResponse<T> wrapper, T type)
	{
		if ((object)wrapper != null && !wrapper.isFaulted)
		{
			return !wrapper.data.Equals(type);
		}
		return true;
	}

	public RequestResponse()
	{
	}

	public RequestResponse(T data)
	{
		this.data = data;
	}

	/// <summary>
	/// How the backend answered; anything but SUCCESS is a fault.
	/// </summary>
	public EApiResponse Status;

	public RequestResponse(EApiResponse status, T data)
	{
		Status = status;
		isFaulted = status != EApiResponse.SUCCESS;
		this.data = data;
	}

	/// <summary>
	/// error is filled in even when status is SUCCESS, and data stays at its default.
	/// </summary>
	public RequestResponse(EApiResponse status, string message)
	{
		Status = status;
		isFaulted = status != EApiResponse.SUCCESS;
		error = new RequestError { readableMessage = message, errorType = RequestError.ErrorType.Message };
	}

	/// <summary>
	/// Ignores Status and error: two responses with equal data, dataAsText and isFaulted are equal.
	/// </summary>
	protected bool Equals(RequestResponse<T> other)
	{
		if (EqualityComparer<T>.Default.Equals(data, other.data) && dataAsText == other.dataAsText)
		{
			return isFaulted == other.isFaulted;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if ((object)this == obj)
		{
			return true;
		}
		if (obj == null)
		{
			return false;
		}
		// This is an exact type check, so a derived type never equals this one.
		if ((object)GetType() != obj.GetType())
		{
			return false;
		}
		return Equals((RequestResponse<T>)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			int hashCode = EqualityComparer<T>.Default.GetHashCode(data);
			hashCode = (hashCode * 397) ^ ((dataAsText != null) ? dataAsText.GetHashCode() : 0);
			return (hashCode * 397) ^ isFaulted.GetHashCode();
		}
	}
}
