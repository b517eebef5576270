// The start: plays Unity's part for this app on the headless stand-in engine. It makes the objects
// every scene shares, builds each scene the app loads by name (Intro first), runs the frame loop and
// takes one command a line, printing what the app does.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

public class Player
{
	/// <summary>
	/// These frames run after each command that reaches the end of Command, so the app reacts
	/// before the next line is read. Wait, show, quit and rejected lines run none of them.
	/// </summary>
	const int FramesPerCommand = 6;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Holds each popup's visibility from the last frame, indexed 0 notice, 1 quiz and 2 exit as in
	/// Frames. A popup is therefore reported once when it appears, and again only after it has
	/// hidden.
	/// </summary>
	readonly bool[] popupShown = new bool[3];

	public Action<string> Output = Console.WriteLine;

	public static void Main()
	{
		Player player = new Player();
		string line;
		// Reading stops at the end of input or as soon as Command returns false.
		while ((line = Console.ReadLine()) != null && player.Command(line)) { }
	}

	public Player()
	{
		Engine.Reset();
		// The lambda reads Output when each line arrives, so assigning Output after construction
		// still redirects the engine's lines.
		Engine.Echo = line => Output(line);
		Engine.SceneBuilder = Scenes.Build;
		// The shared objects are built before the first scene is loaded.
		Engine.Build(Scenes.Shared);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
		// One frame runs before any command is read.
		Frames(1);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
			// A popup manager with no instance counts as hidden, with no message.
			Watch(0, NoticePopupMgr.Instance ? NoticePopupMgr.Instance.IsShow : false, NoticePopupMgr.Instance ? NoticePopupMgr.Instance.titleMsg : null);
			Watch(1, QuizPopupMgr.Instance ? QuizPopupMgr.Instance.IsShow : false, QuizPopupMgr.Instance ? QuizPopupMgr.Instance.titleMsg : null);
			Watch(2, NoticeExitPopupMgr.Instance ? NoticeExitPopupMgr.Instance.IsShow : false, NoticeExitPopupMgr.Instance ? NoticeExitPopupMgr.Instance.titleMsg : null);
		}
	}

	void Watch(int popup, bool shown, Text message)
	{
		// Reports only on the frame a popup turns visible. Line breaks in its message become " / "
		// so the report stays on one output line.
		if (shown && !popupShown[popup]) Engine.Report("popup", message.text.Replace("\n", " / "));
		popupShown[popup] = shown;
	}

	/// <summary>Runs one command line; false once the app has quit or the user typed quit.</summary>
	public bool Command(string line)
	{
		// Empty entries are dropped, so a run of spaces separates words like a single space.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try
		{
			switch (w[0])
			{
				// Wait turns seconds into whole frames: wait 0.5 with a 0.1 s frame time runs 5
				// frames. It returns at once and skips FramesPerCommand.
				case "wait": Frames((int)Math.Round(float.Parse(w[1], Inv) / Engine.FrameTime)); return !Engine.QuitRequested;
				// Words after the name are joined back with single spaces into one argument, so
				// press Go Jeju City passes "Jeju City".
				case "press": Press(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
				case "tap":
					// The finger is down for one frame, then lifted, and the FramesPerCommand
					// frames that follow see the release.
					Device.Touch(new Vector2(float.Parse(w[1], Inv), float.Parse(w[2], Inv)));
					Frames(1);
					Device.Release();
					break;
				// Key names match regardless of case, so escape and Escape both work.
				case "key": Device.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
				case "gps":
					if (w[1] == "off") Device.ClearLocation();
					else Device.SetLocation(float.Parse(w[1], Inv), float.Parse(w[2], Inv));
					break;
				case "heading": Device.SetHeading(float.Parse(w[1], Inv)); break;
				case "pinch": Pinch(float.Parse(w[1], Inv)); break;
				case "track":
					// No ARMapMgr means the AR scene is not loaded, and the line is answered
					// without running frames.
					ARMapMgr ar = UnityEngine.Object.FindObjectsOfType<ARMapMgr>().FirstOrDefault();
					if (ar == null) { Output("? track works in the AR scene"); return true; }
					ar.recogChecker.enabled = w[1] == "on";
					break;
				case "show": Show(); return true;
				case "quit": return false;
				default: Output("? commands: wait S, press NAME [ARG], tap X Y, key Escape, gps LAT LON|off, heading DEG, pinch F, track on|off, show, quit"); return true;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Output("? " + line + ": " + e.Message);
			return true;
		}
		Frames(FramesPerCommand);
		return !Engine.QuitRequested;
	}

	/// <summary>Calls the public handler NAME (or Type.NAME) on the active objects, as a button click does.</summary>
	void Press(string name, string arg)
	{
		string type = null;
		int dot = name.LastIndexOf('.');
		// Only a dot after the first character splits off a type. Quiz.Ok gives type Quiz and
		// handler Ok, while .Ok stays the name .Ok.
		if (dot > 0) { type = name.Substring(0, dot); name = name.Substring(dot + 1); }
		bool found = false;
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			// The type is compared by its short class name, without namespace.
			if (type != null && mb.GetType().Name != type) continue;
			// Takes the first public instance method of that name with at most one parameter whose
			// declaring type lies outside the engine's assembly, so inherited engine members are
			// never invoked.
			MethodInfo m = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && x.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly);
			if (m == null) continue;
			found = true;
			ParameterInfo[] ps = m.GetParameters();
			// Every matching object is called, not just the first. A handler with no parameters
			// ignores arg.
			object[] args = ps.Length == 0 ? null : new[] { Arg(ps[0].ParameterType, arg) };
			// An exception thrown inside the handler is unwrapped and reported, and the remaining
			// objects are still called.
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Engine.ReportError(e.InnerException); }
		}
		if (!found) Output("? no active handler " + name);
	}

	static object Arg(Type type, string arg)
	{
		// A GameObject parameter is found by name and a string one gets the text unchanged. Any
		// other type is converted with the invariant culture, so "2.5" becomes the float 2.5.
		if (type == typeof(GameObject)) return GameObject.Find(arg);
		if (type == typeof(string)) return arg;
		return Convert.ChangeType(arg, type, Inv);
	}

	/// <summary>Two fingers spreading from 100 px either side of the centre by the factor, over ten frames.</summary>
	void Pinch(float factor)
	{
		Vector2 center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		for (int i = 0; i <= 10; i++)
		{
			// The half-gap grows linearly from 100 px to 100 px times the factor. For pinch 2 it
			// is 100, 150 and 200 px at steps 0, 5 and 10, over eleven frames in all.
			Vector2 d = new Vector2(100f * (1f + (factor - 1f) * i / 10f), 0);
			Device.Touch(center - d, center + d);
			Frames(1);
		}
		// The fingers lift here, and Command's FramesPerCommand frames follow.
		Device.Release();
	}

	void Show()
	{
		// Lists every Text, then every Image that has a sprite. No frames run.
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			Output("text " + t.name + ": " + t.text.Replace("\n", " / "));
		foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
			if (i.sprite != null) Output("image " + i.name + ": " + i.sprite.name);
	}
}
