/*
 * Holds the scene table and the helpers that every scene builder uses. Register ties four scene
 * names to their build methods, which the engine runs when that scene loads. The helpers create a
 * named object under a parent and add one component to it, such as a Text, an Image or a Button
 * with its handler. BuildStart makes the root-level services, and Settings, Power and Store build
 * popups that the map and game scenes share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Player.Start sets this before the Start scene builds, and BuildStart copies it into
	/// isAmazon.
	/// </summary>
	public static bool TapTap;

	public static void Register()
	{
		// Scenes get build indexes in the order they are added here, from Start at 0 to GameScene
		// at 3, which is what LoadScene by number uses.
		Engine.AddScene("Start", BuildStart);
		Engine.AddScene("LevelScene", BuildMap);
		Engine.AddScene("Load", BuildLoad);
		Engine.AddScene("GameScene", BuildGame);
	}

	/// <summary>
	/// Accepts a GameObject, or a Component whose object it returns. Anything else gives null.
	/// </summary>
	static GameObject Go(Object p) => p as GameObject ?? (p as Component)?.gameObject;

	public static GameObject Obj(string name, Object parent, bool active = true)
	{
		var o = new GameObject(name);
		// A false active flag is applied before parenting. A null parent leaves the object at the
		// root, and worldPositionStays false keeps its local values.
		if (!active) o.SetActive(false);
		if (parent) o.transform.SetParent(Go(parent).transform, false);
		return o;
	}

	static T Add<T>(string name, Object parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
	/// <summary>
	/// Returns null when the resource is missing or is not a Sprite.
	/// </summary>
	static Sprite Pic(string path) => Resources.Load(path, typeof(Sprite)) as Sprite;
	static GAui Gui(string name, Object parent) => Add<GAui>(name, parent);
	/// <summary>
	/// Adds GAui to an existing object instead of making a child.
	/// </summary>
	static GAui Gui(Component c) => c.gameObject.AddComponent<GAui>();
	static Animation Anim(Component c) => c.gameObject.AddComponent<Animation>();

	static Text Txt(string name, Object parent, string text = "")
	{
		var t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	static Image Img(string name, Object parent, string sprite = null)
	{
		var i = Add<Image>(name, parent);
		if (sprite != null) i.sprite = Pic(sprite);
		return i;
	}

	static Button Btn(string name, Object parent, UnityAction handler, string sprite = null)
	{
		// The button sits on an Image object, so it has an image that callers can read. A null
		// handler adds no listener.
		var b = Img(name, parent, sprite).gameObject.AddComponent<Button>();
		if (handler != null) b.onClick.AddListener(handler);
		return b;
	}

	static GameObject Canvas(string name)
	{
		var c = new GameObject(name);
		((RectTransform)c.transform).sizeDelta = new Vector2(640, 960);
		c.AddComponent<CanvasScaler>();
		c.AddComponent<CameraManager>();
		return c;
	}

	static GameObject PrefabImg(string name, string sprite)
	{
		var p = Engine.Prefab(name);
		p.AddComponent<Image>().sprite = Pic(sprite);
		return p;
	}

	/// <summary>
	/// Makes a mono clip at 44100 Hz with 44100 * seconds samples, so 0.2 s gives 8820 samples and
	/// 90 s gives 3969000.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

	static void BuildStart()
	{
		Obj("GetSetGameInfo", null).AddComponent<GetSetGameInfo>();
		Obj("LoadData", null).AddComponent<LoadData>();

		var so = Obj("SoundController", null);
		var sc = so.AddComponent<SoundController>();
		so.AddComponent<BgMusic>();
		sc.clickClip = Clip("click", 0.2f);
		sc.gameoverClip = Clip("gameover", 2);
		sc.gamewinClip = Clip("gamewin", 2);
		sc.soundtrackClip = Clip("soundtrack", 90);
		sc.audioSource = so.AddComponent<AudioSource>();
		// The first source is for sound effects and waits to be played. The second loops the
		// soundtrack from the start.
		sc.audioSource.playOnAwake = false;
		var music = sc.mainaudioSource = so.AddComponent<AudioSource>();
		music.clip = sc.soundtrackClip;
		music.loop = true;
		music.Play();

		var nz = Obj("NorvaZoUtils", null);
		var nu = nz.AddComponent<NorvaZoUtils>();
		nz.AddComponent<NativeShare>();
		nu.PACKAGE_NAME = "com.norvazo.peipei.penguin.travel";
		nu.APP_NAME = "PeiPei Penguin Travel";
		nu.isAmazon = TapTap;
		nu.androidAchievementIds = Enumerable.Range(1, 5).Select(i => "CgkIpenguin_achievement" + i).ToArray();
		nu.comingText = Txt("ComingText", nz, "Coming soon").gameObject;
		// The text is scaled to zero to hide it, and Player's listing skips zero-scale objects.
		nu.comingText.transform.localScale = Vector3.zero;

		Obj("IAPController", null).AddComponent<IAPController>();

		// The ads panel is a prefab, so scene loads keep it.
		var ads = Engine.Prefab("AdsPanel");
		var load = Img("LoadingImage", ads);
		var time = Txt("TimeText", ads);
		var black = Obj("BlackBg", ads).AddComponent<GUIAnim>();
		var ap = ads.AddComponent<AdsPanelController>();
		ap.LoadingImage = load;
		ap.TimeText = time;
		ap.img_BlackBg = black;
		Obj("ADSController", null).AddComponent<ADSController>().AdsPanel = ads;
	}

	static void BuildLoad()
	{
		var c = Canvas("LoadCanvas");
		var lm = Add<Loadmanager>("Loadmanager", c);
		Txt("LoadText", c, "Loading...");
		lm.process = Img("LoadProcess", c);
		lm.light = Img("LoadLight", c);
	}

	static GameObject Settings(GameObject c, bool game)
	{
		// The game copy starts hidden, and the map copy starts active.
		var r = Obj("SettingPopup", c, !game);
		var sm = r.AddComponent<SettingManager>();
		sm.SettingBg = Gui("SettingBg", r);
		var u = sm.SettingUI = Gui("SettingUI", r);
		sm.languageText = Txt("LanguageText", u);
		sm.musicImage = Btn("SettingManager.musicClick", u, sm.musicClick).image;
		sm.soundImage = Btn("SettingManager.soundClick", u, sm.soundClick).image;
		// StartUI.instance is read when the button is clicked, not when it is built.
		sm.RateBtn = Btn("StartUI.RateClick", u, () => StartUI.instance.RateClick());
		if (game)
		{
			sm.RateBtn.gameObject.SetActive(false);
			Btn("SettingManager.resetClick", u, sm.resetClick);
			Btn("SettingManager.exitClick", u, sm.exitClick);
		}
		Btn("SettingManager.moreGameClick", u, sm.moreGameClick);
		Btn("SettingManager.FBLike", u, sm.FBLike);
		Btn("SettingManager.ChangeLanguage", u, sm.ChangeLanguage);
		Btn("SettingManager.closeClick", u, sm.closeClick);
		var lo = sm.LanguageObject = Obj("LanguageObject", u, false);
		var cl = lo.AddComponent<ChangeLanguageManager>();
		foreach (var l in new[] { "English", "Chinese", "ChineseTraditional", "Japan", "Korea" })
			Btn("ChangeLanguageManager.changeLangeClick " + l, lo, () => cl.changeLangeClick(l));
		return r;
	}

	static GameObject Power(GameObject c)
	{
		var r = Obj("PowerPopup", c, false);
		var pm = r.AddComponent<PowerManager>();
		pm.PowerBg = Gui("PowerBg", r);
		var u = pm.PowerUI = Gui("PowerUI", r);
		pm.watchCount = Txt("PowerWatchCount", u);
		pm.CDTime = Txt("PowerCDTime", u);
		pm.freeBtn = Btn("PowerManager.FreePower", u, pm.FreePower);
		Btn("PowerManager.BuyPower", u, pm.BuyPower);
		Btn("PowerManager.closeClick", u, pm.closeClick);
		return r;
	}

	static GameObject Store(GameObject c)
	{
		var r = Obj("StorePopup", c, false);
		var sm = r.AddComponent<StoreManager>();
		sm.StoreBg = Gui("StoreBg", r);
		var u = sm.StoreUI = Gui("StoreUI", r);
		// The count is read from GlobalValue once at build time, so a count of 3 gives 3/10.
		sm.watchCount = Txt("StoreWatchCount", u, GlobalValue.watchCoinVideoCount + "/10");
		sm.CDTime = Txt("StoreCDTime", u);
		sm.freeBtn = Btn("StoreManager.FreeCoin", u, sm.FreeCoin);
		sm.ScrollView = Obj("ScrollView", u);
		sm.TapTap = Obj("TapTap", u);
		Txt("TapTapText", sm.TapTap, "TapTap");
		foreach (var p in new[] { sm.ScrollView, sm.TapTap })
			foreach (var n in new[] { 10, 55, 110, 220, 570 })
				Btn("StoreManager.buyCoin coin" + n, p, () => sm.buyCoin("coin" + n));
		Btn("StoreManager.closeClick", u, sm.closeClick);
		return r;
	}
}
