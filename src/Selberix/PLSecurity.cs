/*
 * Returns true when any of three fixed su binary paths exists on the file system.
 */
using System.IO;

namespace Selberix
{
	public static class PLSecurity
	{
		public static bool isRootingStatus()
		{
			return File.Exists("/system/bin/su") || File.Exists("/system/xbin/su") || File.Exists("/sbin/su");
		}
	}
}
