using System;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts the game afresh before each test, as a new process would, and plays it through the example.</summary>
public abstract class Play
{
	protected StringWriter output = new StringWriter ();

	protected Play ()
	{
		IAP.answerPaid = false;
		IAP.sold.Clear ();
		Application.platform = RuntimePlatform.Android;
		UnityEngine.Advertisements.Advertisement.loading.Clear ();
		Console.SetOut (output);
		Console.SetIn (new StringReader (""));
		StartAfresh ();
	}

	protected static void StartAfresh ()
	{
		foreach (GameObject root in Engine.roots.ToArray ())
			Object.DestroyImmediate (root);
		PlayerPrefs.DeleteAll ();
		foreach (Type type in typeof (UIManager).Assembly.GetTypes ())
			foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue (null, null);
		Host.Start ();
	}

	protected static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Host.Run (line);
	}

	protected static string Text (string name) { return Host.Find<UnityEngine.UI.Text> (name).text; }

	/// <summary>Plays level 1 of environment 1 up to the jet in the air, the HUD showing it.</summary>
	protected static void Fly () { Run ("tap Play", "tap Env1", "tap 1", "tap OK", "wait 0"); }

	/// <summary>Clears level 1 with two kills and goes back to the menu.</summary>
	protected static void ClearLevel () { Run ("tap Play", "tap Env1", "tap 1", "tap OK", "kill 100", "kill 100", "wait 2", "tap PlayAgain"); }

	protected string Said ()
	{
		string said = output.ToString ();
		output.GetStringBuilder ().Clear ();
		return said;
	}
}
