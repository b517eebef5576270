// The app's screens, run from the player as a user runs them (jobs 1-10).
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots the app through Host and drives it with Player.Do steps such as press, wait,
/// key, tap, gps, heading, pinch and track. It then checks the active scene, component fields and
/// the host's record of sounds, scenes, popups, urls and quit requests, read back with Host.Seen
/// and Host.Saw. Engine, Host, Device and the managers are reached through static members, so every
/// test begins with Host.Start or with Menu, which calls it.
/// </summary>
public class AppScreenTests
{
	/// <summary>
	/// Boots the app, taps the title once and lets 2.5 s pass, leaving the main menu up. The tap's
	/// button sound is already in the record, which is why later counts of button sounds start at
	/// one.
	/// </summary>
	static Player Menu() { return Host.Start().Do("press OnLoadingPage", "wait 2.5"); }
	/// <summary>
	/// Single throws when there are zero or several live objects of the type, so a scene that holds
	/// a manager twice fails the test here.
	/// </summary>
	static T One<T>() where T : Object { return Object.FindObjectsOfType<T>().Single(); }
	/// <summary>
	/// Throws when no object has that name or when its transform is not a RectTransform, so the
	/// named object must be a UI element that exists in the active scene.
	/// </summary>
	static RectTransform Rt(string name) { return (RectTransform)GameObject.Find(name).transform; }
	/// <summary>
	/// Lists the active children in sibling order as name=sprite, for example "5=banner_5". Because
	/// activeSelf is used, a child hidden only through an inactive ancestor still counts. Every
	/// active child needs an Image with a sprite, or this throws.
	/// </summary>
	static string[] Shown(Transform parent)
	{
		return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(t => t.gameObject.activeSelf)
			.Select(t => t.name + "=" + t.GetComponent<Image>().sprite.name).ToArray();
	}
	/// <summary>
	/// Gives the screen position of the AR flag with the given place id, projected through the map
	/// manager's main camera. The id must match exactly one PlaceID, and the result is fed back
	/// into the tap command.
	/// </summary>
	static Vector3 FlagPoint(int id)
	{
		return One<ARMapMgr>().mainCam.WorldToScreenPoint(Object.FindObjectsOfType<PlaceID>().Single(f => f.id == id).transform.position);
	}

	/// <summary>
	/// Two title taps 0.5 s apart must give only one button sound and one MainMenu load, so the
	/// second tap is not handled again.
	/// </summary>
	[Fact]
	public void TapOnTitleGoesThroughLoadingToMainMenu()
	{
		Host.Start().Do("press OnLoadingPage", "wait 0.5", "press OnLoadingPage", "wait 2");
		Assert.Equal("MainMenu", Engine.ActiveScene);
		Assert.Single(Host.Seen("sound: button"));
		Assert.Single(Host.Seen("scene: MainMenu"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// With no tap, the title switches to the loading canvas between 4.8 s and 5.1 s. Within the
	/// next 0.1 s the loading image already shows another sprite.
	/// </summary>
	[Fact]
	public void WithoutTapLoadingPageComesAfterFiveSecondsAndAnimates()
	{
		Player p = Host.Start().Do("wait 4.8");
		Assert.False(IntroMgr.Instance.canvasLoading.activeSelf);
		p.Do("wait 0.3");
		Assert.True(IntroMgr.Instance.canvasLoading.activeSelf);
		Assert.False(IntroMgr.Instance.canvasTitle.activeSelf);
		string sprite = LoadingPageMgr.Instance.sprTarget.sprite.name;
		p.Do("wait 0.1");
		Assert.NotEqual(sprite, LoadingPageMgr.Instance.sprTarget.sprite.name);
	}

	[Fact]
	public void MenuButtonsClickAndLoadTheirScenes()
	{
		// Menu() boots a new host on each pass, so the record holds exactly two button sounds: the
		// title tap and the scene button. Each scene name, "Phamacy" included, is both the button
		// suffix and the name of the scene that loads.
		foreach (string scene in new[] { "AR", "HotPlaceEast", "HotPlaceWest", "JejuMap", "BusMap", "Emergency", "Phamacy" })
		{
			Menu().Do("press OnButton" + scene, "wait 0.5");
			Assert.Equal(scene, Engine.ActiveScene);
			Assert.Equal(2, Host.Seen("sound: button").Length);
			Assert.Empty(Engine.Errors);
		}
	}

	/// <summary>
	/// Escape opens the bilingual quit question and No closes it without quitting. After Yes, the
	/// quit request is absent at 0.25 s but present by 0.35 s.
	/// </summary>
	[Fact]
	public void BackKeyAsksToQuitNoClosesYesQuitsAfterPointFourSeconds()
	{
		Player p = Menu().Do("key Escape");
		Assert.Equal(new[] { "popup: 앱을 종료하시겠습니까? / Are you sure you want to quit?" }, Host.Seen("popup:"));
		p.Do("press OnButtonNo");
		Assert.False(QuizPopupMgr.Instance.IsShow);
		p.Do("key Escape", "press OnButtonYes", "wait 0.25");
		Assert.False(Host.Saw("quit"));
		p.Do("wait 0.1");
		Assert.Single(Host.Seen("quit"));
		p = Menu();
		QuizPopupMgr q = QuizPopupMgr.Instance;
		int n = 0;
		// A popup shown from inside another popup's Yes callback must still open and run its own
		// callback. Two Yes presses leave n at exactly 1.
		q.Show("a", () => q.Show("b", () => n++));
		p.Do("press OnButtonYes", "wait 0.5", "press OnButtonYes", "wait 0.5");
		Assert.Equal(1, n);
	}

	/// <summary>
	/// The western list shows places 1 to 4 and the eastern list 5 to 8, each as an active child
	/// named by its id with banner_&lt;id&gt;. Tapping id 7 opens a detail carrying that place's
	/// English name.
	/// </summary>
	[Fact]
	public void PlaceListsShowTheirSideAndOpenDetail()
	{
		Menu().Do("press OnButtonHotPlaceWest", "wait 1");
		Assert.Equal(new[] { "1=banner_1", "2=banner_2", "3=banner_3", "4=banner_4" }, Shown(Rt("Content")));
		Player p = Menu().Do("press OnButtonHotPlaceEast", "wait 1");
		Assert.Equal(new[] { "5=banner_5", "6=banner_6", "7=banner_7", "8=banner_8" }, Shown(Rt("Content")));
		p.Do("press OnClick 7", "wait 1");
		Assert.Equal("Bijarim Forest", One<HotPlaceDetailMgr>().nameEng.text);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// A scroll offset of 240 set before opening a detail must survive Back to the list. Leaving to
	/// the menu with Escape and entering again starts the list at 0.
	/// </summary>
	[Fact]
	public void ListScrollIsRestoredFromDetailAndResetByMenu()
	{
		Player p = Menu().Do("press OnButtonHotPlaceWest", "wait 1");
		Rt("Content").anchoredPosition = new Vector2(0, 240);
		p.Do("press OnClick 2", "wait 1", "press OnButtonBack", "wait 1");
		Assert.Equal("HotPlaceWest", Engine.ActiveScene);
		Assert.Equal(240, Rt("Content").anchoredPosition.y);
		p.Do("key Escape", "wait 1", "press OnButtonHotPlaceWest", "wait 1");
		Assert.Equal(0, Rt("Content").anchoredPosition.y);
	}

	/// <summary>
	/// Place 5 from the eastern list gets the eastern title, background and name colour, and shows
	/// its bus stop in Korean and English on two lines. It lists three step images and records the
	/// call and site urls in the order pressed.
	/// </summary>
	[Fact]
	public void DetailShowsPlaceInSideThemeAndCalls()
	{
		Menu().Do("press OnButtonHotPlaceEast", "wait 1", "press OnClick 5", "wait 1", "press OnButtonCall", "press OnButtonTamnao");
		HotPlaceDetailMgr d = One<HotPlaceDetailMgr>();
		Assert.Equal("Hot Place(Eastern)", d.title.text);
		Assert.Equal("성산일출봉", d.nameKr.text);
		Assert.Equal("Seongsan Ilchulbong", d.nameEng.text);
		Assert.Equal("east_bg", d.bg.sprite.name);
		Assert.Equal(Scenes.EastColor, d.nameKr.color);
		Assert.Equal("성산일출봉 입구\nSeongsan Ilchulbong Entrance", d.bus.text);
		Assert.Equal(new[] { "img_5_1", "img_5_2", "img_5_3" }, Shown(d.stepList.transform).Select(s => s.Split('=')[1]));
		Assert.Equal(new[] { "url: tel://064-783-0959", "url: http://www.tamnao.com" }, Host.Seen("url:"));
	}

	/// <summary>
	/// Both Home presses, for places 5 and 6, record the same http address.
	/// </summary>
	[Fact]
	public void DetailDistanceInMetresUnderOneKmAndHomeGetsHttpOnlyWhenMissing()
	{
		Player p = Menu().Do("gps 33.4581 126.9385", "press OnButtonHotPlaceEast", "wait 1", "press OnClick 5", "wait 1", "press OnButtonHome");
		Assert.Equal("370m", One<HotPlaceDetailMgr>().distance.text);
		// Place 6 is at 33.5283, 126.7713 (see the table test), so from 126.7873 on the same
		// latitude it lies 0.016° of longitude away. That is about 0.016 × 111.19 × cos 33.53° ≈
		// 1.48 km, which is shown as "1km", whole kilometres, while shorter distances show metres
		// such as "370m".
		p.Do("press OnButtonBack", "wait 1", "gps 33.5283 126.7873", "press OnClick 6", "wait 1", "press OnButtonHome");
		Assert.Equal("1km", One<HotPlaceDetailMgr>().distance.text);
		Assert.Equal(new[] { "url: http://www.visitjeju.net", "url: http://www.visitjeju.net" }, Host.Seen("url:"));
	}

	/// <summary>
	/// Flags exist only for places 1, 2, 3, 5, 6 and 7, and their screen positions keep the map's
	/// layout: 5 lies right of 1, and 6 lies above 3. Tapping flag 3 at its projected point opens
	/// its detail, and Back from that detail returns to AR rather than to a list.
	/// </summary>
	[Fact]
	public void ArMapPlacesFlagsAndTapOpensDetailThatReturnsToAr()
	{
		Player p = Menu().Do("press OnButtonAR", "wait 1");
		Assert.Equal(1920, Screen.width);
		Assert.Equal(new[] { 1, 2, 3, 5, 6, 7 }, Object.FindObjectsOfType<PlaceID>().Select(f => f.id).OrderBy(i => i));
		Assert.True(FlagPoint(5).x > FlagPoint(1).x && FlagPoint(6).y > FlagPoint(3).y);
		Vector3 s = FlagPoint(3);
		p.Do($"tap {s.x} {s.y}", "wait 1");
		Assert.Equal("HotPlaceDetail", Engine.ActiveScene);
		Assert.Equal("Sanbangsan Mountain", One<HotPlaceDetailMgr>().nameEng.text);
		p.Do("press OnButtonBack", "wait 1");
		Assert.Equal("AR", Engine.ActiveScene);
	}

	/// <summary>
	/// On the 1920 px screen, a tap 0.07 × 1920 = 134.4 px right of flag 5 still opens it, while a
	/// tap 400 px right leaves the scene on AR. The hit area therefore reaches at least 134.4 px to
	/// the side but less than 400 px.
	/// </summary>
	[Fact]
	public void ArTapJustRightOfFlagOpensItButFarAwayDoesNot()
	{
		Player p = Menu().Do("press OnButtonAR", "wait 1");
		Vector3 s = FlagPoint(5);
		p.Do($"tap {s.x + 400} {s.y}", "wait 1");
		Assert.Equal("AR", Engine.ActiveScene);
		p.Do($"tap {s.x + 0.07f * Screen.width} {s.y}", "wait 1");
		Assert.Equal("HotPlaceDetail", Engine.ActiveScene);
		Assert.Equal(5, GameInfo.selectedPlaceID);
	}

	/// <summary>
	/// Once tracking starts, the recognised toast (ToastFader2) shows within 1 s. After tracking
	/// stops, the not-recognised toast (ToastFader) appears between 2.5 s and 3.5 s and replaces
	/// it. When tracking returns, the recognised toast is still up at 5.7 s, and both toasts are
	/// gone by 6.1 s.
	/// </summary>
	[Fact]
	public void ArToastsNotRecognisedThreeSecondsAfterLosingTrackAndRecognisedOnTrackForSixSeconds()
	{
		Player p = Menu().Do("press OnButtonAR", "wait 1", "track on", "wait 1");
		Assert.True(ToastFader2.Instance.isShow);
		Assert.False(ToastFader.Instance.isShow);
		p.Do("track off", "wait 2.5");
		Assert.False(ToastFader.Instance.isShow);
		p.Do("wait 1");
		Assert.True(ToastFader.Instance.isShow);
		Assert.False(ToastFader2.Instance.isShow);
		p.Do("track on", "wait 5.7");
		Assert.True(ToastFader2.Instance.isShow);
		p.Do("wait 0.4");
		Assert.False(ToastFader2.Instance.isShow || ToastFader.Instance.isShow);
	}

	[Fact]
	public void ArGpsDotShowsOneSecondAfterStartOnlyWhileLocationRunsAndMovesEveryFiveSeconds()
	{
		// Stepping until AR is active makes the later Engine.Run times count from the scene's
		// start rather than from the press. No gps command is given, so the location dot stays
		// hidden.
		Menu().Do("press OnButtonAR");
		while (Engine.ActiveScene != "AR") Engine.Step();
		Engine.Run(2);
		GameObject dot = One<ARMapMgr>().myPos.gameObject;
		Assert.False(dot.activeSelf);
		// This is a fresh boot with a location set. The dot is hidden at 0.9 s and shown at 1.1 s;
		// after the location changes it keeps its position for 4.8 s and has moved by 5.1 s.
		Menu().Do("gps 33.45 126.5", "press OnButtonAR");
		while (Engine.ActiveScene != "AR") Engine.Step();
		Engine.Run(0.9f);
		dot = One<ARMapMgr>().myPos.gameObject;
		Assert.False(dot.activeSelf);
		Engine.Run(0.2f);
		Assert.True(dot.activeSelf);
		Vector3 at = dot.transform.position;
		Device.SetLocation(33.3f, 126.3f);
		Engine.Run(4.8f);
		Assert.Equal(at, dot.transform.position);
		Engine.Run(0.3f);
		Assert.NotEqual(at, dot.transform.position);
	}

	[Fact]
	public void JejuMapPlacesMeTurnsCompassAndBackGoesToMenu()
	{
		// With heading 90 the compass reads 270°, turning by minus the heading. The marker
		// position for 33.45, 126.5 is checked to within half a unit.
		Player p = Menu().Do("gps 33.45 126.5", "heading 90", "press OnButtonJejuMap", "wait 2");
		Assert.Equal(853.7f, Rt("Me").anchoredPosition.x, 0.5f);
		Assert.Equal(-533.4f, Rt("Me").anchoredPosition.y, 0.5f);
		Assert.Equal(270f, GameObject.Find("Compass").transform.localEulerAngles.z, 0.5f);
		p.Do("press OnBack", "wait 0.5");
		Assert.Equal("MainMenu", Engine.ActiveScene);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MeMarkerParksBelowMapWhenGpsLeavesIt()
	{
		Player p = Menu().Do("gps 33.45 126.5", "press OnButtonJejuMap", "wait 2", "gps 37.5 127", "wait 1.1");
		// Assert.Equal on a Vector2 goes through Equals, which compares components exactly rather
		// than with the approximate ==. A location outside the map must therefore park the marker
		// at exactly (195, -1000).
		Assert.Equal(new Vector2(195, -1000), Rt("Me").anchoredPosition);
	}

	[Fact]
	public void MapStopsFollowingMeAfterTouchUntilFocus()
	{
		// A tap stops the map from following, and after a 0.3° move east and 3 s the map must stay
		// still for another second. OnFocusMyPos resumes following, and the map's x moves left by
		// more than 100.
		Player p = Menu().Do("gps 33.45 126.5", "press OnButtonJejuMap", "wait 3", "tap 500 500", "gps 33.45 126.8", "wait 3");
		Vector2 held = Rt("Map").anchoredPosition;
		p.Do("wait 1");
		Assert.Equal(held, Rt("Map").anchoredPosition);
		p.Do("press OnFocusMyPos", "wait 3");
		Assert.True(Rt("Map").anchoredPosition.x < held.x - 100);
	}

	[Fact]
	public void PinchZoomStaysWithinMinMaxAndPausesScroll()
	{
		// Scrolling is off during a pinch and back on 2 s later. A pinch by 10 leaves the scale at
		// its 1.0 ceiling, and a pinch by 0.02 leaves it at the 0.5 floor.
		Player p = Menu().Do("press OnButtonJejuMap", "wait 1", "pinch 10");
		Assert.False(One<ScrollRect>().enabled);
		p.Do("wait 2");
		Assert.True(One<ScrollRect>().enabled);
		Assert.InRange(Rt("Map").localScale.x, 0.99f, 1.0f);
		p.Do("pinch 0.02", "wait 2");
		Assert.InRange(Rt("Map").localScale.x, 0.5f, 0.51f);
	}

	[Fact]
	public void ManFacesFrontForSouthHeadingAndBackForNorth()
	{
		// Heading 180 (south) shows the front sprite, and 350 (nearly north) shows the back
		// sprite.
		Player p = Menu().Do("gps 33.45 126.5", "heading 180", "press OnButtonJejuMap", "wait 4");
		Image man = One<ManDirectionSetter>().myImage;
		Assert.Equal("man_front", man.sprite.name);
		p.Do("heading 350", "wait 4");
		Assert.Equal("man_back", man.sprite.name);
	}

	[Fact]
	public void BusMapShowsRouteAndBackClosesMapBeforeLeaving()
	{
		// Back and Escape first close an open route map, returning to the route choice in the same
		// scene. Only a second Escape, with no map open, leaves to MainMenu.
		Player p = Menu().Do("press OnButtonBusMap", "wait 1", "press OnButtonRed");
		BusMapMgr m = One<BusMapMgr>();
		Assert.True(m.canvasMap.gameObject.activeSelf);
		Assert.Equal("bus_red", m.mapImage.sprite.name);
		p.Do("press OnButtonBack", "wait 1");
		Assert.Equal("BusMap", Engine.ActiveScene);
		Assert.True(m.canvasSelect.gameObject.activeSelf && !m.canvasMap.gameObject.activeSelf);
		p.Do("press OnButtonBlue");
		Assert.Equal("bus_blue", m.mapImage.sprite.name);
		p.Do("key Escape", "key Escape", "wait 1");
		Assert.Equal("MainMenu", Engine.ActiveScene);
	}

	[Fact]
	public void EmergencyCallsAndOpensSiteWithHttpOnlyWhenMissing()
	{
		Player p = Menu().Do("press OnButtonEmergency");
		Input.location.Start();
		Input.compass.enabled = Vuforia.VuforiaBehaviour.Instance.enabled = true;
		p.Do("wait 1", "press OnButtonCall 119", "press OnButtonHome www.a.kr", "press OnButtonHome https://b.kr");
		Assert.False(Input.location.status != LocationServiceStatus.Stopped || Input.compass.enabled || Vuforia.VuforiaBehaviour.Instance.enabled);
		Assert.Equal(new[] { "url: tel://119", "url: http://www.a.kr", "url: https://b.kr" }, Host.Seen("url:"));
		p.Do("press OnButtonBack", "wait 1");
		Assert.Equal("MainMenu", Engine.ActiveScene);
	}

	[Fact]
	public void NoticePopupShowsFirstMessageUntilOk()
	{
		// Right after Show the popup is still on its way in (y between -390 and -10), and it rests
		// at 0 a second later. A second Show while it is open is dropped, so only "popup: first"
		// is recorded and the title stays. OK hides the popup, its touch blocker and its title
		// within 1.5 s; there are two button sounds in all, one of them from the title tap.
		Player p = Menu().Do("press NoticePopupMgr.Show first");
		NoticePopupMgr n = NoticePopupMgr.Instance;
		Assert.InRange(n.GetComponent<RectTransform>().anchoredPosition.y, -390f, -10f);
		p.Do("press NoticePopupMgr.Show second", "wait 1");
		Assert.Equal(new[] { "popup: first" }, Host.Seen("popup:"));
		Assert.Equal("first", n.titleMsg.text);
		Assert.True(n.touchBlock.activeSelf && n.titleMsg.gameObject.activeSelf);
		Assert.Equal(Vector2.zero, n.GetComponent<RectTransform>().anchoredPosition);
		p.Do("press NoticePopupMgr.OnButtonOK", "wait 1.5");
		Assert.False(n.IsShow || n.touchBlock.activeSelf || n.titleMsg.gameObject.activeSelf);
		Assert.Equal(2, Host.Seen("sound: button").Length);
	}

	[Fact]
	public void BackKeysIgnoredWhilePopupOpenAndEscapePopupClosesIt()
	{
		// An open notice popup swallows Escape, so the scene stays on the eastern list, and once
		// it is closed Escape leaves to MainMenu. On the menu, Escape over an exit notice must not
		// open the quit question, and closing that notice is what quits.
		Player p = Menu().Do("press OnButtonHotPlaceEast", "wait 1", "press NoticePopupMgr.Show hi", "key Escape", "wait 1");
		Assert.Equal("HotPlaceEast", Engine.ActiveScene);
		p.Do("press EscapePopup", "key Escape", "wait 1");
		Assert.Equal("MainMenu", Engine.ActiveScene);
		p.Do("press NoticeExitPopupMgr.Show bye", "key Escape");
		Assert.Empty(Host.Seen("popup: 앱"));
		p.Do("press EscapePopup");
		Assert.True(Host.Saw("quit"));
	}

	[Fact]
	public void TablesLoadPlacesPharmaciesAndMissionNames()
	{
		// Checks the shipped tables after boot: 8 places and 4 pharmacies with multi-line
		// addresses. It also checks place 6's side, coordinates and flag type, and name-to-index
		// lookups that give -1 for unknown or empty names.
		Host.Start();
		Assert.Equal(8, GameInfo.Instance.places.Count);
		Assert.Equal(4, GameInfo.Instance.pharmacies.Count);
		GameInfo.PharmacyData ph = GameInfo.Instance.pharmacies[3];
		Assert.Equal(("성산 일출약국", "제주특별자치도 서귀포시 성산읍\n일출로 200", "064-782-0404"), (ph.name, ph.addr, ph.callNumber));
		GameInfo.PlaceData pl = GameInfo.Instance.GetPlaceData(6);
		Assert.Equal((GameInfo.PlaceData.PLACE_DIR.EASTERN, 33.5283f, 126.7713f, 100), (pl.dir, pl.lat, pl.lon, pl.flagType));
		ConfigMgr c = ConfigMgr.Instance;
		Assert.Equal((0, 3, 3, 1), (c.KyungNameToIdx("한라산"), c.KyungNameToIdx("천지연폭포"), c.PoomNameToIdx("갈옷"), c.MeNameToIdx("고기국수")));
		Assert.Equal((-1, -1, -1), (c.KyungNameToIdx("감귤"), c.PoomNameToIdx("x"), c.MeNameToIdx("")));
	}

	[Fact]
	public void PlaceTableSkipsEmptyImageCellAndReadsDotDecimalsInAnyCulture()
	{
		// Writes a one-row place table into a temporary resources folder. It has a # header of 20
		// tab-separated cells and a data row whose second image cell is empty; a one-row pharmacy
		// table goes alongside.
		string dir = Directory.CreateTempSubdirectory().FullName, res = Engine.ResourcesPath;
		File.WriteAllText(dir + "/jeju_config.txt", "#" + new string('\t', 19) + "\n1\teastern\tb.png\ti1.png\t\ti3.png\tf\tn\tne\td\tde\ta\tae\tbs\tbse\tc\tu\t33.5\t126.25\t3\n");
		File.WriteAllText(dir + "/pharmacy.txt", "#\t\t\t\t\na\tb\tc\td\te\n");
		// Builds a culture whose decimal separator is a comma, so 33.5 and 126.25 must be read
		// with a dot whatever the current culture is.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		(comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
		// The finally block restores the global resources path and culture and deletes the folder,
		// so later tests see the shipped tables and the usual number format.
		try
		{
			(Engine.ResourcesPath, CultureInfo.CurrentCulture) = (dir, comma);
			// Host.Bare is used instead of Host.Start. The table values are only checked after one
			// Engine.Step following the first GameInfo.Instance access.
			Host.Bare();
			GameInfo g = GameInfo.Instance;
			Engine.Step();
			GameInfo.PlaceData pl = g.places.Single();
			// i1.png and i3.png come back as i1 and i3: the empty cell between them is skipped and
			// the .png ending dropped. The flag image, url and numbers follow the column order.
			Assert.Equal(("i1,i3", "f", "u", 33.5f, 126.25f, 3), (string.Join(",", pl.images), pl.flagImage, pl.url, pl.lat, pl.lon, pl.flagType));
		}
		finally
		{
			(Engine.ResourcesPath, CultureInfo.CurrentCulture) = (res, culture);
			Directory.Delete(dir, true);
		}
	}
}
