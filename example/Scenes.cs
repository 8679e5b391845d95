// The engine's part: builds the game's four scenes in code, with the objects, components and
// inspector values that the scripts in src/ read, and one map a level from a text map. Every
// tappable object has a name that a command can reach. Engine scene files are not written.
using System.Collections.Generic;
using System.IO;
using PathologicalGames;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by name through Engine.Register. Every level map is built from the same map
/// text, so the levels differ only in the names of their objects.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer numbers given to objects here; the masks below are made from them as bit flags.
	/// </summary>
	public const int GroundLayer = 8, BrickLayer = 9, EnemyLayer = 10, PlayerLayer = 11;
	/// <summary>
	/// Ground and brick layers together: 1 &lt;&lt; 8 | 1 &lt;&lt; 9 is 256 + 512 = 768. Whatever
	/// must stop at bricks as well as at ground uses this mask.
	/// </summary>
	const int GroundMask = 1 << GroundLayer | 1 << BrickLayer;
	/// <summary>
	/// Set by Register and read by BuildMap, so Register must run before the Main scene is built.
	/// </summary>
	static string[] map;
	/// <summary>
	/// Set in BuildMain before any brick is made, because Brick copies them into each brick
	/// controller; a brick built earlier would get nulls.
	/// </summary>
	static GameObject cloakPrefab, shieldPrefab, giftDanPrefab, giftCoinPrefab;

	/// <summary>
	/// The map file is read at once, so a missing file throws here, before any scene loads.
	/// </summary>
	public static void Register(string mapPath)
	{
		map = File.ReadAllLines(mapPath);
		Engine.Register("Home", BuildHome);
		Engine.Register("SelectLevel", BuildSelectLevel);
		// The Ready scene holds only a ReadyScene object.
		Engine.Register("Ready", () => Add<ReadyScene>("ReadyScene", null));
		Engine.Register("Main", BuildMain);
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent. An active
	/// child under an inactive parent stays inactive in the hierarchy until the parent is turned
	/// on.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, 0, 0, active).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
	{
		UILabel label = Add<UILabel>(name, parent, active);
		label.text = text;
		return label;
	}

	static GameObject Sprite(string name, GameObject parent, string spriteName, bool active = true)
	{
		UISprite sprite = Add<UISprite>(name, parent, active);
		sprite.spriteName = spriteName;
		return sprite.gameObject;
	}

	/// <summary>
	/// The callback runs through the UIButton's onClick. With tapArea a BoxCollider is added that
	/// the game can disable; the typed click command then refuses the tap, while buttons without
	/// one always take it.
	/// </summary>
	static GameObject Button(string name, GameObject parent, EventDelegate.Callback onClick, bool tapArea = false)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
		if (tapArea) go.AddComponent<BoxCollider>();
		return go;
	}

	static void BuildHome()
	{
		HomeScene home = Add<HomeScene>("HomeScene", null);
		HomeButton homeButton = Add<HomeButton>("HomeButton", null);
		Button("Play", null, homeButton.ButtonPlay);
		Button("Rate", null, homeButton.ButtonRate);
		Button("Quit", null, homeButton.ButtonQuit);

		// Both popups start inactive; the Setting button and the scripts turn them on.
		home.popupExit = Obj("PopupExit", null, active: false);
		popupExit exit = home.popupExit.AddComponent<popupExit>();
		// The promoted game entry sits inside the exit popup and calls OpenLink when tapped.
		GameObject game = Obj("PromotedGame", home.popupExit);
		exit.canvasNewGame = game.AddComponent<CanvasNewGame>();
		exit.canvasNewGame.txtTitle = Add<Text>("GameTitle", game);
		exit.canvasNewGame.imgIcon = Add<Image>("GameIcon", game);
		game.AddComponent<UIButton>().onClick.Add(new EventDelegate(exit.canvasNewGame.OpenLink));
		Button("ExitYes", home.popupExit, exit.Btn_Yes);
		Button("ExitNo", home.popupExit, exit.Btn_No);

		GameObject settingObj = Obj("PopupSetting", null, active: false);
		PopupSetting setting = settingObj.AddComponent<PopupSetting>();
		setting.btn_sound = Button("Sound", settingObj, setting.SoundButton);
		Sprite("SoundSprite", setting.btn_sound, "");
		setting.btn_music = Button("Music", settingObj, setting.MusicButton);
		Sprite("MusicSprite", setting.btn_music, "");
		Button("SettingBack", settingObj, setting.BackButton);
		// The Setting button does nothing but turn the settings popup on, through the object the
		// lambda captures.
		Button("Setting", null, () => settingObj.SetActive(true));
	}

	static void BuildSelectLevel()
	{
		SelectLevelScene scene = Add<SelectLevelScene>("SelectLevelScene", null);
		SelectLevelButton buttons = Add<SelectLevelButton>("SelectLevelButton", null);
		Button("Back", null, buttons.Btn_Back);
		Button("Shop", null, buttons.Btn_Shop);

		// Seventeen items in level order, since SelectLevelScene gives the item at index i the
		// level i + 1.
		scene.list_LevelItem = new List<LevelItemObj>();
		for (int n = 1; n <= 17; n++)
		{
			GameObject itemObj = Obj("Level" + n, null);
			LevelItemObj item = itemObj.AddComponent<LevelItemObj>();
			// Each item gets a BoxCollider but no UIButton.
			itemObj.AddComponent<BoxCollider>();
			Sprite("Level" + n + "Button", itemObj, "btn_level");
			item.star1 = Sprite("Level" + n + "Star1", itemObj, "icon_star0").GetComponent<UISprite>();
			item.star2 = Sprite("Level" + n + "Star2", itemObj, "icon_star0").GetComponent<UISprite>();
			item.star3 = Sprite("Level" + n + "Star3", itemObj, "icon_star0").GetComponent<UISprite>();
			item.slevel = Obj("Level" + n + "Number", itemObj);
			// Tens digit, then units digit: level 7 uses num_0 and num_7, and level 17 uses num_1
			// and num_7.
			item.sNumlevel1 = Sprite("Level" + n + "Digit1", item.slevel, "num_" + n / 10).GetComponent<UISprite>();
			item.sNumlevel2 = Sprite("Level" + n + "Digit2", item.slevel, "num_" + n % 10).GetComponent<UISprite>();
			scene.list_LevelItem.Add(item);
		}

		scene.popupSelectLevel = Obj("PopupSelect", null, active: false);
		PopupSelect select = scene.popupSelectLevel.AddComponent<PopupSelect>();
		select.lNumLevel = Label("SelectLevelLabel", scene.popupSelectLevel);
		select.star1 = Sprite("SelectStar1", scene.popupSelectLevel, "icon_star1", false);
		select.star2 = Sprite("SelectStar2", scene.popupSelectLevel, "icon_star1", false);
		select.star3 = Sprite("SelectStar3", scene.popupSelectLevel, "icon_star1", false);
		// Count labels sit inside their buttons, so hiding a button object hides its label too.
		select.lNumAoChoang = Label("SelectAoChoangLabel", Button("SelectAoChoang", scene.popupSelectLevel, select.Btn_AoChoang));
		select.lNumKhien = Label("SelectKhienLabel", Button("SelectKhien", scene.popupSelectLevel, select.Btn_Khien));
		select.lNumDan = Label("SelectDanLabel", Button("SelectDan", scene.popupSelectLevel, select.Btn_Dan));
		Button("SelectPlay", scene.popupSelectLevel, select.Btn_Play);
		Button("SelectExit", scene.popupSelectLevel, select.Btn_Exit);

		scene.popupGetStars = Obj("PopupGetStars", null, active: false);
		Label("GetStarsText", scene.popupGetStars, "Collect 48 stars to unlock level 17");
		Button("GetStarsClose", scene.popupGetStars, buttons.Btn_ClosePopupFinish);

		scene.popupShop = Obj("PopupShop", null, active: false);
		PopupShopGame shop = scene.popupShop.AddComponent<PopupShopGame>();
		shop.lTotalCoinTop = Label("ShopCoins", scene.popupShop);
		shop.lCoin_BuyAoChoang = Label("PriceAoChoang", Button("BuyAoChoang", scene.popupShop, shop.Btn_Buy_AoChoang));
		shop.lCoin_BuyKhien = Label("PriceKhien", Button("BuyKhien", scene.popupShop, shop.Btn_Buy_Khien));
		shop.lCoin_BuyDan = Label("PriceDan", Button("BuyDan", scene.popupShop, shop.Btn_Buy_Dan));
		shop.lTotalAoChoang = Label("StockAoChoang", scene.popupShop);
		shop.lTotalKhien = Label("StockKhien", scene.popupShop);
		shop.lTotalDan = Label("StockDan", scene.popupShop);
		// Each of the three coin-pack buttons gets a tap area whose collider is handed to the
		// shop, so the shop can switch off tapping on that pack.
		GameObject video = Button("WatchVideoAds", scene.popupShop, shop.Btn_WatchVideoAds, true);
		shop.collider_GetWatchAds = video.GetComponent<BoxCollider>();
		shop.lCoin_GetWatchAds = Label("VideoCoins", video);
		shop.sBG_GetWatchAds = Sprite("VideoBg", video, "bg_item_shop_2").GetComponent<UISprite>();
		shop.sCoin_GetWatchAds = Sprite("VideoCoinIcon", video, "coin_shop_2").GetComponent<UISprite>();
		GameObject pack2 = Button("InApp_2USD", scene.popupShop, shop.Btn_InApp_2USD, true);
		shop.collider_InApp_2usd = pack2.GetComponent<BoxCollider>();
		shop.lCoin_InApp_2USD = Label("Pack2Coins", pack2);
		shop.sBG_InApp_2usd = Sprite("Pack2Bg", pack2, "bg_item_shop_2").GetComponent<UISprite>();
		shop.sCoin_InApp_2usd = Sprite("Pack2CoinIcon", pack2, "coin_shop_2").GetComponent<UISprite>();
		GameObject pack5 = Button("InApp_5USD", scene.popupShop, shop.Btn_InApp_5USD, true);
		shop.collider_InApp_5usd = pack5.GetComponent<BoxCollider>();
		shop.lCoin_InApp_5USD = Label("Pack5Coins", pack5);
		shop.sBG_InApp_5usd = Sprite("Pack5Bg", pack5, "bg_item_shop_2").GetComponent<UISprite>();
		shop.sCoin_InApp_5usd = Sprite("Pack5CoinIcon", pack5, "coin_shop_2").GetComponent<UISprite>();
		Button("ShopExit", scene.popupShop, shop.Btn_Exit);
	}

	static void BuildMain()
	{
		MainScene main = Add<MainScene>("MainScene", null);
		// Camera at x 6; its left-edge child, at local -6, sits at world x 0.
		GameObject cameraObj = Obj("Camera", null, 6, 4);
		main.cameraObj = cameraObj.transform;
		main.postLeftCamera = Obj("CameraLeftEdge", cameraObj, -6, 0).transform;
		// MainScene.Update sets the enemy range to camera x minus and plus this value, so with the
		// camera at 6 it is x -2 to 14.
		main.distanceEnemyRun = 8;
		// Enemy layer 1 << 10 is 1024; brick layer 1 << 9 is 512.
		main.layerEnemy = 1 << EnemyLayer;
		main.mask_HeadTrigger = 1 << BrickLayer;
		main.Ins_Obj_Parent = Obj("InsObjParent", null);
		main.effectWinObj = Obj("EffectWin", null, active: false);

		// Prefabs sit under an inactive holder, so that they do not run and their clones come out
		// active.
		GameObject prefabs = Obj("Prefabs", null, active: false);
		// Prefab items get ItemIns_Controller, which items placed in the map do not.
		cloakPrefab = Item("AoChoang", prefabs, 0, 0, "AoChoang", true);
		shieldPrefab = Item("Khien", prefabs, 0, 0, "Khien", true);
		giftDanPrefab = Item("GiftDan", prefabs, 0, 0, "Gift_Dan", true);
		giftCoinPrefab = Item("GiftCoin", prefabs, 0, 0, "Gift_Coin", true);
		// The pool is named "Pools", the same key MainScene looks up in PoolManager.Pools to
		// despawn broken pieces.
		Pool pool = Add<Pool>("Pools", null);
		pool.poolName = "Pools";
		pool.prefabs.Add(Add<Text_CoinIsn_Controller>("Item_Coin_Up", prefabs).transform);
		pool.prefabs.Add(Item("item_Dan_Up", prefabs, 0, 0, "Hoa_Up", true).transform);
		// Each broken-piece prefab carries a Rigidbody2D and nothing else.
		foreach (string name in new[] { "broken_bricks_yelow", "broken_bricks_blue", "broken_bricks_gray", "broken_bricks_violet", "broken_gift" })
			pool.prefabs.Add(Add<Rigidbody2D>(name, prefabs).transform);
		foreach (string name in new[] { "effect_An_Item", "effect_An_Bullet", "effect_An_Coin" })
			pool.prefabs.Add(Obj(name, prefabs).transform);
		// Player bullet: a 0.3 trigger box moved by a CharacterController2D, given the enemy mask
		// and the ground-and-brick mask.
		GameObject bullet = Obj("Bullet_Player", prefabs);
		BoxCollider2D bulletBox = bullet.AddComponent<BoxCollider2D>();
		bulletBox.size = new Vector2(0.3f, 0.3f);
		bulletBox.isTrigger = true;
		bullet.AddComponent<CharacterController2D>();
		BulletPlayer_Controller bulletPlayer = bullet.AddComponent<BulletPlayer_Controller>();
		bulletPlayer.bulletMask = 1 << EnemyLayer;
		bulletPlayer.bulletDoiHuong = GroundMask;
		pool.prefabs.Add(bullet.transform);
		// Enemy bullets differ in type and tag; only the fire bullet is tagged BulletEnemy_Fire.
		pool.prefabs.Add(EnemyBullet("Bullet_Enemy4", prefabs, TypeBulletEnemy.normal, "BulletEnemy"));
		pool.prefabs.Add(EnemyBullet("Bullet_NguoiTuyet", prefabs, TypeBulletEnemy.Bullet_NguoiTuyet, "BulletEnemy"));
		pool.prefabs.Add(EnemyBullet("Bullet_FireSamac", prefabs, TypeBulletEnemy.Bullet_Fire_Samac, "BulletEnemy_Fire"));

		MainButton mainButton = Add<MainButton>("MainButton", null);
		mainButton.nam_Phongto_Obj = cloakPrefab;
		mainButton.khien_Obj = shieldPrefab;
		// Starts empty; BuildMap adds a player for each 'P' in each level map.
		mainButton.list_TransPlayer = new List<Transform>();
		// Reset is a tk2dButton that sends Btn_Reset to the MainButton object, not a UIButton
		// callback.
		tk2dButton reset = Add<tk2dButton>("Reset", null);
		reset.targetObject = mainButton.gameObject;
		reset.messageName = "Btn_Reset";
		Button("Pause", null, mainButton.ButtonPause);
		Button("UseAoChoang", null, mainButton.Btn_Use_AoChoang);
		Button("UseKhien", null, mainButton.Btn_Use_Khien);
		// The four held buttons share one parent. MainScene hides Shoot whenever the bullet count
		// is not above zero.
		main.moveButton_Parent = Obj("MoveButtons", null);
		main.btn_PlayerLeft = Add<HoldButton>("Left", main.moveButton_Parent);
		main.btn_PlayerRight = Add<HoldButton>("Right", main.moveButton_Parent);
		main.btn_PlayerJump = Add<HoldButton>("Jump", main.moveButton_Parent);
		main.btn_PlayerShoot = Add<HoldButton>("Shoot", main.moveButton_Parent);
		main.lNumCoin = Label("CoinLabel", null);
		main.numCoinTweenScale = main.lNumCoin.gameObject.AddComponent<TweenScale>();
		main.lNumBullet = Label("BulletLabel", null);
		main.numBulletTweenScale = main.lNumBullet.gameObject.AddComponent<TweenScale>();
		// Both count tweens start disabled.
		main.numCoinTweenScale.enabled = main.numBulletTweenScale.enabled = false;
		main.lNumAoChoang = Label("AoChoangLabel", null);
		main.lNumKhien = Label("KhienLabel", null);
		main.lNumStar = Label("StarLabel", null);

		main.popupPause = Obj("PopupPause", null, active: false);
		PopupPause pause = main.popupPause.AddComponent<PopupPause>();
		Button("PauseResume", main.popupPause, pause.ButtonResume);
		Button("PauseRestart", main.popupPause, pause.ButtonRestart);
		Button("PauseHome", main.popupPause, pause.ButtonHome);

		main.popupWin = Obj("PopupWin", null, active: false);
		PopupWin win = main.popupWin.AddComponent<PopupWin>();
		// The win stars and the two messages below start inactive.
		win.star1 = Sprite("WinStar1", main.popupWin, "icon_star1", false);
		win.star2 = Sprite("WinStar2", main.popupWin, "icon_star1", false);
		win.star3 = Sprite("WinStar3", main.popupWin, "icon_star1", false);
		win.effectWin = Obj("WinEffect", main.popupWin);
		win.btnNext = Button("WinNext", main.popupWin, win.ButtonNext);
		win.lGetStars = Label("WinGetStars", main.popupWin, "Collect 48 stars to unlock level 17", false).gameObject;
		win.lMaster = Label("WinMaster", main.popupWin, "You are the master!", false).gameObject;
		Button("WinRestart", main.popupWin, win.ButtonRestart);
		Button("WinHome", main.popupWin, win.ButtonHome);

		main.popupLose = Obj("PopupLose", null, active: false);
		PopupLose lose = main.popupLose.AddComponent<PopupLose>();
		Button("LoseRestart", main.popupLose, lose.ButtonRestart);
		Button("LoseHome", main.popupLose, lose.ButtonHome);

		main.popupGiftBar = Obj("PopupGiftBar", null, active: false);
		GiftBar_Manager bar = main.popupGiftBar.AddComponent<GiftBar_Manager>();
		bar.lLengthRun = Label("GiftBarLength", main.popupGiftBar);
		bar.List_spriteDot = new List<UISprite>();
		// Ten dot sprites with empty names, kept in order.
		for (int i = 1; i <= 10; i++) bar.List_spriteDot.Add(Sprite("Dot" + i, main.popupGiftBar, "").GetComponent<UISprite>());
		// The full-bar button's collider goes to the bar, so the bar can block taps on it.
		GameObject fullBar = Button("GiftFullBar", main.popupGiftBar, bar.BtnGift_FullBar, true);
		bar.col_btnGiftFullBar = fullBar.GetComponent<BoxCollider>();
		bar.sGiftFullBar_Show = Sprite("GiftFullBarShow", fullBar, "gift_full", false);
		bar.sGiftFullBar_Hide = Sprite("GiftFullBarHide", fullBar, "gift_empty");
		bar.sTouch_BtnGiftFullBar_Show = Sprite("GiftFullBarTouch", fullBar, "touch", false);
		bar.panelGetGift = Obj("PanelGetGift", main.popupGiftBar, active: false);
		bar.btnGetGift = Button("GetGift", bar.panelGetGift, bar.BtnGetGift);
		bar.sTouch = Sprite("GetGiftTouch", bar.panelGetGift, "touch");
		bar.lNumItemAdd = Add<tk2dTextMesh>("GiftAmount", bar.panelGetGift, false);
		bar.effect = Obj("GiftEffect", bar.panelGetGift, active: false);
		bar.sKiem = Sprite("GiftBullets", bar.panelGetGift, "icon_dan", false);
		bar.sXu = Sprite("GiftCoins", bar.panelGetGift, "icon_coin", false);
		bar.sAochoang = Sprite("GiftAoChoang", bar.panelGetGift, "icon_aochoang", false);
		bar.sKhien = Sprite("GiftKhien", bar.panelGetGift, "icon_khien", false);
		// Four lists of five amounts each, one list per gift kind, for GiftBar_Manager to read.
		bar.numKiem_Get = new List<int> { 3, 4, 5, 6, 7 };
		bar.numXu_Get = new List<int> { 50, 100, 150, 200, 250 };
		bar.numAoChoang_Get = new List<int> { 1, 1, 2, 2, 3 };
		bar.numKhien_Get = new List<int> { 1, 1, 2, 2, 3 };

		GameObject box = Obj("GiftBox", null);
		Gift_Manager gift = box.AddComponent<Gift_Manager>();
		// The TV sits 4 above the box and is tapped through its tk2dButton and BoxCollider. Its
		// clip name makes the show command list it.
		GameObject tv = Obj("TV", box, 0, 4);
		gift.clickUnityads_btn = tv.AddComponent<tk2dButton>();
		tv.AddComponent<BoxCollider>();
		tv.AddComponent<tk2dSpriteAnimator>().clipName = "tivi_show";
		gift.sClick = Sprite("TVHint", box, "hand", false);
		gift.panel_BrickGift = Obj("GiftBricks", box, active: false);
		gift.listBrick_Obj = new List<GameObject>();
		for (int n = 1; n <= 3; n++)
		{
			// Three gift bricks at x -1.5, 0 and 1.5, y 2, inside a panel that starts inactive.
			// Each is numbered 1 to 3 and holds the Gift_Manager.
			GameObject brick = Brick("GiftBrick" + n, gift.panel_BrickGift, (n - 2) * 1.5f, 2, TypeBrickCoin.gift_brick, 0, "brick_gift");
			brick.AddComponent<tk2dSpriteAnimator>();
			Brick_Item_Controller controller = brick.GetComponent<Brick_Item_Controller>();
			controller.colorBroken = ColorBroken.gift;
			controller.number_BrickGift = n;
			controller.gift_ManagerScript = gift;
			gift.listBrick_Obj.Add(brick);
		}
		gift.listGift_Obj = new List<GameObject>();
		// Sprite names come from the lower-cased word, for example gift_giap; all four start
		// inactive.
		foreach (string name in new[] { "Giap", "Khien", "Dan", "Coin" })
			gift.listGift_Obj.Add(Sprite("GiftShow" + name, box, "gift_" + name.ToLower(), false));
		// BuildMap fills this with one position per level.
		gift.listPos_GiftPanel = new List<Transform>();

		main.list_Map = new List<GameObject>();
		// Seventeen maps in level order; MainScene.Start turns on only the one at curLevel - 1.
		for (int level = 1; level <= 17; level++)
			main.list_Map.Add(BuildMap(level, mainButton, gift));
	}

	/// <summary>
	/// Builds one level from the shared map text, one cell per character, into a holder that stays
	/// inactive until MainScene turns it on.
	/// </summary>
	static GameObject BuildMap(int level, MainButton mainButton, Gift_Manager gift)
	{
		GameObject mapObj = Obj("Map" + level, null, active: false);
		// Set by each 'G'; the last one read wins.
		Transform giftPos = null;
		// Length of the longest line, used to size the fall-out box.
		int width = 0;
		for (int row = 0; row < map.Length; row++)
		{
			// Rows are read from the last text line up, so the bottom line has y 0.5 and earlier
			// lines sit higher.
			string line = map[map.Length - 1 - row];
			width = System.Math.Max(width, line.Length);
			for (int col = 0; col < line.Length; col++)
			{
				// Cell centre: col 3, row 0 gives (3.5, 0.5).
				float x = col + 0.5f, y = row + 0.5f;
				// The chain below maps characters to pieces. Each letter of "etjwnmsrug" gives the
				// TypeEnemy at that position, so e is Enemy and g is Enemy_Ghost_Ham. Characters
				// not listed leave the cell empty. Players join MainButton's list in build order,
				// so entry n - 1 comes from level n only when every map has exactly one 'P'.
				char c = line[col];
				if (c == '=')
				{
					// A run of '=' becomes one ground box. For cols 3 to 6, x is (3 + 6 + 1) / 2 =
					// 5 and the width is 4, covering x 3 to 7; col then jumps to the run's end.
					int end = col;
					while (end + 1 < line.Length && line[end + 1] == '=') end++;
					Box("Ground", mapObj, (col + end + 1) / 2f, y, end - col + 1, 1, false).layer = GroundLayer;
					col = end;
				}
				else if (c == 'P') mainButton.list_TransPlayer.Add(Player(mapObj, x, y));
				else if (c == 'o') Item("Coin", mapObj, x, y, "Coin", false);
				else if (c == '*') Item("Star", mapObj, x, y, "Star", false);
				else if (c == 'a') Item("AoChoang", mapObj, x, y, "AoChoang", false);
				else if (c == 'f') Item("Hoa", mapObj, x, y, "Hoa", false);
				else if (c == 'k') Item("Khien", mapObj, x, y, "Khien", false);
				else if (c == 'B') Brick("Brick", mapObj, x, y, TypeBrickCoin.normal, 0, "brick");
				else if (c == 'b') Brick("Brick", mapObj, x, y, TypeBrickCoin.normal, 2, "brick");
				else if (c == 'C') Brick("BrickCoin", mapObj, x, y, TypeBrickCoin.brick_hoicham_coin, 3, "brick_coin");
				else if (c == 'M') Brick("BrickNam", mapObj, x, y, TypeBrickCoin.brick_nam, 0, "brick_item");
				else if (c == 'H') Brick("BrickHoa", mapObj, x, y, TypeBrickCoin.brick_hoa, 0, "brick_item");
				else if (c == 'Q') Brick("BrickCoinHoa", mapObj, x, y, TypeBrickCoin.brick_coin_hoa, 0, "brick_item");
				else if (c == 'S') Brick("BrickSao", mapObj, x, y, TypeBrickCoin.brick_sao, 0, "brick_item");
				else if ("etjwnmsrug".IndexOf(c) >= 0) Enemy(mapObj, (TypeEnemy)"etjwnmsrug".IndexOf(c), x, y);
				else if (c == 'h')
				{
					// A 0.8 trigger on the enemy layer, tagged HoaAnThit. Its EnemyHoaController
					// makes the show command list it as an enemy.
					GameObject flower = Box("EnemyHoa", mapObj, x, y, 0.8f, 0.8f, true, "HoaAnThit");
					flower.layer = EnemyLayer;
					flower.AddComponent<tk2dSpriteAnimator>();
					flower.AddComponent<EnemyHoaController>();
				}
				else if (c == '^') Box("Trap", mapObj, x, y - 0.25f, 0.8f, 0.5f, true, "Bay");
				else if (c == 'F')
				{
					// A pole 6 tall, centred 2.5 above the cell centre: for y 0.5 it spans 0 to 6,
					// from the cell's bottom up.
					Box("CotCo", mapObj, x, y + 2.5f, 0.4f, 6, true, "CotCo");
					// The flag sits 5 above the cell centre, with the level in its name, and uses
					// the ground layer only, not bricks.
					Obj("LaCoLevel" + level, mapObj, x, y + 5).AddComponent<CotCoControler>().layerGround = 1 << GroundLayer;
				}
				else if (c == 'G') giftPos = Obj("GiftPos", mapObj, x, y).transform;
			}
		}
		// Trigger box at y -3, 40 wider than the longest line: a width of 100 spans x -20 to 120.
		Box("DestroyOut", mapObj, width / 2f, -3, width + 40, 1, true, "DestroyOut");
		// A map with no 'G' gets a placeholder at x -100, so the list still has one entry per
		// level.
		gift.listPos_GiftPanel.Add(giftPos != null ? giftPos : Obj("GiftPos", mapObj, -100, 0).transform);
		return mapObj;
	}

	/// <summary>
	/// Every map piece goes through here: the tag, the BoxCollider2D size, and whether it is a
	/// trigger.
	/// </summary>
	static GameObject Box(string name, GameObject parent, float x, float y, float width, float height, bool trigger, string tag = "Untagged")
	{
		GameObject go = Obj(name, parent, x, y);
		go.tag = tag;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// A 1.2 by 1 trigger tagged with its kind.
	/// </summary>
	static GameObject Item(string name, GameObject parent, float x, float y, string tag, bool rises)
	{
		GameObject item = Box(name, parent, x, y, 1.2f, 1f, true, tag);
		if (rises) item.AddComponent<ItemIns_Controller>();
		return item;
	}

	static Transform EnemyBullet(string name, GameObject parent, TypeBulletEnemy type, string tag)
	{
		GameObject bullet = Box(name, parent, 0, 0, 0.3f, 0.3f, true, tag);
		BulletEnemy_Controller controller = bullet.AddComponent<BulletEnemy_Controller>();
		controller.typeBulletEnemy = type;
		// Ground and brick both delete the bullet.
		controller.deleteBullet = GroundMask;
		controller.animator_BulletFire = bullet.AddComponent<tk2dSpriteAnimator>();
		return bullet.transform;
	}

	/// <summary>
	/// A solid 1 by 1 box on the brick layer, tagged Brick, whose spent sprite is brick_spent. It
	/// takes the prefab references from the static fields.
	/// </summary>
	static GameObject Brick(string name, GameObject parent, float x, float y, TypeBrickCoin type, int coins, string spriteName)
	{
		GameObject brick = Box(name, parent, x, y, 1, 1, false, "Brick");
		brick.layer = BrickLayer;
		brick.AddComponent<tk2dSprite>().spriteName = spriteName;
		Brick_Item_Controller controller = brick.AddComponent<Brick_Item_Controller>();
		controller.typeBrickCoin = type;
		// Map bricks hold 0 coins for 'B', 2 for 'b' and 3 for 'C'.
		controller.numCoinInBrick = coins;
		controller.brick_hoicham_zero = "brick_spent";
		controller.nam_PhongtoObj = cloakPrefab;
		controller.sao_Obj = shieldPrefab;
		controller.hoa_gift_Obj = giftDanPrefab;
		controller.coin_gift_Obj = giftCoinPrefab;
		return brick;
	}

	static Transform Player(GameObject parent, float x, float y)
	{
		// A solid 0.6 by 1 box with a kinematic body, standing on both ground and brick through
		// the platform mask.
		GameObject player = Box("Player", parent, x, y, 0.6f, 1f, false, "Player");
		player.layer = PlayerLayer;
		player.AddComponent<Rigidbody2D>().isKinematic = true;
		player.AddComponent<tk2dSprite>();
		player.AddComponent<tk2dSpriteAnimator>();
		player.AddComponent<CharacterController2D>().platformMask = GroundMask;
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.jumpHeight = 1.2f;
		// The shield child starts inactive.
		controller.shieldObj = Obj("PlayerShield", player, active: false);
		return player.transform;
	}

	static void Enemy(GameObject parent, TypeEnemy type, float x, float y)
	{
		// The object name comes from the type; only Enemy2 gets the Enemy2 tag.
		GameObject enemy = Box(type.ToString(), parent, x, y, 0.9f, 0.9f, true, type == TypeEnemy.Enemy2 ? "Enemy2" : "Enemy");
		enemy.layer = EnemyLayer;
		GameObject head = Obj("EnemyHead", enemy);
		head.layer = EnemyLayer;
		head.tag = "head_enemy";
		// The head is a child edge across the top, at y 0.45 from -0.4 to 0.4, tagged head_enemy.
		// The body edge runs across the middle at y 0.
		head.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-0.4f, 0.45f), new Vector2(0.4f, 0.45f) };
		enemy.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-0.45f, 0), new Vector2(0.45f, 0) };
		enemy.AddComponent<MeshRenderer>();
		enemy.AddComponent<Rigidbody2D>().isKinematic = true;
		enemy.AddComponent<tk2dSpriteAnimator>();
		enemy.AddComponent<tk2dSprite>();
		enemy.AddComponent<CharacterController2D>().platformMask = GroundMask;
		EnemyController controller = enemy.AddComponent<EnemyController>();
		controller.typeEnemy = type;
		// False for Enemy3, Enemy4 and Enemy_NguoiTuyet, true for every other type.
		controller.enemyCanDoiHuong = type != TypeEnemy.Enemy3 && type != TypeEnemy.Enemy4 && type != TypeEnemy.Enemy_NguoiTuyet;
		controller.groundMask = GroundMask;
		controller.groundMaskBrick = GroundMask;
		controller.posEnemy3FlyMax = 4;
		// Range of y ± 1: an enemy on row 2, at y 2.5, gets 1.5 to 3.5.
		controller.posEnemy4Min = controller.posEnemyShootMin = y - 1;
		controller.posEnemy4Max = controller.posEnemyShootMax = y + 1;
	}
}
