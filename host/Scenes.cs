/*
 * Two builders create every object of a scene in code and fill the script fields that point at
 * them; Host registers them with Player, which runs one when SceneManager.LoadScene is handled.
 * The helpers nest: Obj makes a named object under an optional parent, Add gives a new object one
 * component, On adds a component to an existing object, and Label, Sprite, Btn, Toggle and
 * Crystals assemble UI pieces from these. Player holds back Awake while a builder runs and wakes
 * active objects only after it returns, so each script finds its fields already set.
 */
using UnityEngine;

/// <summary>
/// Builds scene 0 (the title) and "Game" as their scene files would: objects named after the fields that hold
/// them, every public field that a script reads filled, popups inactive until shown. Prefabs lie under an inactive
/// "prefabs" object, so only their clones run.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The parent is set before the active flag. An object made inactive keeps every child later
	/// built beneath it asleep until it is activated.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static T On<T>(Component c) where T : Component
	{
		return c.gameObject.AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The sprite name equals the object name, so Show prints [name]. y lifts the object along its
	/// parent's y axis, so 250 puts it on the radius that Hit uses.
	/// </summary>
	static UISprite Sprite(string name, Transform parent, float y = 0)
	{
		UISprite sprite = Add<UISprite>(name, parent);
		sprite.spriteName = name;
		sprite.transform.localPosition = new Vector3(0, y, 0);
		return sprite;
	}

	/// <summary>
	/// A button is a sprite object that also carries T, so Find and Show both know it by the
	/// button's name.
	/// </summary>
	static T Btn<T>(string name, Transform parent) where T : Component
	{
		return On<T>(Sprite(name, parent));
	}

	static UISimpleBtn Btn(string name, Transform parent = null)
	{
		return Btn<UISimpleBtn>(name, parent);
	}

	static UISimpleToggle Toggle(string name, Transform parent)
	{
		UISimpleToggle toggle = Add<UISimpleToggle>(name, parent);
		toggle.sprite = On<UISprite>(toggle);
		toggle.checkedSprite = "check_on";
		toggle.uncheckedSprite = "check_off";
		return toggle;
	}

	static CrystalDisplayer Crystals(Transform parent)
	{
		CrystalDisplayer crystals = Add<CrystalDisplayer>("crystalDisplayer", parent);
		// The label is a child named label, so Show lists it as crystalDisplayer/label.
		crystals.label = Label("label", crystals.transform);
		return crystals;
	}

	/// <summary>A trigger on the object at (0, 250): off the orbit line by y, so the two sides lie apart.</summary>
	static GameObject Hit(string name, Transform parent, string tag, float y = 15, float radius = 10)
	{
		GameObject go = Obj(name, parent);
		go.tag = tag;
		// The object itself lies on the line at (0, 250) and only the collider centre moves. For
		// example, y 15 gives a centre at (0, 265) with radius 10, the same as the character's
		// collider built in Game.
		go.transform.localPosition = new Vector3(0, 250, 0);
		CircleCollider2D col = go.AddComponent<CircleCollider2D>();
		col.offset = new Vector2(0, y);
		col.radius = radius;
		return go;
	}

	public static void Title()
	{
		// An inactive root: objects built under it never wake, so they serve only as originals for
		// Instantiate.
		Transform prefabs = Obj("prefabs", null, false).transform;
		Camera cam = Add<Camera>("mainCam");
		// An orthographic size is half the view height, so the view spans Screen.height world
		// units, one unit per pixel.
		cam.orthographicSize = Screen.height / 2;

		PopupManager popups = Add<PopupManager>("PopupManager");
		MessagePopup message = popups.messagePopup = Add<MessagePopup>("messagePopup", popups.transform);
		message.messageLabel = Label("messageLabel", message.transform);
		message.okBtn = Btn("okBtn", message.transform);
		message.cancelBtn = Btn("cancelBtn", message.transform);
		WaitingPopup wait = popups.waitPopup = Add<WaitingPopup>("waitPopup", popups.transform);
		wait.closeBtn = Btn("closeBtn", wait.transform);
		wait.secLabel = Label("secLabel", wait.transform);
		wait.subLabel = Label("subLabel", wait.transform, "Free play after the wait");
		wait.readyLabel = Label("readyLabel", wait.transform, "Ready!");
		wait.skipBtn = Btn("skipBtn", wait.transform);
		wait.playBtn = Btn("playBtn", wait.transform);
		ShopPopup shop = popups.shopPopup = Add<ShopPopup>("shopPopup", popups.transform);
		shop.closeBtn = Btn("closeBtn", shop.transform);
		shop.restoreBtn = Btn("restoreBtn", shop.transform);
		// Six items, named item0 to item5. Each buy button's label is a child of the button
		// itself.
		shop.items = new ShopItem[6];
		for (int i = 0; i < shop.items.Length; i++)
		{
			ShopItem item = shop.items[i] = Add<ShopItem>("item" + i, shop.transform);
			item.crystalLabel = Label("crystalLabel", item.transform);
			item.buyBtn = Btn("buyBtn", item.transform);
			item.buyBtnLabel = Label("buyBtnLabel", item.buyBtn.transform);
		}
		// Deactivated only after their children exist. Since Player wakes nothing during a build,
		// none of the three popups gets Awake until a script shows it.
		foreach (Component popup in new Component[] { message, wait, shop })
			popup.gameObject.SetActive(false);

		// Through Visible in Host, this panel's alpha hides the list and the song info button
		// beneath it.
		UIPanel songSelectUI = Add<UIPanel>("songSelectUI");
		ArcScrollList list = Add<ArcScrollList>("musicSelectList", songSelectUI.transform);
		// Moved left by half the screen width, with a circle collider of half the screen height
		// around that point.
		list.transform.localPosition = new Vector3(-Screen.width / 2, 0, 0);
		On<CircleCollider2D>(list).radius = Screen.height / 2;
		list.mainCam = cam;
		// Kept under prefabs. Player's Clone redirects public fields that point inside the copied
		// tree, so each copy's labels and sprites refer to its own children.
		SelectMusicItem listItem = list.listItem = Add<SelectMusicItem>("listItem", prefabs);
		listItem.titleLabel = Label("titleLabel", listItem.transform);
		listItem.artistLabel = Label("artistLabel", listItem.transform);
		LevelDisplay level = listItem.levelDisplay = Add<LevelDisplay>("levelDisplay", listItem.transform);
		level.levelIcon = new UISprite[5];
		// Five sprites, all named levelIcon under one parent, which Show prints as a single line
		// while they look alike.
		for (int i = 0; i < level.levelIcon.Length; i++)
			level.levelIcon[i] = Sprite("levelIcon", level.transform);
		// This label sits on listItem, although the field belongs to LevelDisplay.
		level.tutorialLabel = Label("tutorialLabel", listItem.transform, "TUTORIAL");
		listItem.clearMark = Sprite("clearMark", listItem.transform);
		listItem.nomissMark = Sprite("nomissMark", listItem.transform);
		listItem.icon = Sprite("icon", listItem.transform);
		listItem.focus = Sprite("focus", listItem.transform);
		UISimpleBtn songInfoBtn = Btn("songInfoBtn", songSelectUI.transform);

		PlayBtnPanel play = Add<PlayBtnPanel>("playBtnPanel");
		// The UIPanel shares the play panel's object, so its alpha shows or hides the whole play
		// panel tree.
		play.panel = On<UIPanel>(play);
		play.PlayBtn = Btn("PlayBtn", play.transform);
		play.useCrystalLabel = Label("useCrystalLabel", play.transform, "x 1");
		play.mode_normal = Add<UIToggle>("mode_normal", play.transform);
		play.mode_classic = Add<UIToggle>("mode_classic", play.transform);
		play.mode_hardcore = Add<UIToggle>("mode_hardcore", play.transform);
		UnlockControl unlock = play.unlockPnl = Add<UnlockControl>("unlockPnl", play.transform);
		unlock.discriptLabel = Label("discriptLabel", unlock.transform);
		unlock.FBLikeBtn = Btn("FBLikeBtn", unlock.transform);

		SongInfoPopup info = Add<SongInfoPopup>("songInfoPopup");
		info.artistLabel = Label("artistLabel", info.transform);
		info.songLabel = Label("songLabel", info.transform);
		info.noteCreaterLabel = Label("noteCreaterLabel", info.transform);
		info.youtubeBtn = Btn<UISimpleLinkBtn>("youtubeBtn", info.transform);
		info.artistSnsBtn = Btn<UISimpleLinkBtn>("artistSnsBtn", info.transform);
		info.noteCreateSnsBtn = Btn<UISimpleLinkBtn>("noteCreateSnsBtn", info.transform);
		info.providerLogo = Sprite("providerLogo", info.transform);
		info.closeBtn = Btn("closeBtn", info.transform);
		// Hidden before the build ends, like the popups above, so it stays asleep until shown.
		info.gameObject.SetActive(false);

		SettingPopup setting = Add<SettingPopup>("settingPopup");
		setting.closeBtn = Btn("closeBtn", setting.transform);
		setting.clearCacheBtn = Btn("clearCacheBtn", setting.transform);
		setting.buttonModeBtn = Toggle("buttonModeBtn", setting.transform);
		setting.createdBtn = Btn("createdBtn", setting.transform);
		setting.moregamesBtn = Btn<UISimpleLinkBtn>("moregamesBtn", setting.transform);
		CreatedPopup created = setting.createdPopup = Add<CreatedPopup>("createdPopup", setting.transform);
		created.closeBtn = Btn("closeBtn", created.transform);
		created.contentTransform = Label("credits", created.transform, "Made by the game's team. Thanks for playing!").transform;
		created.gameObject.SetActive(false);
		setting.gameObject.SetActive(false);

		Add<RotateSpr>("RotateSpr").gameObject.AddComponent<UISprite>().spriteName = "RotateSpr";

		// Built last, so every object it points to already exists when its fields are filled.
		TitleUI title = Add<TitleUI>("TitleUI");
		title.audioSource = On<AudioSource>(title);
		title.songSelectUI = songSelectUI;
		title.playBtnPanel = play;
		title.progressUI = Add<UIProgressBar>("progressUI");
		title.totalDownloadLabel = Label("totalDownloadLabel", null);
		title.titleObject = Sprite("titleObject", null);
		title.musicListAsset = Resources.Load<TextAsset>("musicList");
		title.musicSelectList = list;
		title.startBtn = Btn("startBtn");
		title.settingBtn = Btn("settingBtn");
		title.songInfoPopup = info;
		title.settingPopup = setting;
		title.likeFB = Btn("likeFB");
		title.achivementBtn = Btn("achivementBtn");
		title.shopBtn = Btn("shopBtn");
		title.crystalDisplayer = Crystals(null);
		// A method group bound to this TitleUI instance, so songInfoBtn calls
		// title.ShowSongInfoPopup.
		songInfoBtn.clickHandler = title.ShowSongInfoPopup;
	}

	public static void Game()
	{
		// A fresh inactive prefabs root, because loading this scene destroys every root object of
		// Title that is not marked to be kept.
		Transform prefabs = Obj("prefabs", null, false).transform;
		Camera cam = Add<Camera>("gameCamera");
		cam.orthographicSize = 1;

		CharAroundRotation myChar = Add<CharAroundRotation>("CharAroundRotation");
		// The character sprite sits 250 up from its parent, so turning CharAroundRotation swings
		// it on a circle of radius 250.
		myChar.myChar = Sprite("myChar", myChar.transform, 250);
		// Char, the sprite and the collider share one object, so Char is among the behaviours that
		// receive the character's OnTriggerEnter2D.
		On<Char>(myChar.myChar);
		CircleCollider2D charHit = On<CircleCollider2D>(myChar.myChar);
		// Offset 15 and radius 10 are the values Hit gives spikes, coins and items, so a pickup at
		// the same angle and side lines up with the character.
		charHit.offset = new Vector2(0, 15);
		charHit.radius = 10;
		myChar.beatEffect = Sprite("beatEffect", myChar.transform, 250);

		HPGauge hp = Add<HPGauge>("hpgauge");
		hp.bar = Sprite("bar", hp.transform);
		hp.progress = Add<UIProgressBar>("progress", hp.transform);

		Spike spike = Add<Spike>("spike", prefabs);
		// The Spike tag goes on the child spikeObject, which holds the trigger. Spike.isOut flips
		// this child's y scale, so the sprite beneath it shows as inner in Show.
		spike.spikeObject = Hit("spikeObject", spike.transform, "Spike");
		spike.sprite = Sprite("sprite", spike.spikeObject.transform);
		spike.sprite.spriteName = "spike";
		// Pools get the prefab root GameObject, not the component. The coin and item below follow
		// the same layout, with an extra grow sprite.
		Add<SpikePool>("SpikePool").orgSpike = spike.gameObject;
		Coin coin = Add<Coin>("coin", prefabs);
		coin.coinObject = Hit("coinObject", coin.transform, "Coin");
		coin.sprite = Sprite("sprite", coin.coinObject.transform);
		coin.sprite.spriteName = "coin";
		coin.grow = Sprite("grow", coin.coinObject.transform);
		Add<CoinPool>("CoinPool").orgCoin = coin.gameObject;
		Item item = Add<Item>("item", prefabs);
		item.itemObject = Hit("itemObject", item.transform, "Item");
		item.sprite = Sprite("sprite", item.itemObject.transform);
		item.sprite.spriteName = "item";
		item.grow = Sprite("grow", item.itemObject.transform);
		Add<ItemPool>("ItemPool").orgItem = item.gameObject;

		OrbitSpikeCreator orbit = Add<OrbitSpikeCreator>("orbit");
		orbit.checkPoints = new CheckPoint[2];
		for (int i = 0; i < 2; i++)
		{
			CheckPoint checkPoint = orbit.checkPoints[i] = Add<CheckPoint>("checkPoint", orbit.transform);
			// Checkpoints take radius 25 centred on the line itself (offset 0). That reach plus
			// the character's radius of 10 covers the character's 15-unit offset.
			checkPoint.effect = Hit("checkPointObject", checkPoint.transform, "CheckPoint", 0, 25).AddComponent<UISprite>();
			checkPoint.effect.spriteName = "checkPoint";
		}

		BmsPlayer player = Add<BmsPlayer>("BmsPlayer");
		player.audioSource = On<AudioSource>(player);
		player.myChar = myChar;
		player.orbit = orbit;
		player.hpgauge = hp;

		BGEffect bgEffect = Add<BGEffect>("bgEffect");
		bgEffect.top = Sprite("top", bgEffect.transform);
		bgEffect.buttom = Sprite("buttom", bgEffect.transform);

		// Unlike the title's popups, the pause, countdown and result objects stay active after the
		// build.
		PausePopup pause = Add<PausePopup>("pausePopup");
		pause.closeBtn = Btn("closeBtn", pause.transform);
		pause.contineuBtn = Btn("contineuBtn", pause.transform);
		pause.giveupBtn = Btn("giveupBtn", pause.transform);
		pause.buttonMode = Toggle("buttonMode", pause.transform);
		UserSyncPanel sync = pause.usersyncPanel = Add<UserSyncPanel>("usersyncPanel", pause.transform);
		sync.upBtn = Btn("upBtn", sync.transform);
		sync.downBtn = Btn("downBtn", sync.transform);
		sync.syncLabel = Label("syncLabel", sync.transform);
		CountDownPopup countDown = pause.countDown = Add<CountDownPopup>("countDown");
		countDown.countdownLabel = Label("countdownLabel", countDown.transform);
		countDown.progress = Add<UIProgressBar>("progress", countDown.transform);

		ResultPopup result = Add<ResultPopup>("resultPopup");
		result.gameoverSprName = "result_gameover";
		result.clearSprName = "result_clear";
		result.perfectSprName = "result_perfect";
		result.titleSpr = Sprite("titleSpr", result.transform);
		result.BGEff_0 = Sprite("BGEff_0", result.transform).gameObject;
		result.BGEff_1 = Sprite("BGEff_1", result.transform).gameObject;
		result.BGEff_2 = Sprite("BGEff_2", result.transform).gameObject;
		result.okBtn = Btn("okBtn", result.transform);
		result.giveupBtn = Btn("giveupBtn", result.transform);
		result.retryBtn = Btn("retryBtn", result.transform);
		result.shopBtn = Btn("shopBtn", result.transform);
		result.crystalDisplayer = Crystals(result.transform);

		UIManager ui = Add<UIManager>("UIManager");
		TutorialManager tutorial = ui.tutorial = Add<TutorialManager>("tutorial", ui.transform);
		UIPanel[] panels = new UIPanel[5];
		// Builds tutorial_0 to tutorial_4, each a UIPanel holding a label that reads Tutorial 1 to
		// Tutorial 5.
		for (int i = 0; i < panels.Length; i++)
			Label("text", (panels[i] = Add<UIPanel>("tutorial_" + i, tutorial.transform)).transform, "Tutorial " + (i + 1));
		tutorial.tutorial_0 = panels[0];
		tutorial.tutorial_1 = panels[1];
		tutorial.tutorial_2 = panels[2];
		tutorial.tutorial_3 = panels[3];
		tutorial.tutorial_4 = panels[4];
		ui.songLabel = Label("songLabel", ui.transform);
		ui.artistLabel = Label("artistLabel", ui.transform);
		ui.bmsPlayer = player;
		ui.myChar = myChar;
		ui.hgGauge = hp;
		ui.orbit = orbit;
		ui.gameCamera = cam;
		ui.bgEffect = bgEffect;
		ui.playTimeProgress = Add<UIProgressBar>("playTimeProgress", ui.transform);
		ui.pauseBtn = Btn("pauseBtn", ui.transform);
		ui.pausePopup = pause;
		ui.resultPopup = result;

		GameManager game = Add<GameManager>("GameManager");
		game.bms_Player = player;
		game.myChar = myChar;
		game.hpgauge = hp;
		game.touchArea = Btn("touchArea", game.transform);
		// buttonGroup is a bare object grouping innerBtn and outBtn, so Find can tell them apart
		// as buttonGroup/innerBtn.
		game.buttonGroup = Obj("buttonGroup", game.transform);
		game.innerBtn = Btn("innerBtn", game.buttonGroup.transform);
		game.outBtn = Btn("outBtn", game.buttonGroup.transform);
	}
}
