// The framework (namespace Torteria), location markers and loading-indicator examples (jobs 18-20).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using TEvent = Torteria.Event;
using TCam = Torteria.Camera;
using TTouch = Torteria.Touch;
using Fader = Torteria.Fader;
using Effect = Torteria.Effect;
using STATE = Torteria.InputState.STATE;
using DIR = Torteria.InputState.DRAG_DIRECTION;

public class FrameworkTests
{
	/// <summary>
	/// Records each fader callback in Log and chains fades from inside callbacks: a fade-in
	/// finishing with "back" starts a 0.5 s fade-out, and a fade-out finishing with "chain" starts
	/// a 0.5 s fade-in. This lets the tests check that a fade started within a callback runs.
	/// </summary>
	class FadeLog : Torteria.IFaderEvent
	{
		public string Log = "";
		public void OnFadeIn(object p) { Log += "in " + p + ";"; if ("back".Equals(p)) Fader.Instance.StartFadeOut(0.5f); }
		public void OnFadeOut(object p) { Log += "out " + p + ";"; if ("chain".Equals(p)) Fader.Instance.StartFadeIn(0.5f); }
	}

	/// <summary>
	/// The subclass reaches the inherited static verName so a test can clear the cached version
	/// name. Static state outlives each test, so without this the cache could already hold a value.
	/// </summary>
	class VersionCache : Torteria.AndroidVersionCheck { public static void Clear() { verName = null; } }

	/// <summary>
	/// Tagged MainCamera so that code finding the main camera by tag picks up this one.
	/// </summary>
	static UnityEngine.Camera MainCam()
	{
		return new GameObject("cam") { tag = "MainCamera" }.AddComponent<UnityEngine.Camera>();
	}

	/// <summary>
	/// Single throws unless exactly one GUI element was drawn, so this also asserts that the fader
	/// overlay is the only thing on screen.
	/// </summary>
	static float Alpha() { return GUI.Drawn.Single().color.a; }

	[Fact]
	public void SingletonSurvivesSceneLoadDropsDuplicateAndRebuildsAfterRelease()
	{
		Host.Bare();
		// A no-op builder makes loading "Next" add nothing, so any Event still present must have
		// survived the load.
		Engine.SceneBuilder = _ => { };
		TEvent a = TEvent.Instance;
		SceneManager.LoadScene("Next");
		Engine.Step();
		Assert.True(a != null && TEvent.Instance == a);
		GameObject dup = new GameObject("dup");
		dup.AddComponent<TEvent>();
		Engine.Step();
		// Unity's overloaded == reports destroyed objects as null, so dup == null means the whole
		// duplicate GameObject was removed while the first instance kept the slot.
		Assert.True(dup == null && TEvent.Instance == a);
		a.ReleaseInstance();
		Engine.Step();
		// After ReleaseInstance the old object compares equal to null, and reading Instance again
		// creates a fresh one.
		Assert.True(a == null && TEvent.Instance != null);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SingletonSceneCopyClaimsSlotAndDuplicateBesideOtherComponentsLosesOnlyItself()
	{
		Host.Bare();
		TEvent placed = null;
		Engine.Build(() => placed = new GameObject("placed").AddComponent<TEvent>());
		Assert.Same(placed, TEvent.Instance);
		GameObject host = new GameObject("host");
		// The AudioSource gives the host a component of its own, so the test can show that only
		// the duplicate Event is destroyed and not its GameObject.
		host.AddComponent<AudioSource>();
		TEvent dup = host.AddComponent<TEvent>();
		placed.ReleaseInstance();
		Engine.Step();
		// Releasing a scene-placed instance removes only the component; its GameObject remains.
		Assert.True(dup == null && host != null && placed == null && placed.gameObject != null);
	}

	[Fact]
	public void EventCallsPersistentAndOneShotObserversOfBothKinds()
	{
		Host.Bare();
		TEvent ev = TEvent.Instance;
		int n = 0;
		object[] got = null;
		Action a = () => n++;
		TEvent.EventCallback cb = d => got = d;
		ev.RegisterObserver("k", a);
		ev.RegisterObserver("k", () => n += 10, true);
		ev.RegisterObserver("k", cb);
		ev.RegisterObserver("k", d => n += 100, true);
		// A notify without arguments runs only the Action observers, and a notify with arguments
		// runs only the EventCallback ones. Trace: two plain notifies give a 1 + 1 plus the
		// one-shot +10 once, so n is 12.
		ev.NotifyObservers("k");
		ev.NotifyObservers("k");
		Assert.Equal(12, n);
		// The argument notifies run cb and the one-shot +100 once, so n is 112. The last call
		// overwrites got with just { 6 }.
		ev.NotifyObservers("k", 5, "x");
		ev.NotifyObservers("k", 6);
		Assert.Equal(112, n);
		Assert.Equal(new object[] { 6 }, got);
		ev.RemoveObserver("k", a);
		ev.RemoveObserver("k", cb);
		// Once a and cb are removed, neither kind of notify changes n or got.
		ev.NotifyObservers("k");
		ev.NotifyObservers("k", 7);
		Assert.Equal(112, n);
		Assert.Equal(new object[] { 6 }, got);
	}

	[Fact]
	public void EventRemoveCancelsOneShotAndTwiceRegisteredRunsTwice()
	{
		Host.Bare();
		TEvent ev = TEvent.Instance;
		int n = 0;
		Action a = () => n++;
		// Removing a one-shot observer before it fires cancels it, so notifying key 1 leaves n at
		// 0. Keys need not be strings.
		ev.RegisterObserver(1, a, true);
		ev.RemoveObserver(1, a);
		ev.NotifyObservers(1);
		ev.RegisterObserver(2, a);
		ev.RegisterObserver(2, a);
		// Registering the same delegate twice runs it twice, so n goes from 0 to 2. After two
		// removals, no registration remains.
		ev.NotifyObservers(2);
		Assert.Equal(2, n);
		ev.RemoveObserver(2, a);
		ev.RemoveObserver(2, a);
		ev.NotifyObservers(2);
		Assert.Equal(2, n);
	}

	[Fact]
	public void FaderFadesInAndCallsBackWithParameter()
	{
		Host.Bare();
		FadeLog log = new FadeLog();
		Fader.Instance.StartFadeIn(log, "p", 1f);
		Engine.Step();
		float first = Alpha();
		Engine.Run(0.5f);
		// A fade-in lowers the overlay alpha, here by more than 0.4 over half of the 1 s duration.
		Assert.True(Alpha() < first - 0.4f);
		Assert.Equal("", log.Log);
		Engine.Run(0.6f);
		// The callback fires only once the full duration has passed, with the parameter passed to
		// StartFadeIn. After that the overlay is no longer drawn.
		Assert.Equal("in p;", log.Log);
		Assert.Empty(GUI.Drawn);
	}

	[Fact]
	public void FaderFillKeepColourStopAndFadeStartedInCallback()
	{
		Host.Bare();
		Fader f = Fader.Instance;
		FadeLog log = new FadeLog();
		f.FillFaderColor(Fader.ColorType.WHITE);
		// A filled colour stays fully opaque on screen until a fade replaces it, even after 2 s.
		Engine.Run(2);
		Assert.True(GUI.Drawn.Single().color == Color.white);
		f.StartFadeOut(log, "k", 0.5f);
		Engine.Step();
		// The fade-out begins from a transparent overlay, not from the white fill.
		Assert.True(Alpha() < 0.1f);
		Engine.Run(1);
		// The default fade-out colour is black, and the overlay stays drawn after the fade
		// finishes.
		Assert.True(GUI.Drawn.Single().color == Color.black);
		// With false as the last argument, no overlay remains once this fade-out ends.
		f.StartFadeOut(0.5f, Fader.ColorType.BLACK, false);
		Engine.Run(1);
		Assert.Empty(GUI.Drawn);
		f.StartFadeOut(log, "chain", 0.5f);
		Engine.Run(0.6f);
		Assert.Equal("out k;out chain;", log.Log);
		// At 0.5 s the "chain" callback starts a 0.5 s fade-in, so 0.1 s later the alpha has only
		// partly fallen from opaque.
		Assert.InRange(Alpha(), 0.5f, 0.95f);
		f.StartFadeIn(log, "back", 0.5f);
		Engine.Run(0.8f);
		Assert.Equal("out k;out chain;in back;", log.Log);
		// The "back" fade-in interrupts that fade; when it completes, its callback starts a
		// fade-out that is still under way at 0.8 s.
		Assert.InRange(Alpha(), 0.2f, 0.9f);
	}

	[Fact]
	public void CameraSmoothLookAtTurnsMainAndOffRestoresIt()
	{
		Host.Bare();
		UnityEngine.Camera cam = MainCam();
		Quaternion start = Quaternion.Euler(0, -30, 0);
		cam.transform.rotation = start;
		Transform target = new GameObject("t").transform;
		target.position = new Vector3(10, 0, 0);
		TCam.Instance.SmoothLookAt(target, 5);
		Engine.Run(1.5f);
		// With speed 5, 1.5 s is enough to turn from -30° yaw to within 1° of facing the target
		// along +x.
		Assert.True(Vector3.Angle(cam.transform.forward, Vector3.right) < 1);
		TCam.Instance.SmoothLookAtOff(true);
		// Passing true restores the exact rotation held before the look-at began.
		Assert.True(cam.transform.rotation == start);
	}

	[Fact]
	public void CameraLookAtOffKeepsTurnMoveFollowsFovStepsAndShakeReturns()
	{
		Host.Bare();
		UnityEngine.Camera cam = MainCam();
		TCam c = TCam.Instance;
		c.SmoothLookAt(new Vector3(0, 0, -10), 5);
		Engine.Run(1);
		// Passing false leaves the camera facing where the look-at turned it, here toward -z, and
		// the next step does not move it.
		c.SmoothLookAtOff(false);
		Vector3 facing = cam.transform.forward;
		Engine.Step();
		Assert.True(facing == cam.transform.forward && facing.z < -0.99f);
		Transform target = new GameObject("t").transform;
		c.SmoothMove(target, 10);
		// The target moves after SmoothMove is called, and the camera still settles exactly on its
		// new position, so the follow reads the target each frame.
		target.position = new Vector3(0, 0, 5);
		Engine.Run(2);
		Assert.True(cam.transform.position == new Vector3(0, 0, 5));
		c.SmoothMoveOff();
		c.SmoothFov(30, 30);
		Engine.Step();
		// The engine steps 60 times per second, so one frame at speed 30 moves the FOV by 30 ×
		// 1/60 = 0.5, from 60 to 59.5.
		Assert.Equal(59.5f, cam.fieldOfView, 3);
		Engine.Run(2);
		Assert.Equal(30f, cam.fieldOfView);
		c.SmoothFovOff();
		// Turning smooth FOV off returns to the 60 held before it started.
		Assert.Equal(60f, cam.fieldOfView);
		c.Shake(1, 0.05f, 0.3f);
		Engine.Step();
		Assert.False(cam.transform.position == new Vector3(0, 0, 5));
		Engine.Run(1);
		// After the shake ends, the camera is back exactly at its position from before the shake.
		Assert.True(cam.transform.position == new Vector3(0, 0, 5));
	}

	[Fact]
	public void EffectCamerasShowHideDelayedHideAndColourOffDestroy()
	{
		Host.Bare();
		Effect fx = Effect.Instance;
		// No 3D effect camera exists while there is no main camera, whereas the 2D one is created
		// on first access.
		Assert.Null(fx.Camera3D);
		UnityEngine.Camera c2 = fx.Camera2D;
		Assert.True(c2.orthographic && c2.cullingMask == LayerMask.GetMask("Effect2D") && fx.tag == "EffectCamera2D");
		UnityEngine.Camera main = MainCam();
		main.fieldOfView = 40;
		Assert.True(fx.Camera3D.transform.parent == main.transform && fx.Camera3D.cullingMask == LayerMask.GetMask("Effect3D"));
		main.fieldOfView = 50;
		Engine.Step();
		// The 3D effect camera copies the main camera's field of view on each step, so the change
		// from 40 to 50 appears after one step.
		Assert.Equal(50f, fx.Camera3D.fieldOfView);
		GameObject e = new GameObject("e");
		ParticleSystem ps = new GameObject("p").AddComponent<ParticleSystem>();
		ps.transform.SetParent(e.transform);
		e.SetActive(false);
		fx.ShowEffect(e);
		Assert.True(e.activeSelf && ps.isPlaying);
		fx.HideEffect(e);
		// Hiding deactivates the effect, clears its particles and parks it at y = -500.
		Assert.True(!e.activeSelf && !ps.IsAlive() && e.transform.position == new Vector3(0, -500, 0));
		fx.ShowEffect(e);
		fx.HideEffectDelayed(e, 0.5f);
		Engine.Run(0.4f);
		Assert.True(e.activeSelf);
		Engine.Run(0.2f);
		Assert.False(e.activeSelf);
		fx.ShowEffect(e);
		fx.DestroyEffectColorOff(0.5f, e);
		Engine.Run(0.3f);
		// Part-way through DestroyEffectColorOff, the particle start colour is only partly faded.
		// By 0.6 s the effect object has been destroyed.
		Assert.InRange(ps.startColor.a, 0.6f, 0.8f);
		Engine.Run(0.3f);
		Assert.True(e == null);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TouchModernClickPushDragDirectionsAndReleases()
	{
		Host.Bare();
		TTouch t = TTouch.Instance;
		t.CurTouchMode = TTouch.TouchMode.MODERN;
		Engine.Run(0.5f);
		// Each helper changes the device input, runs one frame and returns the state the touch
		// singleton computed for that frame.
		STATE Go(float x, float y) { Device.Touch(new Vector2(x, y)); Engine.Step(); return t.CurrentState.state; }
		STATE Up() { Device.Release(); Engine.Step(); return t.CurrentState.state; }
		Assert.Equal(STATE.CLICK_LEFT, Go(500, 500));
		// In MODERN mode the press itself reports CLICK_LEFT. A 20 px move while held is not a
		// drag, and after 0.15 s of holding the press counts as a push.
		Assert.Equal(STATE.NONE, Go(520, 500));
		Engine.Run(0.15f);
		Assert.True(t.IsPushedLeft);
		Assert.Equal(STATE.PUSHED_RELEASE_LEFT, Up());
		Engine.Run(0.5f);
		Go(500, 500);
		Assert.Equal(STATE.RELEASE_LEFT, Up());
		Engine.Run(0.5f);
		Go(500, 500);
		DIR[] dirs = new DIR[4];
		// Each leg moves 100 to 200 px (up, right, down, left), and dragDir follows the direction
		// of the most recent move.
		float[,] path = { { 500, 600 }, { 700, 600 }, { 700, 400 }, { 500, 400 } };
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(STATE.DRAG_LEFT, Go(path[i, 0], path[i, 1]));
			dirs[i] = t.CurrentState.dragDir;
		}
		Assert.Equal(new[] { DIR.UP, DIR.RIGHT, DIR.DOWN, DIR.LEFT }, dirs);
		Assert.Equal(STATE.DRAG_RELEASE_LEFT, Up());
		Engine.Run(0.5f);
		Go(500, 500);
		Up();
		Go(500, 500);
		// A second press soon after a tap is not a double-click here; held in place it gives NONE
		// and becomes a push after 0.15 s.
		Assert.Equal(STATE.NONE, Go(500, 500));
		Engine.Run(0.15f);
		Assert.True(t.IsPushedLeft);
	}

	[Fact]
	public void TouchClassicDoubleClickWithin025sAndPushTurnsIntoDrag()
	{
		Host.Bare();
		TTouch t = TTouch.Instance;
		t.CurTouchMode = TTouch.TouchMode.CLASSIC;
		Engine.Run(0.5f);
		// Tap holds for one frame, reads the state, releases and then waits, so wait sets the gap
		// before the next press.
		STATE Tap(float wait) { Device.Touch(new Vector2(100, 100)); Engine.Step(); STATE s = t.CurrentState.state; Device.Release(); Engine.Run(wait); return s; }
		Assert.Equal(STATE.CLICK_LEFT, Tap(0.1f));
		Assert.Equal(STATE.DBCLICK_LEFT, Tap(0.1f));
		// After a double-click the next tap starts over as a single click. The fourth tap comes
		// 0.3 s after the third, which is outside the double-click window, so it is also a click.
		Assert.Equal(STATE.CLICK_LEFT, Tap(0.3f));
		Assert.Equal(STATE.CLICK_LEFT, Tap(0.3f));
		Device.Touch(new Vector2(100, 100));
		Engine.Run(0.1f);
		Assert.True(t.IsPushedLeft);
		Device.Touch(new Vector2(100, 140));
		Engine.Step();
		// A 40 px move keeps the press a push; only the larger moves to 200 and 300 turn it into
		// an upward drag.
		Assert.True(t.IsPushedLeft);
		Device.Touch(new Vector2(100, 200));
		Engine.Step();
		Device.Touch(new Vector2(100, 300));
		Engine.Step();
		Assert.True(t.IsDragLeft && t.CurrentState.dragDir == DIR.UP);
		Device.Release();
		Engine.Step();
		Assert.Equal(STATE.DRAG_RELEASE_LEFT, t.CurrentState.state);
	}

	[Fact]
	public void DragSensitiveWeightRisesOnFastDragsHoldsInBandAndFallsOnSlow()
	{
		Host.Bare();
		TTouch t = TTouch.Instance;
		float x = 0;
		float Drag(float step, float secs)
		{
			// Each call moves the drag by step pixels per frame for secs × 60 frames, then reads
			// the weight.
			for (int i = 0; i < secs * 60; i++) { t.DragSens.UpdateDragOn(new Vector3(x += step, 0, 0)); Engine.Step(); }
			return t.CurrentState.dragWeight;
		}
		Assert.Equal(1f, Drag(100, 0.5f));
		// 4 px per frame keeps the weight at 1 after the fast drag, while 1 px per frame for 3 s
		// brings it down to 0.
		Assert.Equal(1f, Drag(4, 2.5f));
		Assert.Equal(0f, Drag(1, 3));
		t.DragSens.UpdateDragOff(new Vector3(x, 0, 0));
		// After UpdateDragOff the 5000 px jump is not counted as drag speed, so a slow drag
		// afterwards stays at weight 0.
		x += 5000;
		Assert.Equal(0f, Drag(1, 0.5f));
	}

	[Fact]
	public void ResourceInstanceKeepsNameLoadAllAndShaderChanger()
	{
		Host.Bare();
		Torteria.Resource r = Torteria.Resource.Instance;
		UnityEngine.Object inst = r.LoadInstance("banner/banner_1");
		// The instance drops Unity's "(Clone)" suffix and is a separate object from the asset
		// returned by Load. An unknown path yields null.
		Assert.True(inst.name == "banner_1" && inst != r.Load("banner/banner_1"));
		Assert.Null(r.LoadInstance("banner/none"));
		Assert.Equal(new[] { "button", "tick" }, r.LoadAll("Sound").Select(o => o.name));
		GameObject go = new GameObject("m");
		MeshRenderer mr = new GameObject("c").AddComponent<MeshRenderer>();
		mr.transform.SetParent(go.transform);
		mr.sharedMaterials = new[] { new Material(Shader.Find("A")), new Material(Shader.Find("B")) };
		r.AddShaderChanger("A", Shader.Find("Z"));
		r.ChangeShader(go);
		// ChangeShader walks child renderers and swaps only materials whose shader name matches a
		// registered rule.
		Assert.Equal(new[] { "Z", "B" }, mr.materials.Select(m => m.shader.name));
		r.ClearShaderChanger();
		r.AddShaderChanger("B", Shader.Find("Y"));
		mr.sharedMaterials = new[] { new Material(Shader.Find("A")), new Material(Shader.Find("B")) };
		r.ChangeShader(go);
		// ClearShaderChanger drops the A rule, so only B is replaced in the second pass.
		Assert.Equal(new[] { "A", "Y" }, mr.materials.Select(m => m.shader.name));
	}

	[Fact]
	public void ScreenShotOnCameraGrabsRectOnce()
	{
		Host.Bare();
		GameObject cam = new GameObject("shot");
		cam.AddComponent<UnityEngine.Camera>();
		Torteria.ScreenShot s = cam.AddComponent<Torteria.ScreenShot>();
		Engine.Step();
		Assert.Null(s.GetLastScreenShot());
		s.GrabScreenShot(new Rect(10, 20, 64.7f, 32));
		Engine.Step();
		Texture2D tex = s.GetLastScreenShot();
		// The grab happens on the next step, and the 64.7 px width becomes 64, so fractional sizes
		// are cut down.
		Assert.True(tex.width == 64 && tex.height == 32);
		Engine.Step();
		// Later steps do not take another shot; the same texture is returned.
		Assert.Same(tex, s.GetLastScreenShot());
	}

	[Fact]
	public void DrawFpsLabelToggledByFInDebugBuildsOnly()
	{
		Host.Bare();
		new GameObject("fps").AddComponent<Torteria.DrawFPS>();
		Engine.Run(1.1f);
		// With 60 steps per second, the label reads 60fps after the first full second.
		Assert.Equal("60fps", GUI.Drawn.Single().text);
		Device.PressKey(KeyCode.F);
		Engine.Step();
		Assert.Empty(GUI.Drawn);
		Device.PressKey(KeyCode.F);
		Engine.Step();
		Assert.Single(GUI.Drawn);
		// Outside debug builds the F key is ignored. The finally block restores the flag so later
		// tests see a debug build again.
		Debug.isDebugBuild = false;
		try
		{
			Device.PressKey(KeyCode.F);
			Engine.Step();
			Assert.Single(GUI.Drawn);
		}
		finally { Debug.isDebugBuild = true; }
	}

	[Fact]
	public void AndroidVersionNameCachedAfterFirstCallCodeReadEachTime()
	{
		VersionCache.Clear();
		AndroidJavaObject.RegisterPackage("kr.test", "1.2", 12);
		Assert.Equal("1.2", Torteria.AndroidVersionCheck.GetAppVersionName());
		Assert.Equal(12, Torteria.AndroidVersionCheck.GetAppVersionCode());
		AndroidJavaObject.RegisterPackage("kr.test", "2.0", 20);
		// The name keeps its first value even after the package is re-registered, while the code
		// reflects the new registration on each call.
		Assert.Equal("1.2", Torteria.AndroidVersionCheck.GetAppVersionName());
		Assert.Equal(20, Torteria.AndroidVersionCheck.GetAppVersionCode());
	}

	[Fact]
	public void TapOnMarkerReachesItsReceiverWhichShowsItsLocInfo()
	{
		Host.Bare();
		UnityEngine.Camera cam = null;
		TouchReceiver r = null;
		Engine.Build(() =>
		{
			cam = MainCam();
			new GameObject("raycaster").AddComponent<TouchRaycaster>();
			GameObject m = new GameObject("marker");
			m.transform.position = new Vector3(1, 0, 10);
			m.AddComponent<BoxCollider>();
			r = m.AddComponent<TouchReceiver>();
			r.title = new GameObject("title").AddComponent<Text>();
			r.icon = new GameObject("icon").AddComponent<Image>();
			r.myLocInfo = new LocInfo { myType = LocInfo.LocType.PHARMACY, name = "Drugstore" };
		});
		Engine.Step();
		// After one step, the receiver shows the icon named after the location type and the title
		// taken from the location name.
		Assert.True(r.icon.sprite.name == "PHARMACY" && r.title.text == "Drugstore");
		Vector3 s = cam.WorldToScreenPoint(r.transform.position);
		foreach (Vector2 p in new[] { new Vector2(s.x, s.y), new Vector2(s.x + 200, s.y) })
		{
			Device.Touch(p);
			Engine.Step();
			Device.Release();
			Engine.Step();
		}
		// Only the tap on the marker's screen point plays the button sound; the tap 200 px to the
		// right reaches no receiver.
		Assert.Equal(new[] { "sound: button" }, Host.Seen("sound"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoadingExampleCyclesPrefabsUnderPanelWithWrap()
	{
		Host.Bare();
		Transform panel = new GameObject("panel").transform;
		bl_LEExampleManager mgr = new GameObject("mgr").AddComponent<bl_LEExampleManager>();
		mgr.Panel = panel;
		foreach (string n in new[] { "a", "b", "c" })
		{
			GameObject g = new GameObject(n);
			g.AddComponent<RectTransform>().anchoredPosition = new Vector2(5, 5);
			mgr.AllPrefabs.Add(g);
		}
		mgr.CurrentObj = UnityEngine.Object.Instantiate(mgr.AllPrefabs[0]);
		mgr.CurrentObj.transform.SetParent(panel, false);
		string Go(bool forward)
		{
			mgr.Change(forward);
			Engine.Step();
			// Each change resets the new object to the panel's origin even though the prefabs
			// carry an anchored position of (5, 5).
			Assert.True(mgr.CurrentObj.transform.localPosition == Vector3.zero);
			return string.Join(",", Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).name));
		}
		// The panel holds only the current clone. Changes run a→b, b→a, then wrap backward from a
		// to c and forward from c to a.
		Assert.Equal("b(Clone)", Go(true));
		Assert.Equal("a(Clone)", Go(false));
		Assert.Equal("c(Clone)", Go(false));
		Assert.Equal("a(Clone)", Go(true));
	}

	[Fact]
	public void LoadingExampleShowHideById()
	{
		Host.Bare();
		bl_LoadingEffect le = new GameObject("le3").AddComponent<bl_LoadingEffect>();
		bl_LoadingEffect other = new GameObject("le4").AddComponent<bl_LoadingEffect>();
		le.ID = 3;
		other.ID = 4;
		bl_LEExampleUsage u = new GameObject("u").AddComponent<bl_LEExampleUsage>();
		u.ID = 3;
		u.Show();
		// Show and Hide act only on the loading effect whose ID matches, here 3, and leave ID 4
		// alone.
		Assert.True(le.isLoading && !other.isLoading);
		u.Hide();
		Assert.False(le.isLoading);
		u.ID = 9;
		Assert.Throws<NullReferenceException>(() => u.Show());
		// With no effect carrying ID 9, a warning naming that ID is logged.
		Assert.Contains("warning: Loading with ID: 9 doesn't exist in this scene.", Engine.Lines);
	}
}
