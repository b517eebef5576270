// Stand-in for Unity's scene management (headless engine replacement): a load takes effect at the
// end of the frame, when the host builds the named scene.
using UnityEngine.Headless;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
