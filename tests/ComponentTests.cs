// Components and framework calls run through the stand-in engine (jobs 11-17).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives single components through the headless engine. Tests build their own objects with Go,
/// advance time with Engine.Step (1/60 s each, as the frame-count checks assume) or Engine.Run, and
/// feed device input through Device.
/// </summary>
public class ComponentTests
{
	/// <summary>A local resource server answering HEAD and GET from a temp folder; also sets a fresh data path.</summary>
	sealed class Server : System.IDisposable
	{
		readonly HttpListener http = new HttpListener();
		/// <summary>
		/// Dir holds the files the server offers. Data becomes the app's data path, where downloads
		/// are cached.
		/// </summary>
		public readonly string Dir = Directory.CreateTempSubdirectory().FullName, Data = Directory.CreateTempSubdirectory().FullName;

		public Server()
		{
			Host.Bare();
			// Port 0 lets the system pick a free port. The probe is stopped again only to learn
			// that number, which the HttpListener then takes.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			http.Prefixes.Add(url);
			http.Start();
			// The loop runs until Dispose closes the listener; GetContext then throws, and the
			// empty catch ends the thread. As a background thread it cannot keep the test process
			// alive.
			new Thread(() => { try { while (true) Serve(http.GetContext()); } catch { } }) { IsBackground = true }.Start();
			// The loader is pointed at this server and the data path at Data, so each Server gives
			// a fresh source and an empty cache.
			NetResLoader.Instance.serverURL = url;
			Device.SetDataPath(Data);
		}

		/// <summary>
		/// Maps the request path onto Dir, answering 404 for a missing file. The length header is
		/// set for both HEAD and GET, but only GET gets the bytes, so a HEAD reports the server
		/// file's size without content.
		/// </summary>
		void Serve(HttpListenerContext c)
		{
			string f = Path.Combine(Dir, c.Request.Url.AbsolutePath.TrimStart('/'));
			if (!File.Exists(f)) c.Response.StatusCode = 404;
			else
			{
				byte[] b = File.ReadAllBytes(f);
				c.Response.ContentLength64 = b.Length;
				if (c.Request.HttpMethod == "GET") c.Response.OutputStream.Write(b);
			}
			c.Response.Close();
		}

		/// <summary>
		/// Closing the listener ends the serving thread, and both temporary folders are deleted
		/// with their contents.
		/// </summary>
		public void Dispose()
		{
			http.Close();
			Directory.Delete(Dir, true);
			Directory.Delete(Data, true);
		}
	}

	/// <summary>PNG header bytes of a w x 2 image, padded by pad bytes.</summary>
	static byte[] Png(int w, int pad = 0)
	{
		byte[] b = new byte[24 + pad];
		// b[19] and b[23] are the low bytes of the big-endian width and height fields in a PNG
		// header, so w above 255 would wrap. The pad zero bytes change the file length without
		// changing the image size.
		b[0] = 0x89; b[1] = (byte)'P'; b[19] = (byte)w; b[23] = 2;
		return b;
	}

	static Texture Tex(string name)
	{
		NetResLoader l = NetResLoader.Instance;
		int id = l.RequestTexture(name);
		// Polls up to 2000 times, stepping the engine between checks and sleeping 2 ms so the
		// server thread can answer. The assert fails the test if the texture is still not loaded
		// after that.
		for (int i = 0; i < 2000 && !l.IsLoadedTex(id); i++) { Engine.Step(); Thread.Sleep(2); }
		Assert.True(l.IsLoadedTex(id));
		return l.PopTexture(id);
	}

	static string Str(string name)
	{
		NetResLoader l = NetResLoader.Instance;
		int id = l.RequestStr(name);
		// Uses the same bounded wait as Tex, for text resources.
		for (int i = 0; i < 2000 && !l.IsLoadedStr(id); i++) { Engine.Step(); Thread.Sleep(2); }
		Assert.True(l.IsLoadedStr(id));
		return l.PopStr(id);
	}

	static GameObject Go(string name, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform);
		return g;
	}

	/// <summary>
	/// Passes when the points are closer than tol (0.01 by default) in straight-line distance. It
	/// is also used for Vector2 values, which convert to Vector3 with z = 0.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tol = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) < tol, "expected " + expected + " got " + actual);
	}

	/// <summary>
	/// Does nothing when the frame counter is already at or past frame, so sample frames must be
	/// given in rising order.
	/// </summary>
	static void StepTo(int frame) { while (Engine.Frame < frame) Engine.Step(); }

	// ---------- job 11: NetResLoader ----------

	[Fact]
	public void NetResLoaderDownloadsCachesAndRefreshesTexture()
	{
		using Server s = new Server();
		// On the first request the server has pic.png, so the texture is 7 wide and the same bytes
		// are written to the data folder as a cache.
		File.WriteAllBytes(s.Dir + "/pic.png", Png(7));
		string local = s.Data + "/pic.png";
		Assert.Equal(7, Tex("pic").width);
		Assert.Equal(Png(7), File.ReadAllBytes(local));
		// A cached file of the same length as the server's (24 bytes, width 3) is used as it is.
		// Once padding makes it 29 bytes the lengths differ, so the server copy is downloaded
		// again and rewrites the cache.
		File.WriteAllBytes(local, Png(3));
		Assert.Equal(3, Tex("pic").width);
		File.WriteAllBytes(local, Png(3, 5));
		Assert.Equal(7, Tex("pic").width);
		Assert.Equal(Png(7), File.ReadAllBytes(local));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NetResLoaderFallsBackToCacheResourcesThenFailureValues()
	{
		using Server s = new Server();
		// old.png exists only in the cache, since the server answers 404, and banner/banner_1 only
		// in the built-in resources. "none" exists nowhere, which gives null for a texture and an
		// empty string for text.
		File.WriteAllBytes(s.Data + "/old.png", Png(4));
		Assert.Equal(4, Tex("old").width);
		Assert.Equal("banner_1", Tex("banner/banner_1").name);
		Assert.Null(Tex("none"));
		// Text travels as UTF-16 bytes: the served file decodes to the same string and is cached
		// byte for byte. "config" is found in the resources.
		File.WriteAllBytes(s.Dir + "/note.txt", Encoding.Unicode.GetBytes("안녕 hi"));
		Assert.Equal("안녕 hi", Str("note"));
		Assert.Equal("안녕 hi", Encoding.Unicode.GetString(File.ReadAllBytes(s.Data + "/note.txt")));
		Assert.StartsWith("#경", Str("config"));
		Assert.Equal("", Str("none"));
		Assert.Empty(Engine.Errors);
	}

	// ---------- job 12: SerializeUtil ----------

	[Fact]
	public void SerializeUtilRoundTripsEachTypeInOrder()
	{
		// Values are read back in the order they were added, each with its own typed getter, and
		// IsNextData is false once the last one is read.
		SerializeUtil w = new SerializeUtil();
		w.Add("한글 ab"); w.Add(-7); w.Add(true); w.Add(1.5f); w.Add(-5L << 40);
		SerializeUtil r = new SerializeUtil();
		r.Decode(w.Encode());
		Assert.Equal(("한글 ab", -7, true, 1.5f, -5L << 40), (r.GetStr(), r.GetInt(), r.GetBool(), r.GetFloat(), r.GetLong()));
		Assert.False(r.IsNextData());
	}

	[Fact]
	public void SerializeUtilWrongTypeReadGivesDefaultAndDoesNotAdvance()
	{
		// The first value is a string, so the int, float, bool and long reads give their default
		// (the supplied one, else 0 or false) without moving on, and GetStr then reads "x". At the
		// int, GetStr returns its default "d" without moving, GetInt reads 5, and past the end
		// GetInt returns its default 9.
		Host.Bare();
		SerializeUtil w = new SerializeUtil();
		w.Add("x"); w.Add(5);
		SerializeUtil r = new SerializeUtil();
		r.Decode(w.Encode());
		Assert.Equal((3, 2f, false, 0L), (r.GetInt(3), r.GetFloat(2), r.GetBool(), r.GetLong()));
		Assert.Equal("x", r.GetStr());
		Assert.Equal("d", r.GetStr("d"));
		Assert.Equal(5, r.GetInt());
		Assert.Equal(9, r.GetInt(9));
	}

	// ---------- job 13: utilities ----------

	[Fact]
	public void ExcelTextAndDateStringsParseAndFormat()
	{
		// Lines starting with # are skipped, quotes and surrounding spaces are stripped from
		// cells, and a literal backslash-n becomes a newline. Cast reads the 2 × 2 result row by
		// row as a, b\nc, d, e.
		string[,] d = TextUtil.ParseExcelText("#h\tx\n\"a\" \t b\\nc\n#z\nd\te\n");
		Assert.Equal(2, d.GetLength(0));
		Assert.Equal(new[] { "a", "b\nc", "d", "e" }, d.Cast<string>());
		// An empty line is skipped, and the row's third cell is dropped, leaving two cells, as
		// many as the first line has. Empty input gives zero rows.
		Assert.Equal(new[] { "a", "b" }, TextUtil.ParseExcelText("#h\tx\n\na\tb\tc").Cast<string>());
		Assert.Equal(0, TextUtil.ParseExcelText("").GetLength(0));
		// The date string carries the weekday in Korean in brackets. The single-time form pads to
		// two digits (09:05), while the range form does not (9:5~13:30, the start plus 4 h 25
		// min).
		System.DateTime t = new System.DateTime(2024, 3, 5, 9, 5, 0);
		Assert.Equal("2024.3.5(화)", DateTimeUtil.ToDateString(t));
		Assert.Equal("09:05", DateTimeUtil.ToTimeString(t));
		Assert.Equal("9:5~13:30", DateTimeUtil.ToTimeString(t, t.AddHours(4).AddMinutes(25)));
	}

	[Fact]
	public void SecurityConversionsAreInverses()
	{
		Host.Bare();
		// Utf8ToUtf16 must undo Utf16ToUtf8 for mixed Korean and ASCII text.
		Assert.Equal("한글 abc", Security.Utf8ToUtf16(Security.Utf16ToUtf8("한글 abc")));
	}

	[Fact]
	public void DistancesUseHaversineAndTruncateToMetres()
	{
		// Both copies of the distance code, in AppMain and in GameInfo, get the same numbers. One
		// degree of latitude is 111.19 km, as on a sphere of radius 6371 km (6371 × π / 180 ≈
		// 111.195), and one degree of longitude at 33° is about 111.195 × cos 33° ≈ 93.25 km.
		Host.Bare();
		AppMain app = Go("app").AddComponent<AppMain>();
		foreach (var km in new System.Func<float, float, float, float, float>[] { app.DistanceInKmBetweenEarthCoordinates, GameInfo.Instance.DistanceInKmBetweenEarthCoordinates })
		{
			Assert.Equal(111.19, km(33, 126, 34, 126), 0.01);
			Assert.Equal(93.25, km(33, 126, 33, 127), 0.01);
		}
		// 0.0074° of latitude is 0.0074 × 111195 ≈ 822.8 m, returned as 822, so metres are
		// truncated rather than rounded.
		Assert.Equal(822, app.DistanceInMetric(33, 126, 33.0074f, 126));
		Assert.Equal(822, GameInfo.Instance.DistanceInMetric(33, 126, 33.0074f, 126));
	}

	[Fact]
	public void LocationStateAndSmoothedCompass()
	{
		Host.Bare();
		GameObject f = Go("UIFader");
		f.AddComponent<UIFader>().imgFader = f.AddComponent<Image>();
		AppMain app = Go("app").AddComponent<AppMain>();
		// Setting a location does not make the service report as running at once. After 1 s, both
		// AppMain and GameInfo report it and return the set coordinates.
		Device.SetLocation(33.5f, 126.5f);
		Assert.False(app.IsLocationService() || GameInfo.Instance.IsLocationService());
		Device.SetHeading(3);
		Engine.Run(1);
		Assert.True(app.IsLocationService() && GameInfo.Instance.IsLocationService());
		Assert.Equal((33.5f, 126.5f), (app.GetLat(), app.GetLon()));
		Assert.Equal(0f, app.compassAngle);
		Device.SetHeading(350);
		Engine.Run(5);
		// The third argument of Assert.Equal on numbers counts decimal places, so both sides are
		// rounded to one decimal before comparing. Within 5 s the angle has reached 350.
		Assert.Equal(0, Mathf.DeltaAngle(app.compassAngle, 350), 1);
		Device.SetHeading(10);
		// From 350 to 10 the angle must stay within 10.1° of north on each of 300 steps, so it
		// turns the short 20° way across 0 rather than back through 180.
		for (int i = 0; i < 300; i++)
		{
			Engine.Step();
			Assert.InRange(Mathf.DeltaAngle(0, app.compassAngle), -10.1f, 10.1f);
		}
		Assert.Equal(10, app.compassAngle, 1);
		// Clearing the location stops both reports at once, without a wait.
		Device.ClearLocation();
		Assert.False(app.IsLocationService() || GameInfo.Instance.IsLocationService());
		Assert.Empty(Engine.Errors);
	}

	// ---------- job 14: sound ----------

	[Fact]
	public void SfxPlaysTickAndButton()
	{
		// Each SFX call adds one sound entry to the host's record, in call order.
		Host.Bare();
		SFX.Instance.PlayTick();
		SFX.Instance.PlayButton();
		Assert.Equal(new[] { "sound: tick", "sound: button" }, Host.Seen("sound"));
	}

	[Fact]
	public void BgmFadesInToCapAndOutThenStops()
	{
		// Play raises the volume at about 1 per second (0.1 after 0.1 s) and holds it at 0.3. Stop
		// lowers it at the same rate, and the source keeps playing until the volume reaches 0,
		// then stops.
		Host.Bare();
		GameObject g = Go("bgm");
		AudioSource src = g.AddComponent<AudioSource>();
		src.clip = Resources.Load<AudioClip>("Sound/tick");
		src.loop = true;
		src.volume = 0;
		BGM bgm = g.AddComponent<BGM>();
		Engine.Step();
		bgm.Play();
		Engine.Run(0.1f);
		Assert.Equal(0.1f, src.volume, 2);
		Engine.Run(0.5f);
		Assert.Equal(0.3f, src.volume);
		bgm.Stop();
		Engine.Run(0.1f);
		Assert.True(src.isPlaying);
		Assert.Equal(0.2f, src.volume, 2);
		Engine.Run(0.5f);
		Assert.Equal(0f, src.volume);
		Assert.False(src.isPlaying);
	}

	[Fact]
	public void DelaySoundPlaysAfterItsDelayOnly()
	{
		// With a 1 s delay the sound has not played at 0.95 s and has played once by 1.05 s.
		Host.Bare();
		DelaySound d = Go("d").AddComponent<DelaySound>();
		d.clip = Resources.Load<AudioClip>("Sound/button");
		d.startTime = 1;
		Engine.Run(0.95f);
		Assert.Empty(Host.Seen("sound"));
		Engine.Run(0.1f);
		Assert.Equal(new[] { "sound: button" }, Host.Seen("sound"));
	}

	// ---------- job 15: animation ----------

	static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }

	[Fact]
	public void PuppyAniTracksStatePlayTimeAndRemainingTime()
	{
		// GetPlayTime is -1 before any clip plays. walk can be crossfaded on BODY but not on TAIL,
		// and after 0.5 s of the 2 s walk, 1.5 s remain. PlayAni on sit restarts the time at 0
		// with sit's 1 s length.
		Host.Bare();
		GameObject g = Go("puppy");
		g.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { Clip("walk", 2), Clip("sit", 1) } };
		PuppyAni p = g.AddComponent<PuppyAni>();
		Engine.Run(0.5f);
		Assert.Equal(-1f, p.GetPlayTime());
		Assert.True(p.CrossAni(PuppyAni.LAYERS.BODY, "walk"));
		Engine.Run(0.5f);
		Assert.False(p.CrossAni(PuppyAni.LAYERS.TAIL, "walk"));
		Assert.Equal(1.5f, p.GetRemainTime(), 3);
		Assert.True(p.PlayAni(PuppyAni.LAYERS.BODY, "sit"));
		Assert.Equal(("sit", 0f, 1f), (p.GetCurStateName(), p.GetPlayTime(), p.GetCurAniLength()));
		p.OnEventSound(Resources.Load<AudioClip>("Sound/button"));
		Assert.Equal(new[] { "sound: button" }, Host.Seen("sound"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Times (s) at which AniRandom started a clip over 12 s, all clips lasting len.</summary>
	static List<float> AniPicks(float len)
	{
		Host.Bare();
		// A fixed seed makes the random choices, and so the pick times, repeatable.
		Random.InitState(3);
		GameObject g = Go("dog");
		Animation an = g.AddComponent<Animation>();
		AnimationClip[] clips = { Clip("B_idle", len), Clip("B_cry", len), Clip("B_paw", len) };
		foreach (AnimationClip c in clips) an.AddClip(c, c.name);
		g.AddComponent<AniRandom>();
		List<float> picks = new List<float>();
		// 720 steps of 1/60 s cover 12 s.
		for (int i = 0; i < 720; i++)
		{
			Engine.Step();
			// Every clip is shortened to 1e-4 s for the isPlaying check, so only a clip started
			// during this step still counts as playing and each recorded time is a start. The real
			// length is put back before the next step.
			foreach (AnimationClip c in clips) c.length = 1e-4f;
			if (an.isPlaying) picks.Add(Time.time);
			foreach (AnimationClip c in clips) c.length = len;
		}
		return picks;
	}

	[Fact]
	public void AniRandomPicksEvery3To5SecondsOrWhenTheClipEnds()
	{
		// With 100 s clips only the timer causes picks: the first comes on the first step at 1/60
		// s, then gaps of 3 to 5 s (plus 0.02 s for frame steps), 3 or 4 in all. With 1 s clips
		// the clip end comes first, giving gaps of about 1 s and 11 to 13 picks.
		List<float> p = AniPicks(100);
		Assert.Equal(1 / 60f, p[0], 4);
		Assert.InRange(p.Count, 3, 4);
		Assert.All(p.Zip(p.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 3f, 5.02f));
		p = AniPicks(1);
		Assert.All(p.Zip(p.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 0.99f, 1.02f));
		Assert.InRange(p.Count, 11, 13);
	}

	// ---------- job 16: UI effects ----------

	[Fact]
	public void UIFaderFadesOutAndInAndBlocksUntilFadedIn()
	{
		// A 0.5 s FadeOut is half done (alpha 0.5) at 0.25 s and complete at 0.6 s, with
		// raycastTarget on so the image blocks input; FadeIn clears both. A second UIFader is
		// destroyed and Instance stays on the first; dup == null uses Unity's overloaded ==, which
		// is true for destroyed objects.
		Host.Bare();
		GameObject g = Go("UIFader");
		UIFader f = g.AddComponent<UIFader>();
		Image img = f.imgFader = g.AddComponent<Image>();
		UIFader dup = Go("UIFader2").AddComponent<UIFader>();
		f.FadeOut(0.5f);
		Engine.Run(0.25f);
		Assert.Equal(0.5f, img.color.a, 1);
		Engine.Run(0.35f);
		Assert.Equal((1f, true), (img.color.a, img.raycastTarget));
		f.FadeIn(0.5f);
		Engine.Run(0.6f);
		Assert.Equal((0f, false), (img.color.a, img.raycastTarget));
		Assert.True(dup == null && UIFader.Instance == f);
	}

	/// <summary>
	/// Makes a root with one child Image at alpha 0.8 before adding T, so T already sees the child
	/// when it is added.
	/// </summary>
	static (T, Image) WithChild<T>() where T : Component
	{
		GameObject root = Go("root");
		Image i = Go("kid", root).AddComponent<Image>();
		i.color = new Color(1, 1, 1, 0.8f);
		return (root.AddComponent<T>(), i);
	}

	[Fact]
	public void UIFaderChildsShowsAndHidesChildrenKeepingTheirAlpha()
	{
		// Adding the component hides the child at once, and on the first step the child is active
		// again but nearly transparent. Show fades it to its own alpha 0.8 and makes the button
		// interactable. Hide disables the button at once and, once faded, deactivates the child
		// with alpha back at 0.8, so the next Show reaches the same value.
		Host.Bare();
		(UIFaderChilds f, Image img) = WithChild<UIFaderChilds>();
		Button b = Go("ok", f.gameObject).AddComponent<Button>();
		Assert.False(img.gameObject.activeSelf);
		Engine.Step();
		Assert.True(img.gameObject.activeSelf && img.color.a < 0.1f);
		Engine.Run(0.3f);
		f.Show();
		Engine.Run(1);
		Assert.Equal((0.8f, true, true), (img.color.a, b.interactable, f.IsShow));
		f.Hide();
		Assert.False(b.interactable);
		Engine.Run(1.2f);
		Assert.Equal((false, 0.8f, false), (img.gameObject.activeSelf, img.color.a, f.IsShow));
		f.Show();
		Engine.Run(1);
		Assert.Equal((true, 0.8f), (img.gameObject.activeSelf, img.color.a));
	}

	[Fact]
	public void ToastsFadeInHoldAndOnlyToastFader2HidesItselfAfter6s()
	{
		// Both toasts hide their child on the first step, and a FadeOut cut short by FadeIn still
		// ends at the full 0.8 alpha. ToastFader2 is still up 5.8 s after its FadeIn and hidden by
		// 6.6 s, with alpha back at 0.8. ToastFader stays until FadeOut, then hides within 0.5 s.
		Host.Bare();
		(ToastFader t1, Image i1) = WithChild<ToastFader>();
		(ToastFader2 t2, Image i2) = WithChild<ToastFader2>();
		Engine.Step();
		Assert.False(i1.gameObject.activeSelf || i2.gameObject.activeSelf);
		t1.FadeIn(); t2.FadeIn();
		Engine.Run(0.2f);
		t1.FadeOut();
		Engine.Run(0.1f);
		t1.FadeIn();
		Engine.Run(1);
		Assert.Equal((true, 0.8f, true, 0.8f), (i1.gameObject.activeSelf, i1.color.a, i2.gameObject.activeSelf, i2.color.a));
		Engine.Run(4.5f);
		Assert.True(i2.gameObject.activeSelf);
		Engine.Run(0.8f);
		Assert.Equal((false, 0.8f, true), (i2.gameObject.activeSelf, i2.color.a, i1.gameObject.activeSelf));
		t1.FadeOut();
		Engine.Run(0.5f);
		Assert.Equal((false, 0.8f), (i1.gameObject.activeSelf, i1.color.a));
	}

	[Fact]
	public void BlinkUICyclesAndTextScrollOutRisesWhileFading()
	{
		Host.Bare();
		Text blink = Go("blink").AddComponent<Text>();
		blink.gameObject.AddComponent<BlinkUI>();
		Text scroll = Go("scroll").AddComponent<Text>();
		scroll.gameObject.AddComponent<TextScrollOut>();
		// The blink's red channel is sampled at frames where it is 0, 1, 1, 0.5, 0 and 1. After
		// the same 49 frames, TextScrollOut has risen 25 units per second and lost 1 alpha per
		// second.
		foreach ((int frame, float r) in new[] { (1, 0f), (10, 1f), (21, 1f), (31, 0.5f), (40, 0f), (49, 1f) })
		{
			StepTo(frame);
			Assert.Equal(r, blink.color.r, 2);
		}
		Assert.Equal(49 * 25 / 60f, scroll.transform.localPosition.y, 2);
		Assert.Equal(1 - 49 / 60f, scroll.color.a, 2);
	}

	[Fact]
	public void ScaleAniAndBubblePulseBetweenTheirLimits()
	{
		Host.Bare();
		// ScaleAni is sampled over its first 60 steps and must span exactly 0.8 to 1.2; End at
		// step 50 must leave its scale at one. The bubble's scale stays within 0.8 to 1.2 and its
		// position within 0..2048 by 0..1152 on all 720 steps.
		Random.InitState(1);
		ScaleAni s = Go("s").AddComponent<ScaleAni>();
		s.beginOnAwake = true;
		BubbleCtrl b = Go("b").AddComponent<BubbleCtrl>();
		float lo = 9, hi = 0, blo = 9, bhi = 0;
		for (int i = 0; i < 720; i++)
		{
			Engine.Step();
			if (i < 60) { lo = Mathf.Min(lo, s.transform.localScale.x); hi = Mathf.Max(hi, s.transform.localScale.x); }
			if (i == 50) s.End();
			blo = Mathf.Min(blo, b.transform.localScale.x); bhi = Mathf.Max(bhi, b.transform.localScale.x);
			Vector2 p = b.rectTransform.anchoredPosition;
			Assert.True(p.x >= 0 && p.x <= 2048 && p.y >= 0 && p.y <= 1152);
		}
		Assert.Equal(0.8f, lo, 4);
		Assert.Equal(1.2f, hi, 4);
		Assert.InRange(blo, 0.8f, 0.802f);
		Assert.InRange(bhi, 1.198f, 1.2f);
		Assert.Equal(Vector3.one, s.transform.localScale);
	}

	/// <summary>
	/// Counts OnEnable calls, so a refresh by UIColorUpdater shows as an extra enable; the first
	/// enable comes when the component is added.
	/// </summary>
	class CountingImage : Image
	{
		public int enables;
		void OnEnable() { enables++; }
	}

	[Fact]
	public void UIColorUpdaterRefreshesOnlyOnARealColourChange()
	{
		// An alpha change of 0.0005 (1 to 0.9995) does not count as a change. A change from 1 to
		// 0.5 causes one refresh within 0.1 s.
		Host.Bare();
		CountingImage img = Go("img").AddComponent<CountingImage>();
		img.gameObject.AddComponent<UIColorUpdater>();
		Engine.Step();
		img.color = new Color(1, 1, 1, 0.9995f);
		Engine.Step();
		Assert.Equal(1, img.enables);
		img.color = new Color(1, 1, 1, 0.5f);
		Engine.Run(0.1f);
		Assert.Equal(2, img.enables);
	}

	[Fact]
	public void MsgResizerAndImageBestFitSizeToContent()
	{
		Host.Bare();
		GameObject list = Go("list");
		list.AddComponent<VerticalLayoutGroup>();
		Text txt = Go("txt").AddComponent<Text>();
		txt.text = "hi";
		MsgResizer[] m = new MsgResizer[2];
		RectTransform[] pv = new RectTransform[2];
		// Two messages, one for each Direction value, share the text and a 290 × 300 limit, and
		// each gets its own pivot.
		for (int i = 0; i < 2; i++)
		{
			GameObject g = Go("msg", list);
			g.AddComponent<RectTransform>();
			m[i] = g.AddComponent<MsgResizer>();
			(m[i].myText, m[i].pivot, m[i].dir, m[i].max) = (txt, pv[i] = Go("pivot").AddComponent<RectTransform>(), (MsgResizer.Direction)i, new Vector2(290, 300));
		}
		RawImage ri = Go("img").AddComponent<RawImage>();
		ri.gameObject.AddComponent<ImageBestFit>().bestSize = new Vector2(800, 800);
		ri.texture = new Texture2D(1000, 500);
		Engine.Step();
		// For "hi" the message is 250 × 106, with the pivots at x -20 and +20 for the two
		// directions. A 1000 × 500 texture in an 800 box becomes 800 × 400, bound by width (scale
		// 0.8).
		Assert.Equal(new Vector2(250, 106), m[0].GetComponent<RectTransform>().sizeDelta);
		Assert.Equal((-20f, 20f), (pv[0].anchoredPosition.x, pv[1].anchoredPosition.x));
		Assert.Equal(new Vector2(800, 400), ri.GetComponent<RectTransform>().sizeDelta);
		// One step after the texture becomes 400 × 1000 the old size remains; within 1 s it is 320
		// × 800, bound by height (800 / 1000 = 0.8). The 60-character text widens the message to
		// its 290 limit and moves the first pivot to 0.
		txt.text = new string('a', 60);
		ri.texture = new Texture2D(400, 1000);
		Engine.Step();
		Assert.Equal(new Vector2(800, 400), ri.GetComponent<RectTransform>().sizeDelta);
		Engine.Run(1);
		Assert.Equal(new Vector2(320, 800), ri.GetComponent<RectTransform>().sizeDelta);
		Assert.Equal(290, m[0].GetComponent<RectTransform>().sizeDelta.x);
		Assert.Equal(0, pv[0].anchoredPosition.x);
		// A 100 × 50 texture already fits the box, so it keeps its own size and is not enlarged.
		ri.texture = new Texture2D(100, 50);
		Engine.Run(1.1f);
		Assert.Equal(new Vector2(100, 50), ri.GetComponent<RectTransform>().sizeDelta);
	}

	[Fact]
	public void ButtonPressPosAndToggleButtons()
	{
		Host.Bare();
		GameObject canvas = Go("canvas");
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
		GameObject btn = Go("btn", canvas);
		RectTransform rt = btn.AddComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(10, 10);
		ButtonPressPos press = btn.AddComponent<ButtonPressPos>();
		ToggleOnButton on = Go("on").AddComponent<ToggleOnButton>();
		ToggleOffButton off = Go("off").AddComponent<ToggleOffButton>();
		(on.offButton, off.onButton) = (off, on);
		off.gameObject.SetActive(false);
		Engine.Step();
		// Pressing moves the button from (10, 10) by (3.84, -3.84), and releasing puts it back
		// exactly. Each toggle hides itself and shows its partner when clicked.
		press.OnPointerDown(new PointerEventData(null));
		Near(new Vector2(13.84f, 6.16f), rt.anchoredPosition);
		press.OnPointerUp(new PointerEventData(null));
		Assert.Equal(new Vector2(10, 10), rt.anchoredPosition);
		on.GetComponent<Button>().onClick.Invoke();
		Assert.Equal((false, true), (on.gameObject.activeSelf, off.gameObject.activeSelf));
		Engine.Step();
		off.GetComponent<Button>().onClick.Invoke();
		Assert.Equal((true, false), (on.gameObject.activeSelf, off.gameObject.activeSelf));
	}

	[Fact]
	public void BannerRotationSwapsToAnotherBannerEvery6s()
	{
		Host.Bare();
		Random.InitState(2);
		BannerRotation br = Go("rot").AddComponent<BannerRotation>();
		br.banners = Enumerable.Range(0, 2).Select(i => { GameObject g = Go("b" + i); g.AddComponent<RectTransform>(); return g.AddComponent<UISlideInOut>(); }).ToArray();
		Vector2[] pos() => br.banners.Select(b => b.GetComponent<RectTransform>().anchoredPosition).ToArray();
		// After the first step exactly one banner is at zero and the other waits at br.left. The
		// extra 0.5 s puts every later check in the middle of a 6 s period; each period shows the
		// other banner and parks the hidden one at one of the four edge positions.
		Engine.Step();
		int shown = System.Array.IndexOf(pos(), Vector2.zero);
		Assert.Equal(br.left, pos()[1 - shown]);
		Engine.Run(0.5f);
		for (int k = 0; k < 4; k++)
		{
			Engine.Run(6);
			shown = 1 - shown;
			Assert.Equal(Vector2.zero, pos()[shown]);
			Assert.Contains(pos()[1 - shown], new[] { br.left, br.right, br.top, br.bottom });
		}
		// Destroying the first rotation leaves only the new one moving the banner. With a single
		// banner, Run(7) goes on a background thread that must finish within 5 s of real time, so
		// a run that never returns fails the assert instead of hanging. The lone banner stays at
		// zero.
		Object.Destroy(br);
		BannerRotation one = Go("one").AddComponent<BannerRotation>();
		one.banners = new[] { br.banners[0] };
		Thread run = new Thread(() => Engine.Run(7)) { IsBackground = true };
		run.Start();
		Assert.True(run.Join(5000));
		Assert.Equal(Vector2.zero, pos()[0]);
	}

	[Fact]
	public void IconPhysicLagsAndTiltsAgainstScrollThenSettles()
	{
		Host.Bare();
		Random.InitState(4);
		RectTransform content = Go("content").AddComponent<RectTransform>();
		RectTransform icon = Go("icon").AddComponent<RectTransform>();
		icon.gameObject.AddComponent<IconPhysic>().contentRt = content;
		// The content rises 100 units per step, and the icon moves against it by 1 to 27 units
		// after the first step. It is at -80 with a -8° tilt after 60 steps, and back at 0 and 0°
		// within 4 s of the content stopping.
		Engine.Step();
		for (int i = 0; i < 60; i++)
		{
			content.anchoredPosition += new Vector2(0, 100);
			Engine.Step();
			if (i == 0) Assert.InRange(icon.anchoredPosition.y, -27f, -1f);
		}
		Assert.Equal(-80, icon.anchoredPosition.y, 0);
		Assert.Equal(-8, Mathf.DeltaAngle(0, icon.localEulerAngles.z), 0);
		Engine.Run(4);
		Assert.Equal(0, icon.anchoredPosition.y, 0);
		Assert.Equal(0, Mathf.DeltaAngle(0, icon.localEulerAngles.z), 1);
	}

	[Fact]
	public void AutoDeactiveAndLoadingPageTimers()
	{
		// With 0.5 s, AutoDeactive is still active after 28 steps (0.467 s) and off after 32
		// (0.533 s). Switched back on there, it is still active 27 steps (0.45 s) later, so its
		// timer starts over. The loading image cycles through the three sprites in order, changing
		// 8 to 10 times in 60 steps.
		Host.Bare();
		AutoDeactive ad = Go("fx").AddComponent<AutoDeactive>();
		ad.deactiveTime = 0.5f;
		Sprite[] spr = { new Sprite(), new Sprite(), new Sprite() };
		LoadingPageMgr lp = Go("loading").AddComponent<LoadingPageMgr>();
		(lp.spr, lp.sprTarget) = (spr, Go("img").AddComponent<Image>());
		List<Sprite> seq = new List<Sprite>();
		for (int i = 0; i < 60; i++)
		{
			Engine.Step();
			if (seq.LastOrDefault() != lp.sprTarget.sprite) seq.Add(lp.sprTarget.sprite);
			if (i == 27) Assert.True(ad.gameObject.activeSelf);
			if (i == 31) { Assert.False(ad.gameObject.activeSelf); ad.gameObject.SetActive(true); }
			if (i == 58) Assert.True(ad.gameObject.activeSelf);
		}
		Assert.Equal(new[] { spr[0], spr[1], spr[2], spr[0] }, seq.Take(4));
		Assert.InRange(seq.Count, 8, 10);
	}

	// ---------- job 17: motion ----------

	[Fact]
	public void UVScrollerAndRotateThisMoveTheirObject()
	{
		// After 1 s the UV offset is (0, 0.5), which is 0.5 per second in V. Both rotators match a
		// 90° turn about x in that second: the local one, first facing +x, ends facing down, and
		// the world one keeps facing +x while its up turns to +z. Disabling and enabling resets
		// the offset to zero, and one step then adds 0.5/60.
		Host.Bare();
		GameObject g = Go("fx");
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		r.sharedMaterials = new[] { new Material(Shader.Find("Unlit/Texture")) };
		g.AddComponent<Red_UVScroller>();
		g.AddComponent<Red_rotateThis>();
		Red_rotateThis world = Go("w").AddComponent<Red_rotateThis>();
		world.local = false;
		g.transform.rotation = world.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Run(1);
		Near(new Vector2(0, 0.5f), r.materials[0].GetTextureOffset("_MainTex"));
		Near(Vector3.down, g.transform.forward);
		Near(Vector3.right, world.transform.forward);
		Near(Vector3.forward, world.transform.up);
		g.SetActive(false);
		g.SetActive(true);
		Assert.Equal(Vector2.zero, r.materials[0].GetTextureOffset("_MainTex"));
		Engine.Step();
		Near(new Vector2(0, 0.5f / 60), r.materials[0].GetTextureOffset("_MainTex"), 1e-4f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GyroCameraYFollowsOnlyTheGyroYaw()
	{
		// The upright attitude gives the camera yaw 180, and an extra 30° about the attitude's z
		// gives yaw 150. The starting pitch of 10° is kept, so only yaw follows the gyro.
		Host.Bare();
		GameObject cam = Go("cam");
		cam.transform.rotation = Quaternion.Euler(10, 0, 0);
		cam.AddComponent<GyroCameraY>();
		Quaternion upright = Quaternion.Euler(-90, 0, 0) * Quaternion.Euler(0, 0, 180);
		Device.SetAttitude(upright);
		Engine.Step();
		Assert.True(Quaternion.Angle(Quaternion.Euler(10, 180, 0), cam.transform.rotation) < 0.1f);
		Device.SetAttitude(Quaternion.Euler(0, 0, 30) * upright);
		Engine.Step();
		Assert.True(Quaternion.Angle(Quaternion.Euler(10, 150, 0), cam.transform.rotation) < 0.1f);
	}

	[Fact]
	public void LookAtCopyAndStaticFollowers()
	{
		// The target is √(10² + 10²) = 14.142 away horizontally and 14.142 up, a 45° elevation.
		// With isStaticY the looker pitches to that elevation but keeps its yaw. LookAtStatic
		// under a parent turned 90° still faces world forward, and ImitateRotation copies the
		// target's rotation. The copied camera takes the field of view and clip planes, while its
		// depth becomes one more than the origin's (2 to 3).
		Host.Bare();
		GameObject target = Go("target");
		target.transform.position = new Vector3(10, 14.142f, 10);
		target.transform.rotation = Quaternion.Euler(10, 20, 30);
		Torteria.LookAtObject look = Go("look").AddComponent<Torteria.LookAtObject>();
		(look.lookAtTarget, look.isStaticY) = (target, true);
		GameObject parent = Go("parent");
		parent.transform.rotation = Quaternion.Euler(0, 90, 0);
		Torteria.LookAtStatic fixedLook = Go("fixed", parent).AddComponent<Torteria.LookAtStatic>();
		Go("copy").AddComponent<Torteria.ImitateRotation>().target = target.transform;
		Camera origin = Go("origin").AddComponent<Camera>();
		(origin.fieldOfView, origin.nearClipPlane, origin.farClipPlane, origin.depth) = (40, 1, 50, 2);
		Camera copy = Go("camcopy").AddComponent<Camera>();
		copy.gameObject.AddComponent<CameraSettingCopy>().originCam = origin;
		Engine.Step();
		Near(new Vector3(0, 0.7071f, 0.7071f), look.transform.forward);
		Near(Vector3.forward, fixedLook.transform.forward);
		Assert.True(Quaternion.Angle(target.transform.rotation, GameObject.Find("copy").transform.rotation) < 0.01f);
		Assert.Equal((40f, 1f, 50f, 3f), (copy.fieldOfView, copy.nearClipPlane, copy.farClipPlane, copy.depth));
	}

	[Fact]
	public void MoveAndRotateTransformUseLocalAxes()
	{
		// Both movers are turned 90° about y, so local right is world -z and local back is world
		// -x, and after 1 s each has gone 2 units along it. RotateTransform at speed 0.25 turns
		// forward to right in 1 s, a quarter turn.
		Host.Bare();
		Torteria.MoveTransform right = Go("right").AddComponent<Torteria.MoveTransform>();
		Torteria.MoveTransform back = Go("back").AddComponent<Torteria.MoveTransform>();
		(right.selVec, back.selVec) = (Torteria.MoveTransform.SelectVector.RIGHT, Torteria.MoveTransform.SelectVector.BACK);
		right.transform.rotation = back.transform.rotation = Quaternion.Euler(0, 90, 0);
		Torteria.RotateTransform spin = Go("spin").AddComponent<Torteria.RotateTransform>();
		spin.speed = 0.25f;
		Engine.Run(1);
		Near(new Vector3(0, 0, -2), right.transform.position);
		Near(new Vector3(-2, 0, 0), back.transform.position);
		Near(Vector3.right, spin.transform.forward);
	}

	[Fact]
	public void ElasticIndicatorPulsesAndFacesTheMainCamera()
	{
		Host.Bare();
		GameObject cam = Go("cam");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(10, 0, 0);
		Torteria.ElasticIndicator e = Go("ind").AddComponent<Torteria.ElasticIndicator>();
		e.lookAtPlayer = true;
		// The height scale grows linearly from 0.5 at frame 1 through 1.75 at frame 61 to 3 at
		// frame 121, 1.25 per second, and is back at 0.5 by frame 242. With lookAtPlayer set, the
		// indicator faces the MainCamera-tagged camera at (10, 0, 0).
		foreach ((int frame, float s) in new[] { (1, 0.5f), (61, 1.75f), (121, 3f), (242, 0.5f) })
		{
			StepTo(frame);
			Assert.Equal(s, e.transform.localScale.y, 2);
		}
		Near(Vector3.right, e.transform.forward);
	}

	[Fact]
	public void ItemFlyOnHeadRisesSpinsFadesThenHides()
	{
		Host.Bare();
		GameObject g = Go("item");
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		r.sharedMaterials = new[] { new Material(Shader.Find("Transparent")) };
		Torteria.ItemFlyOnHead fly = g.AddComponent<Torteria.ItemFlyOnHead>();
		// The renderer starts hidden. ShowItemFly shows it and over 0.8 s lifts it to 25 units
		// while alpha falls from 1 to 0; the 0.4 s check counts 23 of its 24 steps as elapsed. By
		// 0.9 s it is hidden again at full height with alpha 0.
		Engine.Step();
		Assert.False(r.enabled);
		fly.ShowItemFly();
		Engine.Run(0.4f);
		Assert.True(r.enabled);
		Assert.Equal(25 * 23 / 60f / 0.8f, g.transform.localPosition.y, 2);
		Assert.Equal(1 - 23 / 60f / 0.8f, r.material.GetColor("_Color").a, 2);
		Assert.Equal(172.8f, g.transform.eulerAngles.y, 1);
		Engine.Run(0.5f);
		Assert.Equal((false, 25f, 0f), (r.enabled, g.transform.localPosition.y, r.material.GetColor("_Color").a));
	}

	[Fact]
	public void IgnoreFrustumCullingWidensMeshBounds()
	{
		Host.Bare();
		GameObject g = Go("mesh");
		g.transform.position = new Vector3(1, 2, 3);
		MeshFilter mf = g.AddComponent<MeshFilter>();
		// The bounds are centred on adjustCenter with a size of 500 on each axis, whatever the
		// object's position (1, 2, 3).
		g.AddComponent<Torteria.IgnoreFrustumCulling>().adjustCenter = Vector3.up;
		Engine.Step();
		Assert.Equal((Vector3.up, Vector3.one * 500), (mf.mesh.bounds.center, mf.mesh.bounds.size));
	}

	[Fact]
	public void HeadLookTurnsHeadTowardTargetWithinLimitAndBack()
	{
		Host.Bare();
		GameObject root = Go("root"), neck = Go("neck", root), head = Go("head", neck), nub = Go("nub", head);
		neck.transform.position = Vector3.up;
		head.transform.position = new Vector3(0, 1.3f, 0);
		nub.transform.position = new Vector3(0, 1.3f, 0.2f);
		Torteria.HeadLook hl = root.AddComponent<Torteria.HeadLook>();
		hl.segments = new[] { new Torteria.BendingSegment { firstTransform = neck.transform, lastTransform = head.transform, maxBendingAngleH = 45 } };
		(hl.headNub, hl.target) = (nub.transform, new Vector3(10, 1.3f, 0));
		float Yaw(GameObject g) { Vector3 f = g.transform.forward; return Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg; }
		// Animate resets both joints to identity before each step, as an animation would, so each
		// frame's bend comes from HeadLook alone.
		void Animate(float s) { for (int i = 0; i < s * 60; i++) { neck.transform.localRotation = head.transform.localRotation = Quaternion.identity; Engine.Step(); } }
		// The target lies 90° to the side, beyond the 45° limit, so the head stops at 45° and the
		// neck carries half of it. With IsShow false the head returns to 0. A neck-only segment
		// with 180° thresholds, added in front before SetupSegment, still leaves the head at 45.
		Animate(6);
		Assert.Equal(45, Yaw(head), 0.01);
		Assert.Equal(22.5, Yaw(neck), 0.01);
		hl.IsShow = false;
		Animate(6);
		Assert.Equal(0, Yaw(head), 0.01);
		hl.IsShow = true;
		hl.segments = new[] { new Torteria.BendingSegment { firstTransform = neck.transform, lastTransform = neck.transform, thresholdAngleDifference = 180, maxAngleDifference = 180 }, hl.segments[0] };
		hl.SetupSegment();
		Animate(6);
		Assert.Equal(45, Yaw(head), 0.01);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeanCameraMoveDragsCameraOppositeToFinger()
	{
		Host.Bare();
		GameObject cam = Go("cam");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Lean.Touch.LeanCameraMove>();
		// The finger moves 100 px to the right between two steps, and the camera moves about 0.06
		// units along -x, against the finger.
		Device.Touch(new Vector2(500, 900));
		Engine.Step();
		Device.Touch(new Vector2(600, 900));
		Engine.Step();
		Near(new Vector3(-0.0601f, 0, 0), cam.transform.position, 0.001f);
	}
}
