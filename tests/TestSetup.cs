// Shared by the tests: engine tests run one at a time, and each starts the player or a bare engine.
using System.Linq;
using UnityEngine.Headless;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
	/// <summary>The player as `dotnet run --project player` starts it, in the Intro scene.</summary>
	public static Player Start()
	{
		Player p = new Player();
		p.Output = _ => { };
		return p;
	}

	public static Player Do(this Player p, params string[] commands)
	{
		foreach (string c in commands) p.Command(c);
		return p;
	}

	/// <summary>A bare engine with no scene, for components set up by hand.</summary>
	public static void Bare()
	{
		Engine.Reset();
		Engine.Echo = null;
		Engine.SceneBuilder = null;
	}

	public static bool Saw(string line) { return Engine.Lines.Contains(line); }
	public static string[] Seen(string prefix) { return Engine.Lines.Where(l => l.StartsWith(prefix)).ToArray(); }
}
