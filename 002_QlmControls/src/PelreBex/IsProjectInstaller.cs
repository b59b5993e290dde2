/*
 * Static helpers that drive a System.Configuration.Install Installer directly from code for the
 * calling assembly, and that copy USER and PWD command-line arguments onto a service process
 * installer's account.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Collections;
using System.Security.Cryptography;
using System.Web;
using System.IO;
using System.Drawing.Printing;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Reflection;
using Microsoft.Win32;


namespace PelreBex
{
	/// <summary>
	/// Summary description for IsProjectInstaller.
	/// </summary>
	public class IsProjectInstaller
	{
		private IsProjectInstaller() {
		}

		public static void InstallProject(Installer installer) {
			Hashtable savedState = new Hashtable();
			installer.Context = new InstallContext();
			// GetCallingAssembly gives the assembly whose code called this method, so the
			// installer targets that assembly's full path.
			string strAssemblyPath = Path.GetFullPath(Assembly.GetCallingAssembly().Location);
			installer.Context.Parameters["assemblypath"] = strAssemblyPath;
			// Install and Commit share one savedState table, which carries state from the first
			// step to the second.
			installer.Install(savedState);
			installer.Commit(savedState);
		}

		public static void UninstallProject(Installer installer) {
			Hashtable savedState = new Hashtable();
			installer.Context = new InstallContext();
			string strAssemblyPath = Path.GetFullPath(Assembly.GetCallingAssembly().Location);
			installer.Context.Parameters["assemblypath"] = strAssemblyPath;
			// Uninstall runs alone, with no commit step.
			installer.Uninstall(savedState);
		}

		public static void ProcessServiceArgs(ServiceProcessInstaller spi) {
			// from args
			int errcode = 0;
			string[] args = System.Environment.GetCommandLineArgs();
			string strUser = IsArg.GetCommandArg(args, "USER", ref errcode);
			// The account is set only when both USER and PWD are non-empty; otherwise spi keeps
			// its own settings.
			if ( strUser.Length > 0 ) {
				string strPwd = IsArg.GetCommandArg(args, "PWD", ref errcode);
				if ( strPwd.Length > 0 ) {
					spi.Username = strUser;
					spi.Password = strPwd;
				}
			}
		}		

	}
}
