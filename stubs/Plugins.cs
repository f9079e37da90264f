// Stand-ins for the native popup plug-in (TheNextFlow.UnityPlugins) and the more-apps page plug-in
// (MoreAppsHandler, Area730.MoreAppsPage): the dialog is printed and answered on standard input, and
// the app icons are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
	public static class MobileNativePopups
	{
		/// <summary>Reads one line: "1" presses ok; anything else, or no input, cancel.</summary>
		public static void OpenAlertDialog (string title, string message, string ok, string cancel, Action okAction, Action cancelAction)
		{
			Console.WriteLine (title + "\n" + message + "\n1: " + ok + "  2: " + cancel);
			if (Console.ReadLine () == "1")
				okAction ();
			else
				cancelAction ();
		}
	}
}

/// <summary>Holds the more-apps list; the scene fills its app ids.</summary>
public class MoreAppsHandler : MonoBehaviour
{
	public MoreAppsDescriptor _currentDesc = new MoreAppsDescriptor ();

	public class MoreAppsDescriptor { public List<AppItem> Items = new List<AppItem> (); }
	public class AppItem { public string Id; }
}

namespace Area730.MoreAppsPage
{
	public static class Utils
	{
		public static Sprite GetSprite (int index) { return new Sprite { name = "app icon " + index }; }
	}
}
