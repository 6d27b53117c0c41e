/*
 * Mirrors the native memory monitor notification. Get resolves the client-data pointer to its
 * managed object and passes the report pointer through unconverted.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// There is no result code here, so the client-data pointer starts at offset 0.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	internal struct MemoryMonitorCallbackInfoInternal : ICallbackInfoInternal, IGettable<MemoryMonitorCallbackInfo>
	{
		[FieldOffset(0)]
		private IntPtr m_ClientData;
		[FieldOffset(8)]
		private IntPtr m_SystemMemoryMonitorReport;

		public IntPtr ClientDataPointer
		{
			get
			{
				return m_ClientData;
			}
		}

		public void Get(out MemoryMonitorCallbackInfo other)
		{
			other = new MemoryMonitorCallbackInfo();
			object clientData;
			Helper.Get(m_ClientData, out clientData);
			other.ClientData = clientData;
			// Only the pointer value is copied; the report itself stays in native memory.
			other.SystemMemoryMonitorReport = m_SystemMemoryMonitorReport;
		}
	}
}
