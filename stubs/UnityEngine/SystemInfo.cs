// Stand-in for the Unity engine: SystemInfo; the device id is a hash of this machine and user.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string deviceId;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
					deviceId = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
				return deviceId;
			}
		}
	}
}
