/*
 * Runs the intro scene. Start stops location, disables Vuforia, fades in and starts a five-second
 * timer that swaps the title canvas for the loading canvas. OnLoadingPage does that swap at once
 * behind a fade and then schedules OnNextScene, which fades out and loads MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;

using Torteria;

public class IntroMgr : MonoBehaviour
{
	public static IntroMgr	Instance = null;

	public	GameObject		canvasTitle;
	public	GameObject		canvasLoading;

	private float			blockTime;

	private	bool			isNextScene;

	void	Awake ()
	{
		Instance = this;	
	}
	
	void 	Start ()
	{
		Input.location.Stop();
		
		Vuforia.VuforiaBehaviour.Instance.enabled = false;

		UIFader.Instance.FadeIn(0.4f);

		StartCoroutine(_ChangeLoading());
	}

	IEnumerator _ChangeLoading ()
	{
		yield return new WaitForSeconds(5);

		// The timed swap only changes canvases; it does not schedule OnNextScene.
		if(canvasLoading.activeSelf == false)
		{
			canvasTitle.SetActive(false);
			canvasLoading.SetActive(true);
		}
	}

	public void OnLoadingPage()
	{
		if(canvasLoading.activeSelf == true)
			return;

		SFX.Instance.PlayButton();

		StartCoroutine(_OnLoadingPage());
	}
	
    IEnumerator _OnLoadingPage()
    {
        UIFader.Instance.FadeOut(0.3f);
        yield return new WaitForSeconds(0.3f);

        canvasLoading.SetActive(true);
        canvasTitle.SetActive(false);

        UIFader.Instance.FadeIn(0.3f);

        // Invoke finds the method by its string name, so renaming OnNextScene breaks this call
        // silently.
        Invoke("OnNextScene",1.6f);
	}

	public void OnNextScene()
	{
		// This guard makes repeated calls start only one fade and scene load.
		if(isNextScene == true)
			return;

		isNextScene = true;

		StartCoroutine(_OnNextScene());
	}

	IEnumerator _OnNextScene ()
	{
		UIFader.Instance.FadeOut(0.4f);
		yield return new WaitForSeconds(0.4f);

		SceneManager.LoadScene("MainMenu");
	}
}
