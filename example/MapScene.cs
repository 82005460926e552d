/*
 * Builds the level-select map scene in code. Section makes one prefab holding fifteen level
 * buttons, and BuildMap places eight of these inside a scrolling background. BuildMap then adds
 * the coin and power bars, the map buttons, the title screen, the real-name form and the hidden
 * popups, wiring each to its manager's fields and handlers. Settings, Power and Store come from
 * the shared helpers, and StartUI and UIViewManager share the same Store popup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject Section(int s)
	{
		var r = Engine.Prefab("Section" + s);
		for (int k = 0; k < 15; k++)
		{
			// Level numbers continue from one section to the next: section 2 with k 0 gives level
			// 16, and section 8 with k 14 gives level 120.
			int n = (s - 1) * 15 + k + 1;
			var o = Obj("LevelObject" + n, r);
			// x runs from 100 to 2620 in steps of 180, and y alternates between -60 and 60, so the
			// buttons zigzag.
			o.transform.localPosition = new Vector3(100 + k * 180, k % 2 == 0 ? -60 : 60, 0);
			// The button is created without a handler because its CommonLevel does not exist yet.
			// The listener is added once that component has been filled in.
			var b = Btn("CommonLevel.OnClickLevel " + n, o, null);
			var t = Txt("LevelText", b);
			var star = Img("Star", o);
			var fp = Obj("FootPrint", o);
			var feet = new[] { Img("Foot1", fp), Img("Foot2", fp), Img("Foot3", fp) };
			var cl = o.AddComponent<CommonLevel>();
			cl.Level = n;
			cl.LevelBtn = b;
			cl.LevelText = t;
			cl.star = star;
			cl.FootPrint = fp;
			cl.Foot = feet;
			b.onClick.AddListener(cl.OnClickLevel);
		}
		return r;
	}

	static void BuildMap()
	{
		var c = Canvas("MapCanvas");
		var lg = Add<LevelGameManager>("LevelGameManager", c);
		var su = Add<StartUI>("StartUI", c);
		var vm = Add<UIViewManager>("UIViewManager", c);
		vm.OpenType = 1;

		var mo = Obj("MoveBg", c);
		var mb = mo.AddComponent<MoveBg>();
		mb.FarObject = Obj("Far", mo);
		mb.CloudObject = Obj("Cloud", mo);
		mb.MiddleObject = Obj("Middle", mo);
		mb.NearObject = Obj("Near", mo);
		// LevelGameManager and MoveBg share one LevelObject, and the current-level marker image
		// hangs under it.
		var lo = lg.LevelObject = mb.LevelObject = Obj("LevelObject", mo);
		mb.NowLevelImage = Img("NowLevelImage", lo, "Playing Objects/penguin1").gameObject;
		Anim(mb.NowLevelImage.transform);
		mb.Sections = Enumerable.Range(1, 8).Select(Section).ToArray();
		// Section i sits at x = 2800 * i, from 0 to 19600. This spacing is wider than the 2620
		// span of one section's buttons.
		mb.SectionsPosX = Enumerable.Range(0, 8).Select(i => i * 2800).ToArray();

		var cb = lg.UIcoinObject = Gui("CoinBar", c);
		su.coinCount = Txt("CoinCount", cb);
		// The lambda fixes the argument at 1, and the button name repeats that 1 so a click
		// command can find the button.
		Btn("UIViewManager.StoreClick 1", cb, () => vm.StoreClick(1));
		var pb = lg.UIpowerObject = Gui("PowerBar", c);
		su.powerCount = Txt("PowerCount", pb);
		su.PowerRecover = Txt("PowerRecover", pb);
		su.process = Img("PowerProcess", pb);
		Btn("UIViewManager.PowerClick 1", pb, () => vm.PowerClick(1));
		// Gui(Btn(...)) adds GAui to the button's own object rather than to a new child.
		lg.UIsettingButton = Gui(Btn("StartUI.SettingClick", c, su.SettingClick));
		var mbs = lg.UIphotoButton = Gui("MapButtons", c);
		Btn("StartUI.ReturnNowLevelClick", mbs, su.ReturnNowLevelClick);
		Btn("NorvaZoUtils.ShowLeaderBoard", mbs, () => NorvaZoUtils.Instance.ShowLeaderBoard());
		Btn("NorvaZoUtils.ShowAchievement", mbs, () => NorvaZoUtils.Instance.ShowAchievement());
		var ga = lg.UIGifyImage = Gui("GiftArea", c);
		su.GiftImageLight1 = Img("GiftLight1", ga);
		su.GiftImageLight2 = Img("GiftLight2", ga);
		su.GiftBtn = Btn("StartUI.GiftClick", ga, su.GiftClick);
		Anim(su.GiftBtn);
		su.GiftCD = Txt("GiftCD", ga);
		lg.GiftGuide = Img("GiftGuide", c).gameObject;
		Txt("GiftGuideText", lg.GiftGuide, "Guide: open the gift");
		lg.GiftGuide.SetActive(false);

		var title = lg.StartGameUI = Obj("TitleScreen", c, false);
		var sv = title.AddComponent<startGameView>();
		lg.startUIGrayBg = Gui("TitleGrayBg", title);
		sv.ice1 = Gui("Ice1", title);
		sv.ice2 = Gui("Ice2", title);
		sv.body = Gui("Body", title);
		Txt("Title", sv.body, "PeiPei Penguin Travel");
		lg.startUIGameBtn = Gui(Btn("LevelGameManager.startUIGameClick", title, lg.startUIGameClick));

		var rn = lg.SignInObject = Obj("RealNameForm", c, false);
		var rc = rn.AddComponent<RealNameController>();
		rc.m_name = Txt("RealName.name", rn);
		rc.m_phoneNumber = Txt("RealName.phone", rn);
		rc.m_identificationCard = Txt("RealName.id", rn);
		// The error messages for the name, phone and ID fields are set here at build time.
		rc.m_ErrorName = Txt("RealName.nameError", rn, "请输入2-6个汉字的姓名");
		rc.m_ErrorPhoneNumber = Txt("RealName.phoneError", rn, "请输入正确的手机号");
		rc.m_ErrorIdentificationCard = Txt("RealName.idError", rn, "请输入正确的身份证号");
		Btn("RealNameController.sureClick", rn, rc.sureClick);

		var lp = su.startGameUI = Obj("LevelPopup", c, false);
		var sl = lp.AddComponent<StartLevelManager>();
		su.GamePlayBg = Gui("GamePlayBg", lp);
		var gp = su.GamePlayUI = Gui("GamePlayUI", lp);
		sl.levelText = Txt("LevelText", gp);
		// StartUI and StartLevelManager share both the preview object and the conditions object.
		su.LevelObject = sl.LevelObject = Obj("LevelPreview", gp);
		su.conditionObjectList = sl.conditionObjectList = Obj("Conditions", gp);
		sl.GamePlayBtn = Btn("StartLevelManager.clickStartGame", gp, sl.clickStartGame);
		Anim(sl.GamePlayBtn);
		Btn("StartUI.closeStartUI", gp, su.closeStartUI);

		// The map variant of Settings starts active and keeps its rate button.
		su.SettingGameUI = Settings(c, false);
		vm.PowerGameUI = Power(c);
		su.StoreGameUI = vm.StoreGameUI = Store(c);

		var gr = su.GiftGameUI = Obj("GiftPopup", c, false);
		var gm = gr.AddComponent<GiftManager>();
		gm.GiftBg = Gui("GiftBg", gr);
		var gu = gm.GiftUI = Gui("GiftUI", gr);
		var cg = gm.ChooseGiftObject = Obj("ChooseGift", gu);
		// Each lambda gets its own k, so the three gift boxes pass 1, 2 and 3.
		gm.chooseBtn = Enumerable.Range(1, 3).Select(k => Gui(Btn("GiftManager.chooseClick " + k, cg, () => gm.chooseClick(k), "UI/GiftView/GiftBox1"))).ToArray();
		var gg = gm.GetGiftObject = Obj("GetGift", gu, false);
		gm.animationObject = Obj("GiftAnimation", gg);
		gm.GiftObject = Obj("GiftObject", gm.animationObject);
		gm.CountText = Txt("GiftCount", gm.animationObject);
		Btn("GiftManager.getGiftClick 1", gg, () => gm.getGiftClick(1));
		Btn("GiftManager.getGiftClick 2", gg, () => gm.getGiftClick(2));
		Btn("GiftManager.closeClick", gu, gm.closeClick);
		string[] award = { "Coin", "Power", "Skill1", "Skill2", "Skill3", "Skill4", "Skill5" };
		string[] icon = { "UI/coin", "UI/power", "UI/Skill/removeOne", "UI/Skill/removeSame", "UI/Skill/changeDirection", "UI/Skill/removeLine", "UI/Skill/removeBorder" };
		// award and icon are parallel arrays: entry i of both describes one prefab, such as
		// AwardCoin with UI/coin.
		gm.awardList = award.Select((a, i) => PrefabImg("Award" + a, icon[i])).ToArray();

		var rr = su.RateGameUI = Obj("RatePopup", c, false);
		var rm = rr.AddComponent<RateManager>();
		rm.RateBg = Gui("RateBg", rr);
		var ru = rm.RateUI = Gui("RateUI", rr);
		rm.rate_Object = ru.gameObject;
		// The five star buttons pass scores 1 to 5 to starClick.
		rm.Grade = Enumerable.Range(1, 5).Select(k => Btn("RateManager.starClick " + k, ru, () => rm.starClick(k), "UI/star1")).ToArray();
		rm.grayShader = new Material("gray");
		Btn("RateManager.rateClick", ru, rm.rateClick);
		rm.Close_btn = Btn("RateManager.closeClick", ru, rm.closeClick);

		var wr = su.WaitingUI = Obj("WaitingPopup", c, false);
		var wm = wr.AddComponent<WaitingManager>();
		wm.WaitingBg = Gui("WaitingBg", wr);
		wm.WaitingUI = Gui("WaitingUI", wr);
		Txt("WaitingText", wm.WaitingUI, "Coming soon");
		Btn("WaitingManager.closeClick", wm.WaitingUI, wm.closeClick);
	}
}
