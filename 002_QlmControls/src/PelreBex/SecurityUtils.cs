using System;

namespace PelreBex
{
	public class SecurityUtils
	{
		public static string CurrentUserName()
		{
			return Environment.UserDomainName + "\\" + Environment.UserName;
		}
	}
}
