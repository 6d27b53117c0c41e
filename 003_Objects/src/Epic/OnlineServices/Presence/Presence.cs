/*
 * Defines the public and internal structs for presence queries and presence updates, plus the
 * static entry point that delivers set-presence results back to managed code. Option data flows
 * from a public struct into its internal twin through Set, which writes version 1 and turns ids
 * and the modification handle into pointers with Helper.Set; Dispose later gives those pointers to
 * Helper.Dispose. When a set-presence call completes, EntryPoint receives the internal callback
 * data and uses Helper.TryGetAndRemoveCallback to find the registered managed callback and the
 * converted info. It then invokes that callback.
 */
using System;
using System.Runtime.InteropServices;
using Epic.OnlineServices;

namespace Epic.OnlineServices.Presence
{
	public struct QueryPresenceCallbackInfo : ICallbackInfo
	{
		[MarshalAs(UnmanagedType.I4)]
		private Result resultCode;
		private object clientData;
		private EpicAccountId localUserId;
public Result ResultCode
{
get
{
return resultCode;
}
set
{
resultCode = value;
}
}
public object ClientData
{
get
{
return clientData;
}
set
{
clientData = value;
}
}
public EpicAccountId LocalUserId
{
get
{
return localUserId;
}
set
{
localUserId = value;
}
}
private EpicAccountId targetUserId;
public EpicAccountId TargetUserId
{
get
{
return targetUserId;
}
set
{
targetUserId = value;
}
}
public object GetClientData()
{
return clientData;
}

		/// <summary>
		/// Result.Success returns null and any other code is returned as is, so callers test for
		/// failure with a null check.
		/// </summary>
		public Result? GetResultCode()
		{
			Result? result;
			if (ResultCode == Result.Success)
			{
				result = null;
			}
			else
			{
				result = ResultCode;
			}
			return result;
		}
	}
	public struct QueryPresenceOptions
	{
		private EpicAccountId localUserId;
		private EpicAccountId targetUserId;
		public EpicAccountId LocalUserId
		{
get
{
return localUserId;
}
set
{
localUserId = value;
}
		}
		public EpicAccountId TargetUserId
		{
get
{
return targetUserId;
}
set
{
targetUserId = value;
}
		}
	}
	internal struct QueryPresenceOptionsInternal : ISettable<QueryPresenceOptions>, System.IDisposable
	{
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;
		private IntPtr m_TargetUserId;
		public void Set(ref QueryPresenceOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			// The target id is converted the same way as the local id, and Dispose must pass both
			// pointers to Helper.Dispose.
			Helper.Set(other.TargetUserId, ref m_TargetUserId);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
			Helper.Dispose(ref m_TargetUserId);
		}
	}
	public struct SetPresenceCallbackInfo : ICallbackInfo
	{
		[MarshalAs(UnmanagedType.I4)]
		private Result resultCode;
		private object clientData;
		private EpicAccountId localUserId;
		[MarshalAs(UnmanagedType.I4)]
		private Result richPresenceResultCode;
public Result ResultCode
{
get
{
return resultCode;
}
set
{
resultCode = value;
}
}
public object ClientData
{
get
{
return clientData;
}
set
{
clientData = value;
}
}
public EpicAccountId LocalUserId
{
get
{
return localUserId;
}
set
{
localUserId = value;
}
}
		/// <summary>
		/// Kept apart from ResultCode; GetResultCode reads only ResultCode, so a failure reported
		/// here still leaves GetResultCode null when ResultCode is Success.
		/// </summary>
		public Result RichPresenceResultCode
		{
get
{
return richPresenceResultCode;
}
set
{
richPresenceResultCode = value;
}
		}
		public object GetClientData()
		{
			return clientData;
		}

		public Result? GetResultCode()
		{
			Result? result;
			if (ResultCode == Result.Success)
			{
				result = null;
			}
			else
			{
				result = ResultCode;
			}
			return result;
		}
	}
	internal static class SetPresenceCompleteCallbackInternalImplementation
	{
		private static SetPresenceCompleteCallbackInternal s_Delegate;
		/// <summary>
		/// Built on first access and then reused, so every caller gets the same delegate instance,
		/// which this static field keeps reachable.
		/// </summary>
		public static SetPresenceCompleteCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new SetPresenceCompleteCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		/// <summary>
		/// Native code calls this with the result data. If TryGetAndRemoveCallback returns false,
		/// no callback runs and the data is dropped. Because the lookup also removes the entry, a
		/// later call for the same data will not find it.
		/// </summary>
		[MonoPInvokeCallback(typeof(SetPresenceCompleteCallbackInternal))]
		public static void EntryPoint(ref SetPresenceCallbackInfoInternal data)
		{
			SetPresenceCompleteCallback callback;
			SetPresenceCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
	public struct SetPresenceOptions
	{
		private EpicAccountId localUserId;
		private PresenceModification presenceModificationHandle;
		public EpicAccountId LocalUserId
		{
get
{
return localUserId;
}
set
{
localUserId = value;
}
		}
		public PresenceModification PresenceModificationHandle
		{
get
{
return presenceModificationHandle;
}
set
{
presenceModificationHandle = value;
}
		}
	}
	internal struct SetPresenceOptionsInternal : ISettable<SetPresenceOptions>, System.IDisposable
	{
		private int m_ApiVersion;
		private IntPtr m_LocalUserId;
		private IntPtr m_PresenceModificationHandle;
		public void Set(ref SetPresenceOptions other)
		{
			m_ApiVersion = 1;
			Helper.Set(other.LocalUserId, ref m_LocalUserId);
			// The modification handle is stored as a pointer alongside the user id, and Dispose
			// passes both to Helper.Dispose.
			Helper.Set(other.PresenceModificationHandle, ref m_PresenceModificationHandle);
		}

		public void Dispose()
		{
			Helper.Dispose(ref m_LocalUserId);
			Helper.Dispose(ref m_PresenceModificationHandle);
		}
	}
}
