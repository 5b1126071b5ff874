using System;
using System.Windows;

using Microsoft.Phone.Tasks;

using Fusion.Interop;

namespace Fusion
{
	/// <summary>
	/// Launcher task for launching url in built-in Browser
	/// </summary>
	public class LauncherProxy : ILauncher
	{
		/// <summary>
		/// Throws if the url is not a valid absolute address.
		/// </summary>
		public void OpenURL(string url)
		{
			WebBrowserTask webBrowserTask = new WebBrowserTask();
			webBrowserTask.Uri = new Uri(url);
			webBrowserTask.Show();
		}
	}
}
