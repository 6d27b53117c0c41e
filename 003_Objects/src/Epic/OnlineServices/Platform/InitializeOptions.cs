/*
 * Holds the settings for platform initialization as a mutable value type: three memory-function
 * pointers, product name and version, a reserved pointer, a pointer to system-specific options and
 * an optional thread-affinity override. Each property only reads or writes its backing field with
 * no checks, so IntPtr.Zero, null or any other value is stored exactly as given.
 */
namespace Epic.OnlineServices.Platform
{
	public struct InitializeOptions
	{
		/// <summary>
		/// Kept as raw pointers, and this struct never calls or checks them.
		/// </summary>
		private System.IntPtr m_AllocateMemoryFunction;

		private System.IntPtr m_ReallocateMemoryFunction;

		private System.IntPtr m_ReleaseMemoryFunction;

		private Utf8String m_ProductName;

		private Utf8String m_ProductVersion;

		private System.IntPtr m_Reserved;

		private System.IntPtr m_SystemInitializeOptions;

		/// <summary>
		/// Null means no override was set, which the nullable keeps apart from every real affinity
		/// value.
		/// </summary>
		private InitializeThreadAffinity? m_OverrideThreadAffinity;

		public System.IntPtr AllocateMemoryFunction
		{
			get
			{
				return m_AllocateMemoryFunction;
			}
			set
			{
				m_AllocateMemoryFunction = value;
			}
		}

		public System.IntPtr ReallocateMemoryFunction
		{
			get
			{
				return m_ReallocateMemoryFunction;
			}
			set
			{
				m_ReallocateMemoryFunction = value;
			}
		}

		public System.IntPtr ReleaseMemoryFunction
		{
			get
			{
				return m_ReleaseMemoryFunction;
			}
			set
			{
				m_ReleaseMemoryFunction = value;
			}
		}

		public Utf8String ProductName
		{
			get
			{
				return m_ProductName;
			}
			set
			{
				m_ProductName = value;
			}
		}

		public Utf8String ProductVersion
		{
			get
			{
				return m_ProductVersion;
			}
			set
			{
				m_ProductVersion = value;
			}
		}

		public System.IntPtr Reserved
		{
			get
			{
				return m_Reserved;
			}
			set
			{
				m_Reserved = value;
			}
		}

		public System.IntPtr SystemInitializeOptions
		{
			get
			{
				return m_SystemInitializeOptions;
			}
			set
			{
				m_SystemInitializeOptions = value;
			}
		}

		public InitializeThreadAffinity? OverrideThreadAffinity
		{
			get
			{
				return m_OverrideThreadAffinity;
			}
			set
			{
				m_OverrideThreadAffinity = value;
			}
		}
	}
}
