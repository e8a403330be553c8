/*
 * Builds each settings, pager, layout and effect component on hand-made GameObjects instead of a
 * loaded scene. Each one is driven through public calls, the shared command runner or simulated
 * engine steps, then checked on what it shows. Fresh resets the engine, so PlayerPrefs and scene
 * objects start empty. Set writes private or static fields by reflection where a component has no
 * public setter. Tests that swap Engine.SceneBuilder to build their own objects on a scene load
 * set it back to Scenes.Build, so later tests build the real scenes. Components added here get
 * their startup and updates only when Engine.Step runs a frame.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Settings (sound, music, notifications), the pager and the small UI and effect parts, built on plain objects.</summary>
public class UiPartsTests
{
	/// <summary>
	/// Instance and static members, private or not, so Set can reach static fields too.
	/// </summary>
	const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		// Every object gets a RectTransform so UI and layout components work on it.
		GameObject go = new GameObject(name, typeof(RectTransform));
		// Passing false keeps the local position and size rather than the world placement.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		// Unity delays Awake on an inactive object until activation, so a caller can wire fields
		// first.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component => Go(name, parent).AddComponent<T>();

	/// <summary>
	/// GetField returns null for an unknown name, so a renamed field makes SetValue throw and fails
	/// the test at once.
	/// </summary>
	static void Set(object o, string field, object value) => o.GetType().GetField(field, Hidden).SetValue(o, value);

	static void Fresh()
	{
		Engine.quiet = true;
		Engine.Reset();
	}

	/// <summary>
	/// Returns the panel under a new canvas, and through the out parameter its SoundPanel in the
	/// chosen toggle display mode.
	/// </summary>
	static PopupPanel SettingsPanel(out SoundPanel sound, SoundPanel.ToggleMode mode = SoundPanel.ToggleMode.SpriteSwap)
	{
		PopupPanel panel = Scenes.Panel("SettingsPanel", Go("Canvas"));
		sound = Scenes.SettingsPanel(panel);
		sound.toggleMode = mode;
		Set(sound, "sVol", 0f);   // the remembered levels are static: none at a fresh start
		Set(sound, "mVol", 0f);
		return panel;
	}

	[Fact]
	public void SettingsSlidersAndTogglesSetTheVolumesAndKeepThem()
	{
		Fresh();
		// A stored sound volume of 0 makes the sound toggle open off.
		PlayerPrefs.SetFloat("sound_volume", 0f);
		BaseProfile.instance.uniqueid = "u7";
		NTSound tap = NTSound.GetSound("tap");
		NTSound win = new GameObject("winSound").AddComponent<NTSound>();   // a sound the scene holds
		NTMusic music = new GameObject("music").AddComponent<NTMusic>();
		PopupPanel panel = SettingsPanel(out SoundPanel s);
		panel.OpenPanel(true);
		Assert.Equal("UID: u7", s.uidLabel.text);
		Assert.False(s.soundToggle.isOn);
		// No music_volume is stored after Fresh, and the slider opens at 0.5.
		Assert.Equal(0.5f, s.musicSlider.value);

		Commands c = TestGame.commands;
		c.Run("tap soundToggle");   // on with no remembered level: 0.5
		Assert.Equal(0.5f, NTSound.volume);
		c.Run("set soundSlider 0.3");
		// Toggling off sets every sound source to 0, including the one built outside the panel.
		c.Run("tap soundToggle");
		Assert.Equal(new[] { 0f, 0f }, new[] { tap.audioSource.volume, win.audioSource.volume });
		c.Run("tap soundToggle");   // restores the level it had
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("sound_volume"));
		Assert.Equal(new[] { 0.3f, 0.3f }, new[] { tap.audioSource.volume, win.audioSource.volume });

		c.Run("set musicSlider 0");   // the slider crossing zero moves the toggle
		Assert.False(s.musicToggle.isOn);
		// In SpriteSwap mode the off state shows the musicOff sprite.
		Assert.Same(s.musicOff, s.musicToggle.GetComponent<Image>().sprite);
		c.Run("set musicSlider 0.8");
		Assert.True(s.musicToggle.isOn);
		Assert.Equal(0.8f, music.audioSource.volume);
		// Commands.Screen lists the slider by its path under the panel with its value, one line
		// each.
		Assert.Contains("SettingsPanel/musicSlider: 0.8\n", Commands.Screen());

		// A second panel in Alpha mode shows the toggle state as image alpha, 0.5 off and 1 on.
		// Off stores 0, and on brings back the last level, 0.8.
		PopupPanel alpha = SettingsPanel(out SoundPanel a, SoundPanel.ToggleMode.Alpha);
		alpha.OpenPanel(true);
		a.musicToggle.isOn = false;
		Assert.Equal(0.5f, a.musicToggle.GetComponent<Image>().color.a);
		Assert.Equal(0f, PlayerPrefs.GetFloat("music_volume"));
		a.musicToggle.isOn = true;
		Assert.Equal(1f, a.musicToggle.GetComponent<Image>().color.a);
		Assert.Equal(0.8f, NTMusic.volume);
	}

	[Fact]
	public void NotificationToggleShowsAndSavesTheChoice()
	{
		Fresh();
		PopupPanel panel = SettingsPanel(out _);
		Toggle toggle = panel.GetComponent<NotificationToggle>().notificationToggle;
		// Set on before opening, to show that opening resets the toggle from the saved choice.
		toggle.isOn = true;
		panel.OpenPanel(true);
		Assert.False(toggle.isOn);   // no choice made yet
		toggle.isOn = true;
		Assert.Equal(1, PlayerPrefs.GetInt("AllowNotification"));
		panel.ClosePanel();
		// The reopened toggle reads the stored 1 back.
		panel.OpenPanel(true);
		Assert.True(toggle.isOn);
		toggle.isOn = false;
		Assert.Equal(0, PlayerPrefs.GetInt("AllowNotification"));
	}

	static NTMusic Music(AudioClip clip)
	{
		GameObject go = new GameObject("music");
		// The clip is set while the object is inactive, so NTMusic sees it when it starts.
		go.SetActive(false);
		go.AddComponent<AudioSource>().clip = clip;
		NTMusic music = go.AddComponent<NTMusic>();
		go.SetActive(true);
		return music;
	}

	[Fact]
	public void OneMusicSurvivesSceneLoadsAndFadesToAPauseAndBack()
	{
		Fresh();
		AudioClip menu = Resources.Load<AudioClip>("music/menu"), battle = Resources.Load<AudioClip>("music/battle");
		NTMusic first = Music(menu);
		// Each scene load builds a new NTMusic with that scene's clip: battle for "Game", menu
		// otherwise.
		Engine.SceneBuilder = name => Music(name == "Game" ? battle : menu);
		SceneManager.LoadScene("MainMenu");
		Engine.Step();
		// After the menu load, only the first NTMusic remains; the copy built for the scene is
		// gone.
		Object[] kept = Object.FindObjectsOfType(typeof(NTMusic));
		SceneManager.LoadScene("Game");
		Engine.Step();
		Engine.SceneBuilder = Scenes.Build;
		// After the "Game" load, the kept object is destroyed and NTMusic.instance is the new
		// battle copy, already playing.
		Assert.Same(first, Assert.Single(kept));
		NTMusic m = NTMusic.instance;
		Assert.True(first == null);
		Assert.Same(battle, m.audioSource.clip);
		Assert.True(m.audioSource.isPlaying);

		m.Pause();
		Assert.False(m.audioSource.isPlaying);
		m.UnPause();
		m.audioSource.time = 12f;   // where the music has got to
		m.FadeVolume(0f, 1f, LeanTweenType.linear);
		Engine.Run(0.5f);
		Assert.Equal(0.25f, m.audioSource.volume, 2);   // 0.5 setting × local 0.5
		Engine.Run(0.6f);
		// When the fade to 0 ends, playback stops.
		Assert.False(m.audioSource.isPlaying);
		// With the time scale at 0, the fade still starts playback at the 12 s it had reached and
		// finishes within 1.1 simulated seconds.
		Time.timeScale = 0f;
		m.FadeVolume(1f, 1f, LeanTweenType.linear);
		Assert.True(m.audioSource.isPlaying);
		Assert.Equal(12f, m.audioSource.time);
		Engine.Run(1.1f);
		Assert.Equal(1f, m.localVolume);

		// Setting a clip also starts it playing.
		m.SetAudioClip(menu);
		Assert.True(m.audioSource.clip == menu && m.audioSource.isPlaying);
		m.Stop();
		Assert.False(NTMusic.playing || m.audioSource.isPlaying);
	}

	static PageSnap Pager(int pages, bool wrap, out GameObject canvas)
	{
		// The canvas stays inactive until every page and dot exists, so the pager starts with its
		// full set.
		canvas = Go("Canvas", null, false);
		canvas.AddComponent<Canvas>();
		PageSnap snap = Add<PageSnap>("Pager", canvas);
		snap.gameObject.AddComponent<CanvasGroup>();
		// A near-zero lerp time lets one step finish each snap.
		snap.lerpTimeMilliSeconds = 0.001f;
		snap.wrapAround = wrap;
		GridLayoutGroup grid = Add<GridLayoutGroup>("Viewport", snap.gameObject);
		grid.cellSize = new Vector2(300, 400);
		grid.spacing = new Vector2(20, 0);
		snap.Viewport = (RectTransform)grid.transform;
		for (int i = 0; i < pages; i++)
		{
			Add<LayoutElement>("page" + i, grid.gameObject);
			// The pagination group is made on the first pass and reused for the other dots.
			snap.Pagination = snap.Pagination ?? Add<CanvasGroup>("Pagination", canvas);
			Add<Toggle>("dot" + i, snap.Pagination.gameObject);
		}
		canvas.SetActive(true);
		return snap;
	}

	[Fact]
	public void PagerSnapsWithinItsPagesPushesPopsAndWrapsAround()
	{
		Fresh();
		PageSnap snap = Pager(3, false, out GameObject canvas);
		Toggle[] dots = snap.Pagination.GetComponentsInChildren<Toggle>();
		snap.SnapToNext();
		Assert.False(snap.GetComponent<CanvasGroup>().blocksRaycasts);   // lerping
		Engine.Step();
		// Each page step is the 300 cell plus the 20 gap, so page n sits at x = -320 × n.
		Assert.Equal(-320f, snap.Viewport.anchoredPosition.x);
		// The dot of the page just left stays interactable.
		Assert.True(dots[1].isOn && !dots[0].isOn && dots[0].interactable);
		// Turning a dot on snaps to that dot's page.
		dots[2].isOn = true;
		Engine.Step();
		Assert.Equal(-640f, snap.Viewport.anchoredPosition.x);
		snap.SnapToNext();   // the last page stays
		Engine.Step();
		Assert.Equal(-640f, snap.Viewport.anchoredPosition.x);

		AddElement add = Add<Button>("add", canvas).gameObject.AddComponent<AddElement>();
		// The prefab is set through the private field; each click adds one page from it.
		Set(add, "layoutElementPrefab", Add<LayoutElement>("page3"));
		add.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(4, snap.LayoutElementCount());
		RemoveElement remove = Add<Button>("remove", canvas).gameObject.AddComponent<RemoveElement>();
		remove.GetComponent<Button>().onClick.Invoke();
		Engine.Step();
		remove.GetComponent<Button>().onClick.Invoke();   // the page in view goes: the one before comes in view
		Engine.Step();
		Assert.Equal(2, snap.LayoutElementCount());
		// Two pages are left, and page 1 is in view at -320 with its dot on.
		Assert.Equal(-320f, snap.Viewport.anchoredPosition.x);
		Assert.True(dots[1].isOn && !dots[2].isOn);
		snap.SnapToNext();   // on the last page, then a dot tap still snaps
		Engine.Step();
		dots[0].isOn = true;
		Engine.Step();
		Assert.Equal(0f, snap.Viewport.anchoredPosition.x);

		Fresh();
		// The same three pages with wrapAround set.
		snap = Pager(3, true, out canvas);
		dots = snap.Pagination.GetComponentsInChildren<Toggle>();
		Transform pages = snap.Viewport;
		snap.SnapToPrev();   // the last page comes round to the front
		Engine.Step();
		Assert.Equal("page2", pages.GetChild(0).name);
		Assert.Equal(0f, snap.Viewport.anchoredPosition.x);
		// CurrentIndex follows the page, not the place: page2 is index 2 though it stands first.
		Assert.Equal(2, snap.CurrentIndex);
		Assert.True(dots[2].isOn && !dots[0].isOn);
		snap.SnapToNext();
		Engine.Step();
		snap.SnapToNext();   // on the last place the first page goes round to the end
		Engine.Step();
		Assert.Equal("page0 page1 page2", pages.GetChild(0).name + " " + pages.GetChild(1).name + " " + pages.GetChild(2).name);
		// Moving page2 to the end shifts the others one place left, so page1 stays in view at the
		// second place (-320, index 1).
		Assert.Equal(-320f, snap.Viewport.anchoredPosition.x);
		Assert.Equal(1, snap.CurrentIndex);
	}

	[Fact]
	public void ContentFittersSizeToTheirChildren()
	{
		Fresh();
		DynamicContentSizeFitter fit = Add<DynamicContentSizeFitter>("list");
		fit.fitVertical = true;
		fit.includeDisabledObjects = false;
		fit.addSpaceVertical = 10;
		foreach (float h in new[] { 50f, 30f, 20f })
		{
			((RectTransform)Go("row", fit.gameObject, h != 20f).transform).sizeDelta = new Vector2(100, h);
		}
		Engine.Step();
		// The 50 and 30 rows plus addSpaceVertical's 10 give 90.
		Assert.Equal(new Vector2(100, 90), ((RectTransform)fit.transform).sizeDelta);

		GridLineContentFitter line = Add<GridLineContentFitter>("line");
		((RectTransform)line.transform).sizeDelta = new Vector2(300, 50);
		// GetComponent finds a GridLayoutGroup that was never added, so the fitter's object
		// already carries one.
		GridLayoutGroup grid = line.GetComponent<GridLayoutGroup>();
		grid.spacing = new Vector2(10, 0);
		for (int i = 0; i < 3; i++) Go("cell", line.gameObject);
		Engine.Step();
		// Three cells in 300 with two 10 gaps: (300 − 20) / 3 ≈ 93.333.
		Assert.Equal(280f / 3, grid.cellSize.x, 3);
		Go("cell", line.gameObject);
		Engine.Step();
		// A fourth cell gives (300 − 30) / 4 = 67.5.
		Assert.Equal(67.5f, grid.cellSize.x);
	}

	[Fact]
	public void UpButtonAppearsPastVisibleDeltaAndSlidesToTheTop()
	{
		Fresh();
		ScrollRect scroll = Add<ScrollRect>("scroll");
		scroll.content = (RectTransform)Go("content", scroll.gameObject).transform;
		Button button = Add<Image>("up").gameObject.AddComponent<Button>();
		ScrollRectUpButton up = button.gameObject.AddComponent<ScrollRectUpButton>();
		up.scrollRect = scroll;
		up.visibleDelta = 100;
		Engine.Step();
		Assert.False(button.interactable);
		// Content moved 150 up, past visibleDelta 100, makes the button interactable at half
		// alpha.
		scroll.content.anchoredPosition = new Vector2(0, 150);
		Engine.Step();
		Assert.True(button.interactable);
		Assert.Equal(0.5f, button.image.color.a);
		// The click slides the content back to zero within 0.3 s, and the button goes clear and
		// non-interactable again.
		button.onClick.Invoke();
		Engine.Run(0.3f);
		Assert.Equal(Vector2.zero, scroll.content.anchoredPosition);
		Assert.False(button.interactable);
		Assert.Equal(Color.clear, button.image.color);
	}

	static Button ImageSwitch(bool isFixed, Sprite on, Sprite off)
	{
		// The state object is separate from the button; the private TargetButton field links them.
		Button button = Add<Image>("switch").gameObject.AddComponent<Button>();
		ToggleIMageButton t = Add<ToggleIMageButton>("state");
		Set(t, "OnState", on);
		Set(t, "OfState", off);
		Set(t, "TargetButton", button);
		Set(t, "IsFixed", isFixed);
		Engine.Step();
		Assert.Same(on, button.image.sprite);
		// Clicking once shows the off sprite, and SetState(true) brings the on sprite back; each
		// caller starts from that on state.
		button.onClick.Invoke();
		Engine.Step();
		Assert.Same(off, button.image.sprite);
		t.SetState(true);
		Assert.Same(on, button.image.sprite);
		return button;
	}

	[Fact]
	public void ToggleImageButtonSwapsItsSpriteAndAFixedOneSwitchesOnce()
	{
		Fresh();
		Sprite on = Scenes.Blank("on"), off = Scenes.Blank("off");
		Button button = ImageSwitch(false, on, off);
		Assert.True(button.interactable);
		button.onClick.Invoke();
		Engine.Step();
		button.onClick.Invoke();   // on, off, on
		Engine.Step();
		Assert.Same(on, button.image.sprite);
		// A fixed switch stops being interactable after its one change.
		Assert.False(ImageSwitch(true, on, off).interactable);
	}

	[Fact]
	public void GraphicSwitchSortingLayerAndStarterSetTheirTargets()
	{
		Fresh();
		EasyGraphicOnOff onOff = Add<Image>("mark").gameObject.AddComponent<EasyGraphicOnOff>();
		// With invertSetState, SetState(true) disables the image.
		onOff.invertSetState = true;
		Engine.Step();
		onOff.SetState(true);
		Assert.False(onOff.GetComponent<Image>().enabled);

		SpriteRenderer sprite = Add<SpriteRenderer>("sprite");
		RendererSortingLayer layer = sprite.gameObject.AddComponent<RendererSortingLayer>();
		layer.sortingLayerName = "Units";
		layer.sortingOrder = 5;
		Engine.Step();
		Assert.Equal("Units", sprite.sortingLayerName);
		Assert.Equal(5, sprite.sortingOrder);

		GameAStarter starter = Add<GameAStarter>("starter");
		// CloseAnim deactivates the object at once, with no step.
		starter.CloseAnim();
		Assert.False(starter.gameObject.activeSelf);
	}

	[Fact]
	public void BadgeFadesInWithItsCountAndOut()
	{
		Fresh();
		CanvasGroup group = Add<CanvasGroup>("badge");
		NotifySpotScript spot = group.gameObject.AddComponent<NotifySpotScript>();
		spot.thisCanvasGroup = group;
		spot.text = Add<Text>("count", group.gameObject);
		group.gameObject.SetActive(false);
		// Appear activates the inactive badge and sets the count before any time passes.
		spot.Appear(3);
		Assert.True(spot.gameObject.activeSelf && spot.isShowing);
		Assert.Equal("3", spot.text.text);
		Engine.Run(0.2f);
		Assert.Equal(0.4f, group.alpha, 3);
		Engine.Run(0.4f);
		Assert.Equal(1f, group.alpha);
		spot.Disappear();
		Engine.Run(0.6f);
		Assert.False(spot.gameObject.activeSelf || spot.isShowing);
		// A count of 0 leaves the badge inactive.
		spot.Appear(0);
		Assert.False(spot.gameObject.activeSelf);
		spot.Appear(1);
		// Disappear(true) hides the badge at once, without running the clock.
		spot.Disappear(true);
		Assert.False(spot.gameObject.activeSelf);
	}

	[Fact]
	public void RatingRowFillsItsColumnsAndHighlights()
	{
		Fresh();
		RatingLineScript row = Add<RatingLineScript>("row");
		row.position = Add<Text>("position", row.gameObject);
		row.nickname = Add<Text>("nickname", row.gameObject);
		row.rating = Add<Text>("rating", row.gameObject);
		row.SetFullString(4, null, "Ann", 50, 1200);
		Assert.Equal("4 Ann 1200", row.position.text + " " + row.nickname.text + " " + row.rating.text);
		row.Highlight();
		// Highlight wraps the nickname in a rich-text color tag.
		Assert.Equal("<color=#A9DA55FF>Ann</color>", row.nickname.text);
	}

	[Fact]
	public void TextPopupShowsTheMessageAndLoadingPopupItsProgress()
	{
		Fresh();
		TextPopup popup = Add<TextPopup>("popup");
		popup.textLabel = Add<Text>("label", popup.gameObject);
		popup.text = "Notice";
		// Closed first, so ShowMessage must open the panel itself.
		popup.panel.ClosePanel();
		popup.ShowMessage("Saved");
		Assert.Equal("Saved", popup.textLabel.text);
		Engine.Run(0.3f);
		Assert.True(popup.gameObject.activeSelf && popup.panel.isShowing);
		// A plain opening replaces the message with the text field's value.
		popup.panel.OpenPanel(true);   // a plain opening shows the inspector text
		Assert.Equal("Notice", popup.textLabel.text);

		LoadingPopup loading = Add<LoadingPopup>("loading");
		loading.progressBar = Add<Slider>("bar", loading.gameObject);
		loading.progressLabel = Add<Text>("percent", loading.gameObject);
		// 0.999 shows 99%, so the percentage is rounded down, not to the nearest.
		loading.SetProgress(0.999f);
		Assert.Equal("Loading 99%", loading.progressLabel.text);
		Assert.Equal(0.999f, loading.progressBar.value);
		loading.SetProgress(1f);
		Assert.Equal("Loading 100%", loading.progressLabel.text);
	}

	static DontDestroyHandler Kept(string name)
	{
		// Inactive while behaviour is set, so the handler's startup sees it.
		GameObject go = Go(name, null, false);
		DontDestroyHandler handler = go.AddComponent<DontDestroyHandler>();
		handler.behaviour = go.AddComponent<EasyGraphicOnOff>();
		go.SetActive(true);
		return handler;
	}

	[Fact]
	public void DontDestroyHandlerKeepsTheNewestCopyAcrossSceneLoads()
	{
		Fresh();
		DontDestroyHandler first = Kept("old");
		// The first load builds a "new" copy. The second load builds nothing, so any handler left
		// after it must have survived the load.
		Engine.SceneBuilder = name => Kept("new");
		SceneManager.LoadScene("MainMenu");
		Engine.Step();
		Engine.SceneBuilder = null;
		SceneManager.LoadScene("Game");
		Engine.Step();
		Engine.SceneBuilder = Scenes.Build;
		// The old handler was destroyed, and only the newest copy is left.
		Assert.True(first == null);
		Assert.Equal("new", Assert.Single(Object.FindObjectsOfType(typeof(DontDestroyHandler))).name);
	}

	[Fact]
	public void EffectsStartStoppedAndPlayOnCall()
	{
		Fresh();
		AirAnimationSprite air = Add<AirAnimationSprite>("air");
		ParticleSystem left = Add<ParticleSystem>("left"), right = Add<ParticleSystem>("right");
		air.particLeft = left.gameObject;
		air.particRight = right.gameObject;
		// Started before the first step to show that startup stops them.
		left.Play();
		right.Play();

		Tiger tiger = Go("tiger", null, false).AddComponent<Tiger>();
		tiger.fireAnimation = new[] { Add<ParticleSystem>("fire") };
		tiger.headAnimation = Add<Animator>("head");
		tiger.selfAnimation = Add<Animator>("self");
		foreach (string sounds in new[] { "moveSound", "attackSound" })
		{
			((List<NTSound>)typeof(Unit).GetField(sounds, Hidden).GetValue(tiger)).Add(NTSound.GetSound(sounds));
		}
		tiger.fireAnimation[0].Play();
		AnimationSprite anim = Add<AnimationSprite>("anim");
		anim.UtSc = tiger;

		LightningControl lightning = Add<LightningControl>("lightning");
		Animator flash = Add<Animator>("flash");
		Image light = Add<Image>("light"), sparkles = Add<Image>("sparkles");
		Set(lightning, "LightAn", flash);
		Set(lightning, "LigtI", light);
		Set(lightning, "SparklesI", sparkles);

		// The first step runs startup: running particles stop, the animator speeds drop to 0, and
		// the lightning images turn off.
		Engine.Step();
		Assert.False(left.isPlaying || right.isPlaying || tiger.fireAnimation[0].isPlaying);
		Assert.Equal(0f, tiger.headAnimation.speed);
		Assert.False(light.enabled || sparkles.enabled);
		Assert.Equal(0f, flash.speed);

		air.Play();
		anim.Play();
		lightning.StartLightnig();
		Assert.True(left.isPlaying && right.isPlaying && tiger.fireAnimation[0].isPlaying);
		Assert.Equal(1f, tiger.headAnimation.speed);
		Assert.True(light.enabled && sparkles.enabled);
		Assert.Equal(1f, flash.speed);
		air.Stop();
		anim.Stop();
		Assert.False(left.isPlaying || tiger.fireAnimation[0].isPlaying);
	}
}
