using System.IO;

namespace Selberix
{
	public static class PLSecurity
	{
		/// <summary>
		/// True when the device has an su binary, i.e. it is rooted.
		/// </summary>
		public static bool isRootingStatus()
		{
			return File.Exists("/system/bin/su") || File.Exists("/system/xbin/su") || File.Exists("/sbin/su");
		}
	}
}
