// The host's part of each scene: the objects a scene holds in the app, made with the real classes
// and their public fields set as the inspector does, with placeholder art from Resources.
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// These are handed to HotPlaceDetailMgr as its westColor and eastColor.
	/// </summary>
	public static readonly Color WestColor = new Color(0.16f, 0.55f, 0.85f);
	public static readonly Color EastColor = new Color(0.9f, 0.45f, 0.2f);

	/// <summary>
	/// Every node gets a RectTransform, even in the 3D AR scene. SetParent keeps local values, so a
	/// child starts at its parent's origin, and an inactive node such as CanvasLoading is switched
	/// off before any script sees it.
	/// </summary>
	static GameObject Node(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<RectTransform>();
		g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Node(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, Transform parent, Sprite sprite = null)
	{
		Image i = Node(name, parent).AddComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	/// <summary>A placeholder sprite with its own name, so the screen shows which one is set.</summary>
	public static Sprite Art(string name)
	{
		// Every sprite wraps the same 1×1 texture from Resources/UI/UNKNOWN, so only the name
		// tells them apart, and Player's show command prints that name.
		Sprite s = Sprite.Create(Resources.Load<Texture2D>("UI/UNKNOWN"), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	/// <summary>What every scene shares: the fader, the tables, the sounds and the three popups.</summary>
	public static void Shared()
	{
		GameObject fader = Node("UIFader");
		// The fader's image is its own child named Fader.
		fader.AddComponent<UIFader>().imgFader = Picture("Fader", fader.transform);
		Node("GameInfo").AddComponent<GameInfo>();
		Node("SFX").AddComponent<SFX>();

		GameObject popups = Node("Popups");
		// Only the popup root is marked to survive scene loads, and its children go with it.
		Object.DontDestroyOnLoad(popups);
		Node("PopupContainer", popups.transform).AddComponent<PopupContainer>();
		// The three wirings read alike but each sets the fields of its own manager type.
		Popup<NoticePopupMgr>(popups.transform, (m, title, block) => { m.titleMsg = title; m.touchBlock = block; });
		Popup<QuizPopupMgr>(popups.transform, (m, title, block) => { m.titleMsg = title; m.touchBlock = block; });
		Popup<NoticeExitPopupMgr>(popups.transform, (m, title, block) => { m.titleMsg = title; m.touchBlock = block; });
	}

	/// <summary>
	/// Each popup gets an inactive touch-block image beside it, plus a panel, a message label and a
	/// button beneath it. Its UISlideInOut runs between 400 units below and the origin, so SlideIn
	/// rises from (0,-400) to (0,0) over the default 0.3 s. The manager T is added last, after the
	/// slide and fader components and the children already exist, and the lambda then receives it
	/// with its title label and block.
	/// </summary>
	static void Popup<T>(Transform parent, System.Action<T, Text, GameObject> wire) where T : MonoBehaviour
	{
		// The block's name follows the manager type, for example NoticePopupMgrBlock.
		GameObject block = Picture(typeof(T).Name + "Block", parent).gameObject;
		block.SetActive(false);
		GameObject popup = Node(typeof(T).Name, parent);
		Picture("Panel", popup.transform);
		Text title = Label("Message", popup.transform);
		Picture("Button", popup.transform).gameObject.AddComponent<Button>();
		UISlideInOut slide = popup.AddComponent<UISlideInOut>();
		slide.begin = new Vector2(0, -400);
		slide.end = Vector2.zero;
		popup.AddComponent<UIFaderChilds>().fadeOnAwake = false;
		wire(popup.AddComponent<T>(), title, block);
	}

	/// <summary>Builds the named scene as the app's scene of that name holds it.</summary>
	public static void Build(string name)
	{
		// A name not listed here builds no objects. Emergency and Phamacy share one manager on a
		// node named after the scene.
		switch (name)
		{
			case "Intro": Intro(); break;
			case "MainMenu": Node("MainMenu").AddComponent<MainMenuMgr>(); break;
			case "AR": AR(); break;
			case "HotPlaceEast": HotPlace(GameInfo.PlaceData.PLACE_DIR.EASTERN); break;
			case "HotPlaceWest": HotPlace(GameInfo.PlaceData.PLACE_DIR.WESTERN); break;
			case "HotPlaceDetail": HotPlaceDetail(); break;
			case "JejuMap": JejuMap(); break;
			case "BusMap": BusMap(); break;
			case "Emergency":
			case "Phamacy": Node(name).AddComponent<EmergencyMgr>(); break;
		}
	}

	static void Intro()
	{
		// The title canvas starts active and the loading canvas inactive. The loading page cycles
		// through three named placeholder sprites shown on LoadingImage.
		IntroMgr intro = Node("Intro").AddComponent<IntroMgr>();
		intro.canvasTitle = Node("CanvasTitle");
		Label("Title", intro.canvasTitle.transform, "Jeju Travel Guide");
		intro.canvasLoading = Node("CanvasLoading", null, false);
		LoadingPageMgr loading = intro.canvasLoading.AddComponent<LoadingPageMgr>();
		loading.spr = new[] { Art("loading_0"), Art("loading_1"), Art("loading_2") };
		loading.sprTarget = Picture("LoadingImage", intro.canvasLoading.transform);
	}

	static void AR()
	{
		GameObject cam = Node("ARCamera");
		// The MainCamera tag lets Camera.main find this camera, as Lean Touch's GetCamera does
		// when given none.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 15, 0);
		// Tilted 90 degrees about x, the camera looks straight down at the map from 15 units up.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		ARMapMgr mgr = cam.AddComponent<ARMapMgr>();
		mgr.mainCam = cam.AddComponent<Camera>();
		mgr.mat = new Material(Shader.Find("Unlit/Texture"));
		// Every texture under Resources/flags is handed over, in the order LoadAll returns them.
		mgr.tx = Resources.LoadAll("flags").OfType<Texture>().ToArray();

		// The printed map: north up the screen and east to the right, as FlagPosSetter's axes run.
		GameObject map = Node("Map");
		map.transform.rotation = Quaternion.Euler(0, 180, 0);
		// The recognition renderer starts disabled, and Player's track on enables it.
		mgr.recogChecker = Node("RecogChecker", map.transform).AddComponent<MeshRenderer>();
		mgr.recogChecker.enabled = false;
		mgr.myPos = Node("MyPos", map.transform, false).AddComponent<FlagPosSetter>();
		// Six flags for types 1, 3, 4, 6, 100 and 200 are made in that order, all inactive, and
		// the next two lines assign them to the fields by position.
		GameObject[] flags = new[] { 1, 3, 4, 6, 100, 200 }.Select(type => Flag("Flag" + type, map.transform)).ToArray();
		mgr.obj01 = flags[0]; mgr.obj03 = flags[1]; mgr.obj04 = flags[2];
		mgr.obj06 = flags[3]; mgr.obj100 = flags[4]; mgr.obj200 = flags[5];

		// The two toasts sit at the scene root, outside the map, each with its own fader.
		Toast("ToastNotRecognized", "Point the camera at the printed map").AddComponent<ToastFader>();
		Toast("ToastRecognized", "Map recognized: tap a flag").AddComponent<ToastFader2>();
	}

	static GameObject Flag(string name, Transform map)
	{
		GameObject flag = Node(name, map, false);
		// The flag is placed on the Flag layer and given a 10-unit box collider so rays can hit
		// it.
		flag.layer = LayerMask.NameToLayer("Flag");
		flag.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		flag.AddComponent<MeshRenderer>();
		flag.AddComponent<ScaleAni>();
		flag.AddComponent<PlaceID>();
		flag.AddComponent<FlagPosSetter>();
		return flag;
	}

	static GameObject Toast(string name, string message)
	{
		GameObject toast = Node(name);
		Picture("Background", toast.transform);
		Label("Message", toast.transform, message);
		return toast;
	}

	/// <summary>
	/// The scene's direction field decides east or west. The banner under Content starts inactive,
	/// with a button but no sprite.
	/// </summary>
	static void HotPlace(GameInfo.PlaceData.PLACE_DIR dir)
	{
		HotPlaceMgr mgr = Node("HotPlace").AddComponent<HotPlaceMgr>();
		mgr.myDir = dir;
		mgr.content = (RectTransform)Node("Content").transform;
		mgr.masterObj = Picture("Banner", mgr.content, null).gameObject;
		mgr.masterObj.AddComponent<Button>();
		mgr.masterObj.SetActive(false);
	}

	static void HotPlaceDetail()
	{
		HotPlaceDetailMgr d = Node("HotPlaceDetail").AddComponent<HotPlaceDetailMgr>();
		Transform root = d.transform;
		d.title = Label("Title", root);
		d.nameKr = Label("NameKr", root);
		d.nameEng = Label("NameEng", root);
		d.descKr = Label("DescKr", root);
		d.descEng = Label("DescEng", root);
		d.distance = Label("Distance", root);
		d.addr = Label("Address", root);
		d.bus = Label("Bus", root);
		d.bg = Picture("Background", root);
		d.lowerBg = Picture("LowerBackground", root);
		d.map = Picture("Map", root);
		d.mapFlag = Picture("MapFlag", root);
		d.mapComma = Label("MapComma", root, ",");
		d.mapPoint = Picture("MapPoint", root);
		d.pointIcon = Picture("PointIcon", root);
		d.busIcon = Picture("BusIcon", root);
		d.upperLine = Picture("UpperLine", root);
		d.midLine = Picture("MidLine", root);
		d.stepIndi = Node("StepIndicator", root).AddComponent<StepListIndicate>();
		d.stepList = Node("StepList", root).AddComponent<UIStepImageList>();
		// The page under StepList is an inactive template. Only the west and east sets of art and
		// colour differ below.
		d.stepImageMaster = Picture("Page", d.stepList.transform).gameObject;
		d.stepImageMaster.SetActive(false);
		d.westBg = Art("west_bg"); d.westMap = Art("west_map"); d.westMapPoint = Art("west_map_point");
		d.westMapFlag = Art("west_map_flag"); d.westPoint = Art("west_point"); d.westBus = Art("west_bus");
		d.eastBg = Art("east_bg"); d.eastMap = Art("east_map"); d.eastMapPoint = Art("east_map_point");
		d.eastMapFlag = Art("east_map_flag"); d.eastPoint = Art("east_point"); d.eastBus = Art("east_bus");
		d.westColor = WestColor;
		d.eastColor = EastColor;
	}

	static void JejuMap()
	{
		Node("AppMain").AddComponent<AppMain>();
		Node("LeanTouch").AddComponent<LeanTouch>();
		GameObject view = Node("ScrollView");
		ScrollRect scroll = view.AddComponent<ScrollRect>();
		RectTransform map = (RectTransform)Picture("Map", view.transform, Art("jeju_map")).transform;
		// A 2000×1500 map at scale 0.75 spans 1500×1125 units.
		map.sizeDelta = new Vector2(2000, 1500);
		map.localScale = new Vector3(0.75f, 0.75f, 0.75f);

		GameObject me = Node("Me", map);
		Picture("Man", me.transform);
		Label("Name", me.transform, "Me");
		me.AddComponent<MyLocationSetter>();
		// Me has no Image of its own and Man is its only Image child, so the direction setter goes
		// on Man.
		ManDirectionSetter man = me.GetComponentInChildren<Image>().gameObject.AddComponent<ManDirectionSetter>();
		man.front = Art("man_front");
		man.back = Art("man_back");
		GameObject team = Node("Team", map);
		Picture("Flag", team.transform);
		Label("Name", team.transform, "Team");
		// The team marker shares the map with Me, with a flag in place of the man.
		team.AddComponent<DraleraLocationSetter>();

		// Focus follows Me, while input control moves the map itself.
		map.gameObject.AddComponent<FocusLocation>().target = (RectTransform)me.transform;
		map.gameObject.AddComponent<MapInputControl>().target = map;
		SingleTouchOnly single = view.AddComponent<SingleTouchOnly>();
		// The image for single-touch handling is added to ScrollView after its ScrollRect, and the
		// map is its contents.
		single.myImg = view.AddComponent<Image>();
		single.sr = scroll;
		single.contents = map;

		// Compass and debug text sit at the scene root, outside the scrolling map.
		Picture("Compass", null, Art("compass")).gameObject.AddComponent<CompassSynchro>();
		Text debug = Label("DebugInfo", null);
		debug.gameObject.AddComponent<LocationDebugInfo>().debugText = debug;
		Node("Back").AddComponent<ARPhotoZone>();
	}

	static void BusMap()
	{
		// The select canvas starts active and the map canvas inactive. Both maps are named
		// placeholders.
		BusMapMgr mgr = Node("BusMap").AddComponent<BusMapMgr>();
		mgr.redMap = Art("bus_red");
		mgr.blueMap = Art("bus_blue");
		mgr.canvasSelect = Node("CanvasSelect").AddComponent<Canvas>();
		mgr.canvasMap = Node("CanvasMap", null, false).AddComponent<Canvas>();
		mgr.mapImage = Picture("MapImage", mgr.canvasMap.transform);
	}
}
