/*
 * Reads the fixed-offset native result of a create-user request into the public
 * CreateUserCallbackInfo. Helper.Get converts the client data to an object and the user pointer to
 * a ProductUserId.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct CreateUserCallbackInfoInternal : ICallbackInfoInternal, IGettable<CreateUserCallbackInfo>
	{
		[FieldOffset(0)]
		private Result m_ResultCode;
		[FieldOffset(8)]
		private System.IntPtr m_ClientData;
		/// <summary>
		/// The third 8-byte slot, after the result code and the client data.
		/// </summary>
		[FieldOffset(16)]
		private System.IntPtr m_LocalUserId;

		public System.IntPtr ClientDataPointer => m_ClientData;

		public void Get(out CreateUserCallbackInfo other)
		{
			other = new CreateUserCallbackInfo();
			other.ResultCode = m_ResultCode;
			Helper.Get(m_ClientData, out object clientData);
			other.ClientData = clientData;
			Helper.Get(m_LocalUserId, out ProductUserId localUserId);
			other.LocalUserId = localUserId;
		}
	}
}
