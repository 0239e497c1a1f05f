/*
 * Windows installer hooks for the fisca_cerid program. Before install they stop its running
 * copies, after install or uninstall they add or remove the startup entry through Startup, and on
 * commit they delete the saved install state file beside the assembly. The Install, Commit and
 * Rollback overrides only forward to the base class.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace fisca
{
	[RunInstaller(true)]
	public class InstallerClass : System.Configuration.Install.Installer
	{
		public InstallerClass()
		{
			AfterInstall += new System.Configuration.Install.InstallEventHandler(NORLELIO_AfterInstall);
			AfterUninstall += new System.Configuration.Install.InstallEventHandler(NORLELIO_AfterUnInstall);
			Committed += InstallerClass_Committed;
			BeforeInstall += InstallerClass_BeforeInstall;
		}

		private void InstallerClass_BeforeInstall(object sender, System.Configuration.Install.InstallEventArgs e)
		{
			var processes = Process.GetProcessesByName("fisca_cerid");
			foreach (Process process in processes)
			{
				try
				{
					process.Kill();
					process.WaitForExit();
				}
				catch (InvalidOperationException)
				{
				}
			}
		}

		private void InstallerClass_Committed(object sender, System.Configuration.Install.InstallEventArgs e)
		{
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			File.Delete(Path.Combine(path, "fisca_cerid.InstallState"));
		}

		private void NORLELIO_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
		{
			// Errors from Startup are swallowed, so failing to register the startup entry does not
			// fail the install.
			try
			{
				Startup.RunOnStartup();
			}
			catch (Exception)
			{
			}
		}

		private void NORLELIO_AfterUnInstall(object sender, System.Configuration.Install.InstallEventArgs e)
		{
			try
			{
				Startup.RemoveFromStartup();
			}
			catch
			{
			}
		}
		public override void Install(IDictionary savedState)
		{
			base.Install(savedState);
			
		}

		public override void Commit(IDictionary savedState)
		{
			base.Commit(savedState);
		}

		public override void Rollback(IDictionary savedState)
		{
			base.Rollback(savedState);
		}
		
	}
}
