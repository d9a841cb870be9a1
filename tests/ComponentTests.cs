/*
 * Checks game components one at a time, each on a fresh object built by Parts.New, where only the
 * fields a test names are set and the rest come from Scenes.Fill. Each test then drives the
 * component with Run steps, SendMessage calls or SetActive changes and checks transforms, flags,
 * sounds or stored values against numbers worked out from the fields it set. SceneryTests covers
 * moving scenery and in-run objects, EffectTests covers popups and widgets, CameraTests covers
 * following and framing, and LibraryTests covers helpers such as sprite tiling, integration,
 * colours, the language pack, time scaling and game events. Some tests change Time.timeScale
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using VacuumShaders.CurvedWorld;
using Xunit;

// The host's part for the components that sit on art, widgets or cameras: make the object, set its
// fields, run frames or send the message.
public abstract class Parts : Play
{
	/// <summary>
	/// Builds a GameObject named after T, adds a T, passes it through Scenes.Fill and the optional
	/// setup, then activates it; position is applied to the transform before the component exists.
	/// </summary>
	protected static T New<T>(Action<T> setup = null, Vector3 position = default(Vector3)) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		// While the object is inactive, AddComponent does not wake the behaviour, so its wake-up
		// messages wait for SetActive(true) and see the fields that setup has already changed.
		go.SetActive(false);
		go.transform.position = position;
		T component = Scenes.Fill(go.AddComponent<T>());
		if (setup != null) setup(component);
		go.SetActive(true);
		return component;
	}
}

public class SceneryTests : Parts
{
	[Fact]
	public void AutomaticBarrierTiltsThenExplodes()
	{
		// At speed 30 nothing tilts before GoGoGo, one second after it the barrier is at 30
		// degrees, and three seconds later it is at 75 rather than 120, so the tilt stops there.
		AutomaticBarrier barrier = New<AutomaticBarrier>(b => b.speed = 30);
		Run("wait 1");
		Assert.Equal(0, barrier.barrier.localEulerAngles.x, 2);
		barrier.gameObject.SendMessage("GoGoGo");
		Run("wait 1");
		Assert.Equal(30, barrier.barrier.localEulerAngles.x, 1);
		Run("wait 3");
		Assert.Equal(75, barrier.barrier.localEulerAngles.x, 1);
		barrier.gameObject.SendMessage("Explode");
		Assert.False(barrier.barrier.gameObject.activeSelf);
		Assert.False(barrier.blockadeDeath.gameObject.activeSelf);
		Assert.True(barrier.explosionParticle.isPlaying);
	}

	[Fact]
	public void GateClosesAndOpensAgainWhenDisabled()
	{
		// The gate starts at 80 degrees and closes to 0 within a second of GoGoGo. Deactivating it
		// puts it back to 80, and a second GoGoGo has it partway down, between 60 and 75, after
		// 0.1 s.
		GateClose gate = New<GateClose>(g => g.transform.localEulerAngles = new Vector3(80, 0, 0));
		Run("wait 0.1");
		gate.gameObject.SendMessage("GoGoGo");
		Run("wait 1");
		Assert.Equal(0, gate.transform.localEulerAngles.x, 2);
		gate.gameObject.SetActive(false);
		Assert.Equal(80, gate.transform.localEulerAngles.x, 2);
		gate.gameObject.SetActive(true);
		gate.gameObject.SendMessage("GoGoGo");
		Run("wait 0.1");
		Assert.InRange(gate.transform.localEulerAngles.x, 60, 75);
	}

	[Fact]
	public void RotateObjectTurnsByItsSpeedOrInSteps()
	{
		// Both turn at 90 degrees a second. smooth starts on GoGoGo under time scale 0.5, so 0.4 s
		// of waiting gives 90 × 0.5 × 0.4 = 18 degrees. steps ignores the time scale and turns 90
		// × 0.5 = 45 degrees per step; by the asserts, its first step has not come at 0.5 s but
		// has by 0.6 s.
		RotateObject smooth = New<RotateObject>(r => { r.axis = Vector3.up; r.minSpeed = r.maxSpeed = 90; r.resetOnDisable = true; });
		RotateObject steps = New<RotateObject>(r => { r.axis = Vector3.up; r.minSpeed = r.maxSpeed = 90; r.interval = 0.5f; r.ignoreTimescale = true; r.started = true; });
		Run("wait 0.1");
		smooth.gameObject.SendMessage("GoGoGo");
		Time.timeScale = 0.5f;
		Run("wait 0.4");
		Assert.Equal(18, smooth.transform.localEulerAngles.y, 1);
		Assert.Equal(0, steps.transform.localEulerAngles.y, 1);
		Run("wait 0.1");
		Assert.Equal(45, steps.transform.localEulerAngles.y, 1);
		// With resetOnDisable set, deactivation returns smooth to 0 degrees and clears started.
		smooth.gameObject.SetActive(false);
		Assert.Equal(0, smooth.transform.localEulerAngles.y, 1);
		Assert.False(smooth.started);
	}

	[Fact]
	public void ScaleSwingAndBounceFollowTheirSpeeds()
	{
		// Scale moves from 1 to 2 on every axis at speed 1 along the diagonal of length √3, so
		// after 0.5 s each axis is 1 + 0.5/√3. Swing and bounce run without GoGoGo: at one second,
		// which is 0.0333 + 0.5 + 0.4667, a rate of π/2 gives a full swing of 30 degrees and a
		// bounce of 2 on top of the start height 1, which is 3.
		ScaleObject scale = New<ScaleObject>(s => { s.minSpeed = s.maxSpeed = 1; s.targetScale = 2 * Vector3.one; });
		SwingObject swing = New<SwingObject>(s => { s.maxSwing = 30 * Vector3.up; s.minSpeed = s.maxSpeed = Mathf.PI / 2 * Vector3.up; });
		BounceObject bounce = New<BounceObject>(b => { b.maxPos = 2 * Vector3.up; b.minSpeed = b.maxSpeed = Mathf.PI / 2 * Vector3.up; }, new Vector3(0, 1, 0));
		Run("wait 0.0333");
		scale.gameObject.SendMessage("GoGoGo");
		Run("wait 0.5");
		Assert.Equal(1 + 0.5f / Mathf.Sqrt(3), scale.transform.localScale.x, 2);
		Run("wait 0.4667");
		Assert.Equal(30, swing.transform.localEulerAngles.y, 1);
		Assert.Equal(3, bounce.transform.position.y, 2);
		scale.gameObject.SetActive(false);
		Assert.Equal(1, scale.transform.localScale.x);
	}

	[Fact]
	public void BirdsFlyOnlyThreeTimesInFour()
	{
		// Of 40 birds about 30 would fly at three in four, and the range 20 to 38 leaves room for
		// chance. Every bird still shown must be between x −2 and 1.
		List<Bird> birds = Enumerable.Range(0, 40).Select(i => New<Bird>()).ToList();
		Run("wait 1");
		Assert.InRange(birds.Count(b => b.gameObject.activeSelf), 20, 38);
		Assert.All(birds.Where(b => b.gameObject.activeSelf), b => Assert.InRange(b.transform.position.x, -2.01f, 1.01f));
	}

	[Fact]
	public void LightBlinksByItsRate()
	{
		// At rate 1, the light's intensity of 2 has swung to −2 after about a second.
		Light light = New<Light>(l => l.intensity = 2);
		light.gameObject.AddComponent<LightBlink>().rate = 1;
		Run("wait 1.0333");
		Assert.Equal(-2, light.intensity, 1);
	}

	[Fact]
	public void InARunBotsDriveBombsFallSplashesAndSoundsFollowThePlayer()
	{
		StartRun();
		ClearObstacles();
		// After ClearObstacles, the bot at z 100 is near z 94.8 a second later. The bomb dropped
		// from height 10 lands at 0, plays its drop sound and is hidden 2.5 s after the start.
		BotCar bot = New<BotCar>(null, new Vector3(2, 0, 100));
		Bomb bomb = New<Bomb>(null, new Vector3(2, 10, 60));
		Splash splash = New<Splash>(s => { s.gameObject.AddComponent<Collider>().isTrigger = true; s.gameObject.AddComponent<AudioSource>(); s.splashParticles.transform.position = new Vector3(5, 3, 5); }, new Vector3(0, 0, 10));
		// The sound at z 25 plays at volume 0.5 and the one at z 60 is silent, so volume falls
		// with distance from the player.
		DistanceSound near = New<DistanceSound>(d => d.gameObject.AddComponent<AudioSource>(), new Vector3(0, 0, 25));
		DistanceSound far = New<DistanceSound>(d => d.gameObject.AddComponent<AudioSource>(), new Vector3(0, 0, 60));
		Run("wait 0.0333");
		Assert.Equal(0.5f, near.GetComponent<AudioSource>().volume, 1);
		Assert.True(near.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, far.GetComponent<AudioSource>().volume);
		Run("wait 1");
		Assert.InRange(bot.transform.position.z, 94.7f, 94.9f);
		Assert.Equal(0, bomb.body.position.y);
		Assert.True(bomb.dropSound.isPlaying);
		Vector3 particles = splash.splashParticles.transform.position;
		// After the splash at z 10 is reached, its particles have moved to x 0 and a z just short
		// of 10, keeping their height of 3, and both particles and sound are playing.
		Assert.True(particles.x == 0 && particles.y == 3 && particles.z > 8 && particles.z < 10);
		Assert.True(splash.splashParticles.isPlaying && splash.GetComponent<AudioSource>().isPlaying);
		Run("wait 1.5");
		Assert.False(bomb.gameObject.activeSelf);
	}
}

public class EffectTests : Parts
{
	[Fact]
	public void HelpPopupClosesOnAPressAfterHalfASecondAndOpensTheNext()
	{
		GameObject next = new GameObject("next");
		next.SetActive(false);
		HelpPopup popup = New<HelpPopup>(p => p.nextPopup = next);
		Run("wait 0.3");
		// A press 0.3 s after opening is ignored; one at 0.6 s closes the popup and shows
		// nextPopup.
		popup.gameObject.SendMessage("OnPress", true);
		Assert.True(popup.gameObject.activeSelf);
		Run("wait 0.3");
		popup.gameObject.SendMessage("OnPress", true);
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(next.activeSelf);
	}

	[Fact]
	public void StatPopupShowsItsButtonWhenClosed()
	{
		StatPopup popup = New<StatPopup>(p => p.button.SetActive(false));
		// The button is detached so that it no longer sits under the popup being deactivated;
		// closing the popup then shows it.
		popup.button.transform.parent = null;
		popup.gameObject.SetActive(false);
		Assert.True(popup.button.activeSelf);
	}

	[Fact]
	public void SlideInAndNewsPopupMoveIntoPlace()
	{
		// The slide starts at startPos x 100 and is within 0.1 of 0 after 2 s. The news frame
		// starts at local height 75 with its panel hidden, and by 2 s it has its set scale and the
		// panel is shown.
		GUISlideIn slide = New<GUISlideIn>(s => { s.startPos = new Vector2(100, 0); s.speed = 5; });
		NewsPopup news = New<NewsPopup>(n => n.frame.localScale = new Vector3(1, 3, 1));
		Assert.Equal(100, slide.transform.localPosition.x);
		Assert.Equal(new Vector3(0, 75, 0), news.frame.localPosition);
		Assert.False(news.panel.activeSelf);
		Run("wait 2");
		Assert.InRange(slide.transform.localPosition.x, 0, 0.1f);
		Assert.Equal(new Vector3(1, 3, 1), news.frame.localScale);
		Assert.True(news.panel.activeSelf);
	}

	[Fact]
	public void AutoScrollFlingsThenHolds()
	{
		AutoScrollPanel scroll = New<AutoScrollPanel>(s => s.gameObject.AddComponent<UIDraggablePanel>());
		UIDraggablePanel drag = scroll.GetComponent<UIDraggablePanel>();
		// Starting the panel flings it with a momentum of −100000, and about a second later the
		// momentum is held at 0.001.
		Assert.Equal(-100000, drag.currentMomentum.y);
		Run("wait 1.1");
		Assert.Equal(0.001f, drag.currentMomentum.y);
	}

	[Fact]
	public void SpriteBlinksAndParticlesRunOnRealTime()
	{
		SpriteBlink blink = New<SpriteBlink>(s => { s.gameObject.AddComponent<UISprite>(); s.rate = 1; });
		ParticleIgnoreTimescale particles = New<ParticleIgnoreTimescale>(p => p.gameObject.AddComponent<ParticleSystem>().Play());
		// With time scale 0, the blink alpha still follows 0.5 + cos(π × real time) at rate 1, and
		// the particle clock advances a full second over a one-second wait.
		Time.timeScale = 0;
		Run("wait 0.0333");
		float start = particles.GetComponent<ParticleSystem>().time;
		Run("wait 1");
		Assert.Equal(0.5f + Mathf.Cos(Time.realtimeSinceStartup * Mathf.PI), blink.GetComponent<UISprite>().alpha, 3);
		Assert.Equal(1, particles.GetComponent<ParticleSystem>().time - start, 2);
	}

	[Fact]
	public void RandomOnOffFollowsItsChanceAndTheFrameRate()
	{
		RandomOnOff never = New<RandomOnOff>(r => r.chanceToOn = 0);
		RandomOnOff always = New<RandomOnOff>(r => r.chanceToOn = 1);
		Run("wait 0.1");
		Assert.False(never.gameObject.activeSelf);
		Assert.True(always.gameObject.activeSelf);
		// At 30 frames a second, under the limit of 60, nothing comes on.
		HUDFPS fps = New<HUDFPS>(f => f.gameObject.AddComponent<UILabel>());
		Run("wait 1.1");
		// The label reports the 30 frames a second that the waits run at.
		Assert.StartsWith("FPS:  Curr 30.00", fps.GetComponent<UILabel>().text);
		RandomOnOff slow = New<RandomOnOff>(r => r.chanceToOn = 1);
		Run("wait 0.0333");
		Assert.False(slow.gameObject.activeSelf);
	}

	[Fact]
	public void SetLabelTextShowsItsText()
	{
		// Once the Lock scene has started, the id TID_DONE resolves to Done.
		Program.Start("Lock");
		SetLabelText text = New<SetLabelText>(t => { t.gameObject.AddComponent<UILabel>(); t.stringID = "TID_DONE"; });
		Run("wait 0.1");
		Assert.Equal("Done", text.GetComponent<UILabel>().text);
	}
}

public class CameraTests : Parts
{
	[Fact]
	public void CameraFollowsTheSidesDetachesAtDeathAndComesBack()
	{
		StartRun();
		// After a swipe left, the camera sits at local (1, 3, −6). A swipe up lowers it, at death
		// it is unparented, and Reset puts it back under the player at (0, 3, −6).
		Run("wait 3.1", "swipe left", "wait 0.5");
		Assert.Equal(new Vector3(1, 3, -6), Camera.main.transform.localPosition);
		Run("swipe up", "wait 0.2");
		Assert.True(Camera.main.transform.localPosition.y < 3);
		WaitUntil(() => Stats.instance.isDead);
		Run("wait 0.1");
		Assert.Null(Camera.main.transform.parent);
		CameraFollow.instance.Reset();
		Assert.Equal(Player, Camera.main.transform.parent);
		Assert.Equal(new Vector3(0, 3, -6), Camera.main.transform.localPosition);
	}

	[Fact]
	public void ViewportFramesTheTwoCorners()
	{
		Camera source = New<Camera>();
		Transform topLeft = new GameObject("topLeft").transform, bottomRight = new GameObject("bottomRight").transform;
		// For a view 60 degrees high at 16:9, 10 × tan 30° is half the visible height at depth 10.
		// Halving that places the corners halfway to each edge, so the framed area starts at x
		// 0.25 and is 0.5 high, and fullSize 2 × 0.5 gives an orthographic size of 1.
		float half = 10 * (float)Math.Tan(Math.PI / 6) / 2;
		topLeft.position = new Vector3(-half * 16 / 9, half, 10);
		bottomRight.position = new Vector3(half * 16 / 9, -half, 10);
		UIViewport viewport = New<UIViewport>(v => { v.gameObject.AddComponent<Camera>(); v.sourceCamera = source; v.topLeft = topLeft; v.bottomRight = bottomRight; v.fullSize = 2; });
		Run("wait 0.1");
		Camera camera = viewport.GetComponent<Camera>();
		Assert.Equal(0.25f, camera.rect.x, 3);
		Assert.Equal(0.5f, camera.rect.height, 3);
		Assert.Equal(1, camera.orthographicSize, 3);
	}

	[Fact]
	public void CurvedWorldBendsMoveBetweenTheListedValues()
	{
		// Draws that start the bend at 4 and aim it at 0 first.
		UnityEngine.Random.InitState(2);
		// X bends are drawn from 0 and 4 and the Y bend is fixed at −2. Over 30 seconds, X is
		// always within 0 to 4, reaches both ends and takes values in between, so the bend moves
		// gradually rather than jumping.
		CurvedWorldRandomizer curves = New<CurvedWorldRandomizer>(c => { c.Xvalues = new[] { 0f, 4f }; c.Yvalues = new[] { -2f }; c.minIntervalTime = c.maxIntervalTime = 1; });
		HashSet<float> seen = new HashSet<float>();
		for (int i = 0; i < 60; i++)
		{
			Run("wait 0.5");
			Assert.InRange(CurvedWorld_GlobalController.get._V_CW_X_Bend_Size_GLOBAL, 0, 4);
			Assert.Equal(-2, CurvedWorld_GlobalController.get._V_CW_Y_Bend_Size_GLOBAL);
			seen.Add(CurvedWorld_GlobalController.get._V_CW_X_Bend_Size_GLOBAL);
		}
		Assert.Contains(0f, seen);
		Assert.Contains(4f, seen);
		Assert.True(seen.Count > 2);
	}
}

public class LibraryTests : Parts
{
	[Fact]
	public void TiledSpriteTilesTheInnerRectAndCutsTheLastRowAndColumn()
	{
		UITiledSprite sprite = New<UITiledSprite>(s =>
		{
			s.gameObject.AddComponent<UIPanel>().alpha = 0.5f;
			s.atlas = s.gameObject.AddComponent<UIAtlas>();
			s.atlas.spriteMaterial = new Material { mainTexture = new Texture { width = 64, height = 64 } };
			s.transform.localScale = new Vector3(100, 100, 1);
		});
		// The private inner rect is set by reflection to 32 by 32 pixels of the 64-pixel texture;
		// at scale 100 that makes a tile 0.32 wide.
		typeof(UISprite).GetField("mInner", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sprite, new Rect(0, 0, 32, 32));
		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<Vector2> uvs = new BetterList<Vector2>();
		BetterList<Color32> cols = new BetterList<Color32>();
		sprite.OnFill(verts, uvs, cols);
		// Tiles of 0.32: three whole and a cut one, each way.
		Assert.Equal(64, verts.size);
		// The last quad, at vertices 60 to 63, is the cut corner tile from 0.96 to 1: 4 pixels, so
		// its uv span is 4/64 = 0.0625. The panel alpha of 0.5 gives a vertex alpha of 128 out of
		// 255.
		Assert.Equal(new Vector3(1, -0.96f, 0), verts.items[60]);
		Assert.Equal(new Vector3(1, -1, 0), verts.items[61]);
		Assert.Equal(0.0625f, uvs.items[60].x, 4);
		Assert.Equal(1 - 0.0625f, uvs.items[61].y, 4);
		Assert.Equal(128, cols.items[0].a);

		sprite.transform.localPosition = new Vector3(1.4f, 2.6f, 0.2f);
		sprite.transform.localScale = new Vector3(10.4f, 3.5f, 7);
		// MakePixelPerfect rounds the position to (1, 3, 0) and the scale to (10, 4, 1).
		sprite.MakePixelPerfect();
		Assert.Equal(new Vector3(1, 3, 0), sprite.transform.localPosition);
		Assert.Equal(new Vector3(10, 4, 1), sprite.transform.localScale);
	}

	[Fact]
	public void RK4IntegratesConstantAcceleration()
	{
		// Under a constant acceleration of 2, half a step from x 1 at speed 3 gives x = 1 + 1.5 +
		// 0.25 = 2.75 and v = 3 + 1 = 4, which RK4 reaches exactly.
		RK4.State state = new RK4 { acceleration = 2 }.integrate(new RK4.State { x = 1, v = 3 }, 0, 0.5f);
		Assert.Equal(1 + 3 * 0.5f + 2 * 0.25f / 2, state.x, 4);
		Assert.Equal(4, state.v, 4);
	}

	[Fact]
	public void ColorsGivesThePaletteWithTheAlphaAndClearPastItsEnd()
	{
		Color first = Colors.GetColor(0, 0.5f);
		Assert.Equal(0.16f, first.r);
		Assert.Equal(0.5f, first.a);
		// An index past the palette gives black with alpha 1.
		Color past = Colors.GetColor(8);
		Assert.Equal(0, past.r + past.g + past.b);
		Assert.Equal(1, past.a);
	}

	/// <summary>
	/// Writes a language pack: each int is BitConverter's bytes reversed, which is big-endian on
	/// little-endian hosts. The pack holds the id count, then each id as 0, its length, its UTF-8
	/// bytes and 0, then the language count, then each language as 0, each text as its char count
	/// and reversed UTF-16 units, then 1, 2 and two zero bytes. No text count is written per
	/// language.
	/// </summary>
	static byte[] Pack(string[] ids, params string[][] languages)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		Action<int> write = n => writer.Write(BitConverter.GetBytes(n).Reverse().ToArray());
		write(ids.Length);
		foreach (string id in ids) { write(0); write(id.Length); writer.Write(Encoding.UTF8.GetBytes(id)); write(0); }
		write(languages.Length);
		foreach (string[] texts in languages)
		{
			write(0);
			foreach (string text in texts) { write(text.Length); foreach (char c in text) writer.Write(BitConverter.GetBytes((short)c).Reverse().ToArray()); }
			write(1); write(2); writer.Write(new byte[2]);
		}
		return stream.ToArray();
	}

	[Fact]
	public void LanguagePackReadsOnlyTheChosenLanguage()
	{
		FieldInfo translations = typeof(LanguagePack).GetField("StringTranslations", BindingFlags.NonPublic | BindingFlags.Static);
		// The static table is cleared so that lookups before Create give NO_LANG. Create with
		// index 1 then loads only the second language, and an unknown id comes back unchanged.
		translations.SetValue(null, null);
		Assert.Equal("NO_LANG", LanguagePack.GetTranslatedString("TID_A"));
		LanguagePack.Create(new MemoryStream(Pack(new[] { "TID_A", "TID_B" }, new[] { "one", "two" }, new[] { "eins", "zwei" })), 1);
		Assert.Equal("zwei", LanguagePack.GetTranslatedString("TID_B"));
		Assert.Equal("TID_C", LanguagePack.GetTranslatedString("TID_C"));
	}

	[Fact]
	public void TimeManagerEasesOrSetsTheTimeScale()
	{
		TimeManager manager = New<TimeManager>();
		// SetTimeScale(0) applies at once. SetTarget(1, 1) eases the scale up, putting it between
		// 0.4 and 0.6 after half a second and at 1 after a second and a half.
		manager.SetTimeScale(0);
		Assert.Equal(0, Time.timeScale);
		manager.SetTarget(1, 1);
		Run("wait 0.5");
		Assert.InRange(Time.timeScale, 0.4f, 0.6f);
		Run("wait 1");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EachGameEventMethodRaisesItsEvent()
	{
		// Each public event needs a static parameterless method named On plus the event's name; if
		// one is missing, GetMethod gives null and the Invoke call throws. The handler is removed
		// before the assert so it does not stay on the static event.
		foreach (EventInfo e in typeof(GameEvents).GetEvents())
		{
			int raised = 0;
			GameEvents.EventHandler handler = () => raised++;
			e.AddEventHandler(null, handler);
			typeof(GameEvents).GetMethod("On" + e.Name).Invoke(null, null);
			e.RemoveEventHandler(null, handler);
			Assert.Equal(1, raised);
		}
	}
}
