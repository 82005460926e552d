/*
 * Builds the game scene's objects in code. BuildGame creates the canvas and its managers, fills
 * their UI fields, wires each button to a handler and builds the hidden popups, using the shared
 * helpers in the other part of Scenes. Tile makes one prefab per ObjectType, and BuildGame stores
 * these prefabs in objectPrefabs in enum order. Each button is named after the handler it calls,
 * and Player's click command finds buttons by that name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Tile indexes this array by (int)ObjectType, so its nine entries must follow the enum's
	/// order, starting with Land.
	/// </summary>
	static readonly string[] tileSprites = { "Normal/up", "Normal/iceDown", "roadBlock/stone", "roadBlock/meteor", "roadBlock/monster", "roadBlock/cloud", "roadBlock/bomb", "roadBlock/transmit", "roadBlock/transmit2" };
	/// <summary>
	/// Holds the icon for skill slots 0 to 4, which BuildGame pairs with Skill1 to Skill5.
	/// </summary>
	static readonly string[] skillIcons = { "removeOne", "removeSame", "changeDirection", "removeLine", "removeBorder" };

	static void Collider(GameObject g, float size, string tag = null)
	{
		g.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		if (tag != null) g.tag = tag;
	}

	static GameObject Tile(ObjectType t)
	{
		var r = Engine.Prefab(t.ToString());
		// Land, Ice and Cloud are tagged Road, and Monster and Bomb take their own names as tags.
		// Both Transmit kinds (values at or above Transmit) are tagged TRANSMIT. Stone and Meteor
		// get no tag, so they also get no tagged child.
		string tag = t == ObjectType.Land || t == ObjectType.Ice || t == ObjectType.Cloud ? "Road"
			: t == ObjectType.Monster ? "Monster" : t == ObjectType.Bomb ? "Bomb" : t >= ObjectType.Transmit ? "TRANSMIT" : null;
		// The tag goes on a child object named after it, which has a small 0.5 collider. This is
		// separate from the 0.9 collider added to the tile itself.
		if (tag != null) Collider(Obj(tag, r), 0.5f, tag);
		var p = r.AddComponent<PlayingObject>();
		p.objectType = t;
		if (t == ObjectType.Monster)
		{
			// A monster's count starts at 3. Player.Cell reads this child named Text to show the
			// count on the board.
			Txt("Text", r, "3");
			p.monsterEye = new[] { Img("Eye", r).gameObject, Img("EyeHit", r).gameObject };
		}
		// Transmit tiles stop here, so they get no touch handler, no image and no full-size
		// collider.
		if (t >= ObjectType.Transmit) return r;
		r.AddComponent<PlayingObjectTouch>();
		r.AddComponent<Image>().sprite = Pic("Playing Objects/" + tileSprites[(int)t]);
		Collider(r, 0.9f);
		return r;
	}

	static void BuildGame()
	{
		var c = Canvas("Canvas");
		var um = Add<UIManager>("UIManager", c);
		var gm = Add<GameManager>("GameManager", c);

		var top = gm.UITopObject = Gui("UITop", c);
		um.LevelText = Txt("LevelText", top);
		um.moveCounts = Txt("Moves", top);
		um.ScoreScore = Txt("Score", top);
		um.stepProgress = Img("StepProgress", top);
		um.process = Img("StarProcess", top);
		// All three stars share this one material instance.
		var gray = new Material("gray");
		um.stars = Enumerable.Range(1, 3).Select(i => Img("Star" + i, top, "UI/star1")).ToArray();
		foreach (var s in um.stars) s.material = gray;
		um.PassCountObject = Obj("Conditions", top);
		Btn("UIManager.settingClick", top, um.settingClick);

		var bottom = gm.UIBottomObject = Gui("UIBottom", c);
		var sk = um.skillObject = Obj("Skills", bottom);
		var skm = sk.AddComponent<SkillManager>();
		// Index i in every skill array, in this handler list and in skillIcons refers to the same
		// slot.
		UnityAction[] skill = { um.Skill1, um.Skill2, um.Skill3, um.Skill4, um.Skill5 };
		skm.skillBtn = new Button[5];
		skm.skillCount = new Text[5];
		skm.addSkillImage = new Image[5];
		skm.skillPos = new Vector3[5];
		for (int i = 0; i < 5; i++)
		{
			var b = skm.skillBtn[i] = Btn("UIManager.Skill" + (i + 1), sk, skill[i], "UI/Skill/" + skillIcons[i]);
			// The slots sit 120 apart and are centred on zero, so x is -240, -120, 0, 120 and 240.
			// skillPos keeps each slot's starting position.
			b.transform.localPosition = skm.skillPos[i] = new Vector3(-240 + i * 120, 0, 0);
			skm.skillCount[i] = Txt("Skill" + (i + 1) + "Count", b);
			skm.addSkillImage[i] = Img("Skill" + (i + 1) + "Add", b);
		}

		gm.gameRoadFadeOut = Obj("GameRoadFadeOut", c);
		Add<ColumnManager>("ColumnManager", c);
		var pen = Obj("Penguin", c);
		// The penguin's tiny Player-tagged collider starts disabled, so the engine's overlap pass
		// ignores it until other code enables it.
		Collider(pen, 0.1f, "Player");
		pen.GetComponent<BoxCollider2D>().enabled = false;
		pen.AddComponent<PutPenguinObject>();
		Add<GameOperations>("GameOperations", c);
		Add<AIPlay>("AIPlay", c);
		var gp = Add<GamePrefabs>("GamePrefabs", c);
		gp.bombParticles = Engine.Prefab("BombParticles");
		gp.ExplosionParticles = Engine.Prefab("ExplosionParticles");
		gp.ExplosionParticles.AddComponent<AudioSource>();

		// Enum.GetValues returns the members sorted by value, here 0 to 8. So
		// objectPrefabs[(int)t] is the prefab for t, and the next line relies on this to find
		// Bomb.
		gm.objectPrefabs = Enum.GetValues<ObjectType>().Select(Tile).ToArray();
		gm.BombObjectPrefab = gm.objectPrefabs[(int)ObjectType.Bomb];
		gm.fishPrefab = PrefabImg("Fish", "Playing Objects/roadBlock/fish");
		gm.jellyPrefab = PrefabImg("Jelly", "Playing Objects/Jelly1");
		Img("Jelly2", gm.jellyPrefab, "Playing Objects/Jelly2");
		gm.penguinPrefab = PrefabImg("PenguinImage", "Playing Objects/penguin1");
		var mf = gm.meterorFlyPrefab = PrefabImg("MeteorFly", "Playing Objects/roadBlock/meteor");
		mf.AddComponent<MeteorObject>();
		Collider(mf, 0.9f);
		gm.ComboEffect = PrefabImg("ComboEffect", "Playing Objects/roadBlock/bomb");
		gm.jellyParticles = Engine.Prefab("JellyParticles");
		gm.EffectObject = Obj("Effects", c);
		gm.BounsObject = Obj("Bonus", c, false);
		Txt("BonusText", gm.BounsObject, "Bonus");

		// Of the seven slots, 1 and 6 hold the same pointer object and 3 to 5 hold the guide
		// pages, while 0 and 2 stay null.
		gm.guideView = new GameObject[7];
		gm.guideView[1] = gm.guideView[6] = Engine.Prefab("GuidePointer");
		Txt("GuideText", gm.guideView[1], "Guide: tap a tile");
		gm.guideView[1].AddComponent<Image>();
		for (int i = 3; i <= 5; i++)
		{
			var g = gm.guideView[i] = Engine.Prefab("GuidePage" + i);
			Txt("GuideText", g, "Guide page " + i + ": tap GuidePage" + i + "(Clone)");
			g.AddComponent<Image>();
			g.AddComponent<GuidePopup>();
		}
		gm.skillGuideView = Enumerable.Range(1, 5).Select(i =>
		{
			var g = Engine.Prefab("SkillGuide" + i);
			Txt("GuideText", g, "New skill: click UIManager.Skill" + i);
			return g;
		}).ToArray();

		// A full-size button serves as the skill-use backdrop. Clicking it calls CloseUseSkillBg,
		// and it starts hidden.
		var bg = Btn("UIManager.CloseUseSkillBg", c, um.CloseUseSkillBg);
		gm.skillExplain = Txt("SkillExplain", bg);
		gm.SkillBg = bg.gameObject;
		gm.SkillBg.SetActive(false);

		var po = um.PassObject = Obj("PassPopup", c, false);
		// Clip makes a two-second silent clip, so the popup's sound has a length without needing a
		// data file.
		po.AddComponent<AudioSource>().clip = Clip("pass", 2);
		var pm = po.AddComponent<PassManager>();
		pm.SettingBg = Gui("PassBg", po);
		var pu = pm.SettingUI = Gui("PassUI", po);
		pm.LevelText = Txt("PassLevel", pu);
		pm.Stars = Enumerable.Range(1, 3).Select(i => Gui(Img("PassStar" + i, pu, "UI/star1"))).ToArray();
		pm.starLight = Enumerable.Range(1, 3).Select(i => Img("StarLight" + i, pu, "UI/star" + i)).ToArray();
		var pb = pm.btnObject = Gui("PassButtons", pu);
		pm.nextBtn = Btn("UIManager.clickNextLevel", pb, um.clickNextLevel);
		pm.returnBtn = Btn("UIManager.closeScene", pb, um.closeScene);
		pm.ShareBtn = Btn("PassManager.share", pb, pm.share);
		foreach (var b in new[] { pm.nextBtn, pm.returnBtn, pm.ShareBtn }) Anim(b);

		var d = um.DefeatedObject = Obj("DefeatPopup", c, false);
		d.AddComponent<AudioSource>().clip = Clip("defeat", 2);
		um.DefeatedGrayBg = Gui("DefeatBg", d);
		var dv = um.DefeatedView = Gui("DefeatUI", d);
		Txt("DefeatText", dv, "Out of moves");
		Btn("UIManager.getMoreSteps", dv, um.getMoreSteps);
		Btn("UIManager.clickReset", dv, um.clickReset);
		Btn("UIManager.closeScene", dv, um.closeScene);

		// The game variant of Settings starts hidden, hides its rate button and adds reset and
		// exit buttons.
		um.SettingObject = Settings(c, true);

		var pc = um.PowerAndCoinObject = Obj("PowerAndCoin", c, false);
		um.UIcoinObject = Gui("CoinBar", pc);
		um.coinCount = Txt("CoinCount", um.UIcoinObject);
		um.UIpowerObject = Gui("PowerBar", pc);
		um.powerCount = Txt("PowerCount", um.UIpowerObject);

		var bs = um.buySkillObject = Obj("BuySkillPopup", c, false);
		var bm = bs.AddComponent<BuySkillManager>();
		bm.buySkillGrayBG = Gui("BuySkillBg", bs);
		var bv = bm.buySkillView = Gui("BuySkillUI", bs);
		bm.skillIcon = Img("SkillIcon", bv);
		bm.skillName = Txt("SkillName", bv);
		bm.costText = Txt("SkillCost", bv);
		bm.buyBtn = Btn("BuySkillManager.buySkillClick", bv, bm.buySkillClick);
		Btn("BuySkillManager.closeClick", bv, bm.closeClick);

		var vm = Add<UIViewManager>("UIViewManager", c);
		// OpenType is set to 2 here and to 1 in BuildMap.
		vm.OpenType = 2;
		vm.PowerGameUI = Power(c);
		vm.StoreGameUI = Store(c);
		gm.guideObject = Obj("Guide", c);
	}
}
