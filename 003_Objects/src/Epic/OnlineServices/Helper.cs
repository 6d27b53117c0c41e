using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices
{
	/// <summary>
	/// The wrapper's conversions between managed values and what the native library takes (handles,
	/// UTF-8 strings, structs behind pointers), and the bookkeeping that finds a callback again from
	/// the client data pointer the native library hands back.
	/// </summary>
	internal static class Helper
	{
		private struct CallbackEntry
		{
			public object ClientData;
			public Delegate Callback;
		}

		private static readonly Dictionary<IntPtr, CallbackEntry> s_Callbacks = new Dictionary<IntPtr, CallbackEntry>();

		/// <summary>
		/// Memory handed to the native side by Set, with what frees it; Dispose looks it up here.
		/// </summary>
		private static readonly Dictionary<IntPtr, Action> s_Allocations = new Dictionary<IntPtr, Action>();

		private static long s_LastClientDataId;

		internal static void AddCallback(out IntPtr clientDataPointer, object clientData, Delegate callback)
		{
			lock (s_Callbacks)
			{
				clientDataPointer = new IntPtr(++s_LastClientDataId);
				s_Callbacks.Add(clientDataPointer, new CallbackEntry { ClientData = clientData, Callback = callback });
			}
		}

		/// <summary>
		/// For notifications: the callback stays registered and answers every later call.
		/// </summary>
		internal static bool TryGetCallback<TCallbackInfoInternal, TCallback, TCallbackInfo>(ref TCallbackInfoInternal data, out TCallback callback, out TCallbackInfo callbackInfo) where TCallbackInfoInternal : struct, ICallbackInfoInternal, IGettable<TCallbackInfo> where TCallback : class where TCallbackInfo : struct
		{
			return TryGetCallback(ref data, false, out callback, out callbackInfo);
		}

		/// <summary>
		/// For completions: the callback is forgotten once found, so it runs at most once.
		/// </summary>
		internal static bool TryGetAndRemoveCallback<TCallbackInfoInternal, TCallback, TCallbackInfo>(ref TCallbackInfoInternal data, out TCallback callback, out TCallbackInfo callbackInfo) where TCallbackInfoInternal : struct, ICallbackInfoInternal, IGettable<TCallbackInfo> where TCallback : class where TCallbackInfo : struct
		{
			return TryGetCallback(ref data, true, out callback, out callbackInfo);
		}

		private static bool TryGetCallback<TCallbackInfoInternal, TCallback, TCallbackInfo>(ref TCallbackInfoInternal data, bool remove, out TCallback callback, out TCallbackInfo callbackInfo) where TCallbackInfoInternal : struct, ICallbackInfoInternal, IGettable<TCallbackInfo> where TCallback : class where TCallbackInfo : struct
		{
			callback = null;
			callbackInfo = default(TCallbackInfo);
			CallbackEntry entry;
			lock (s_Callbacks)
			{
				if (!s_Callbacks.TryGetValue(data.ClientDataPointer, out entry))
				{
					return false;
				}
			}
			// The info is read while the entry still stands, so its client data resolves.
			data.Get(out callbackInfo);
			if (remove)
			{
				lock (s_Callbacks)
				{
					s_Callbacks.Remove(data.ClientDataPointer);
				}
			}
			callback = entry.Callback as TCallback;
			return callback != null;
		}

		internal static Result? GetResultCode(Result result)
		{
			if (result == Result.Success)
			{
				return null;
			}
			return result;
		}

		internal static void Set(Handle from, ref IntPtr to)
		{
			to = from != null ? from.InnerHandle : IntPtr.Zero;
		}

		internal static void Set(Utf8String from, ref IntPtr to)
		{
			if (from == null)
			{
				to = IntPtr.Zero;
				return;
			}
			to = Marshal.AllocHGlobal(from.Length + 1);
			Marshal.Copy(from.Bytes, 0, to, from.Length);
			Marshal.WriteByte(to, from.Length, 0);
			Track(to, null);
		}

		/// <summary>
		/// Converts a managed struct into its internal counterpart, placed behind a pointer.
		/// </summary>
		internal static void Set<TPublic, TInternal>(TPublic? from, ref IntPtr to) where TPublic : struct where TInternal : struct, ISettable<TPublic>
		{
			if (!from.HasValue)
			{
				to = IntPtr.Zero;
				return;
			}
			TPublic value = from.Value;
			TInternal converted = default(TInternal);
			converted.Set(ref value);
			to = Marshal.AllocHGlobal(Marshal.SizeOf<TInternal>());
			Marshal.StructureToPtr(converted, to, false);
			Track(to, converted as IDisposable);
		}

		internal static void TryMarshalSet(ref IntPtr to, Handle from)
		{
			Set(from, ref to);
		}

		internal static void TryMarshalSet<TInternal, TPublic>(ref IntPtr to, TPublic? from) where TInternal : struct, ISettable<TPublic> where TPublic : struct
		{
			Set<TPublic, TInternal>(from, ref to);
		}

		private static void Track(IntPtr pointer, IDisposable inner)
		{
			lock (s_Allocations)
			{
				s_Allocations[pointer] = () =>
				{
					inner?.Dispose();
					Marshal.FreeHGlobal(pointer);
				};
			}
		}

		/// <summary>
		/// Frees what Set allocated behind the pointer (a handle's pointer is not the wrapper's to
		/// free), and clears it.
		/// </summary>
		internal static void Dispose(ref IntPtr pointer)
		{
			Action free = null;
			lock (s_Allocations)
			{
				if (s_Allocations.TryGetValue(pointer, out free))
				{
					s_Allocations.Remove(pointer);
				}
			}
			free?.Invoke();
			pointer = IntPtr.Zero;
		}

		internal static void TryMarshalDispose(ref IntPtr pointer)
		{
			Dispose(ref pointer);
		}

		/// <summary>
		/// Reads what the native side handed back: client data (from the callback it was registered
		/// with), a UTF-8 string, or a handle.
		/// </summary>
		internal static void Get<T>(IntPtr from, out T to)
		{
			object value = null;
			if (typeof(T) == typeof(object))
			{
				CallbackEntry entry;
				lock (s_Callbacks)
				{
					if (s_Callbacks.TryGetValue(from, out entry))
					{
						value = entry.ClientData;
					}
				}
			}
			else if (from == IntPtr.Zero)
			{
			}
			else if (typeof(T) == typeof(Utf8String))
			{
				int length = 0;
				while (Marshal.ReadByte(from, length) != 0)
				{
					length++;
				}
				byte[] bytes = new byte[length];
				Marshal.Copy(from, bytes, 0, length);
				value = new Utf8String(bytes);
			}
			else if (typeof(Handle).IsAssignableFrom(typeof(T)))
			{
				value = Activator.CreateInstance(typeof(T), from);
			}
			to = (T)value;
		}

		/// <summary>
		/// Reads an array of handles that the native side hands back as a pointer and a count.
		/// </summary>
		internal static void Get<T>(IntPtr from, out T[] to, uint count) where T : Handle
		{
			to = null;
			if (from == IntPtr.Zero)
			{
				return;
			}
			to = new T[count];
			for (int i = 0; i < count; i++)
			{
				Get(Marshal.ReadIntPtr(from, i * IntPtr.Size), out to[i]);
			}
		}
	}
}
