/*
 * Runs the main menu. On start it turns off the AR camera, the compass and location, fades the
 * screen in and locks it to portrait. Each button plays a click and goes through one coroutine,
 * which fades out for 0.3 seconds before it loads the named scene. The back key opens a confirm
 * popup, and its yes action quits the app.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;

public class MainMenuMgr : MonoBehaviour
{
    void Start()
    {
		VuforiaBehaviour.Instance.enabled = false;

		Input.compass.enabled = false;
		Input.location.Stop();

		Torteria.Singleton<UIFader>.Instance.FadeIn(0.3f);
        GameInfo.lastHotPlaceListY = 0.0f;
		
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.Portrait;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The quit prompt opens only when no other popup is shown.
            if (!PopupContainer.IsPopupShow())
            {
                Torteria.Singleton<SFX>.Instance.PlayTick();
                QuizPopupMgr.Instance.Show("앱을 종료하시겠습니까?\nAre you sure you want to quit?", OnAppExit);
            }
        }
    }

    private void OnAppExit()
    {
        Application.Quit();
    }

    public void OnButtonAR()
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
        ChangeScene("AR");
	}

	public void OnButtonHotPlaceEast()
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
        ChangeScene("HotPlaceEast");
    }

	public void OnButtonHotPlaceWest()
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
        ChangeScene("HotPlaceWest");
    }

    public void OnButtonJejuMap()
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
        ChangeScene("JejuMap");
    }

	public void OnButtonBusMap()
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
        ChangeScene("BusMap");
    }

	public void OnButtonEmergency()
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
        ChangeScene("Emergency");
    }
	public void OnButtonPhamacy()
    {
        Torteria.Singleton<SFX>.Instance.PlayButton();
        ChangeScene("Phamacy");
    }

    private void ChangeScene(string sceneName)
    {
        // Scene names must match scenes in the build settings, or LoadScene fails.
        StartCoroutine(_ChangeScene(sceneName));
	}

    private IEnumerator _ChangeScene(string sceneName)
    {
        Torteria.Singleton<UIFader>.Instance.FadeOut(0.3f);
        yield return new WaitForSeconds(0.3f);
        // Waits one more frame after the fade time, then loads the scene.
        yield return 0;

        SceneManager.LoadScene(sceneName);
	}
}
