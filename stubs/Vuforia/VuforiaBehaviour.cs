// Stand-in for the Vuforia AR package (not on any registry): only the behaviour's Instance, which
// the scenes switch off. Tracking itself is not simulated; the host shows it on the AR scene's
// recognition checker renderer.
using UnityEngine;

namespace Vuforia
{
	public class VuforiaBehaviour : MonoBehaviour
	{
		static VuforiaBehaviour instance;

		/// <summary>The AR camera's behaviour, made on first use and kept across scenes.</summary>
		public static VuforiaBehaviour Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject g = new GameObject("ARCamera");
					DontDestroyOnLoad(g);
					instance = g.AddComponent<VuforiaBehaviour>();
				}
				return instance;
			}
		}
	}
}
