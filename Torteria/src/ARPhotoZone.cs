/*
 * Loads the MainMenu scene at once, without a fade, when OnBack is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ARPhotoZone : MonoBehaviour {

	public void OnBack()
	{
		SceneManager.LoadScene("MainMenu");
	}
}
