/*
 * Builds each pop-up, small effect component and UI mesh modifier on a booted game, steps frames,
 * and reads back positions, texts, vertices or the GUI calls that EngineHost records. near
 * compares vectors with Vector3 ==, which tolerates a tiny difference, and prints both values on
 * failure. quad and stream feed the outline effects a 100 by 20 rectangle made of two triangles,
 * and read their output back as a flat list of six vertices per copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Xunit;

/// <summary>The reward pop-up and its flying icons, the chest, the tips (level-up, rate, cloud), the text effects and the small controls.</summary>
public class EffectsTests
{
	static void near(Vector3 expected, Vector3 actual)
	{
		Assert.True(expected == actual, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void RewardPopupCountsUpAndFliesTheIconsAlongTheCurve()
	{
		TestGame.boot();
		GetResControl res = ActivityScene.rewardPopup();
		int huds = 0;
		MarketControl._FuncWithNoArgs onHud = () => huds++;
		MarketControl.updateHUD += onHud;
		// The pop-up gets two items, 500 of item 0 with a third value of 3 and 10 of item 1, and
		// opens with its backdrop at alpha 170.
		res.setDate(new int[][] { new int[] { 0, 500, 3 }, new int[] { 1, 10 } });
		Assert.True(MarketControl.instance.p_getres.activeSelf);
		Assert.Equal(170, ((Color32)res.cg.color).a);

		// The gold's copies leave its icon one frame apart and each follows its own Bezier to the counter.
		Transform layer = MarketControl.instance.p_getres.transform.parent;
		Transform copy = null;
		// The first copy of the gold icon appears within 3 s; by then the counters already read
		// their final amounts.
		Assert.True(EngineHost.RunUntil(() => (copy = layer.Find("eff_0(Clone)")) != null, 3f));
		Assert.Equal("x 500", res.t_item[0].text);
		Assert.Equal("x 10", res.t_item[1].text);
		var path = new List<Vector3>();
		// Records the copy's position every frame until it is destroyed.
		EngineHost.RunUntil(() => { if (!copy) return true; path.Add(copy.position); return false; }, 3f);
		Vector3 p0 = res.i_item[0].transform.position, p3 = res.tr_item[0].position;
		near(p0, path[0]);
		near(p3, path[path.Count - 1]);
		// The curve's control point, recovered from its middle (t = 0.5), lies in the range drawn for it.
		Vector3 p1 = (path[path.Count - 26] - (p0 + p3) * 0.125f) / 0.375f;
		Assert.InRange(p1.x, -3f, 3f);
		Assert.InRange(p1.y, -8f, 3f);
		Bezier curve = new Bezier(p0, p1, Vector3.zero, p3);
		// The last sample is t = 1 and each earlier one 0.02 less, so 51 samples run from t = 0 to
		// 1, and every sample must lie on the curve.
		for (int i = 0; i < path.Count; i++) near(curve.GetPointAtTime((50 - (path.Count - 1 - i)) * 0.02f), path[i]);

		// When the pop-up closes, updateHUD has fired exactly once and both icon copies are gone.
		Assert.True(EngineHost.RunUntil(() => !MarketControl.instance.p_getres.activeSelf, 10f));
		MarketControl.updateHUD -= onHud;
		Assert.Equal(1, huds);
		Assert.Null(layer.Find("eff_0(Clone)"));
		Assert.Null(layer.Find("eff_1(Clone)"));
		Assert.False(res.i_item[0].activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ChestOpensOnItsSpineEventThenShowsTheRewards()
	{
		TestGame.boot();
		GetResControl res = ActivityScene.rewardPopup();
		// The chest carries one item, 20 of item 1, and shows its Spine box first.
		res.getBoxRewards(new int[][] { new int[] { 1, 20, 0 } });
		Assert.True(res.spine_box.gameObject.activeSelf);
		// After 50 frames the chest is still shut and the item hidden. The next 20 frames pass the
		// end of the one-second open animation, whose event shows the open effect and the item.
		EngineHost.RunFrames(50);
		Assert.False(res.eff_boxOpen.activeSelf);
		Assert.False(res.i_item[1].activeSelf);
		// The "open" animation lasts a second; its event opens the chest.
		EngineHost.RunFrames(20);
		Assert.True(res.eff_boxOpen.activeSelf);
		Assert.True(res.i_item[1].activeSelf);
		Assert.True(EngineHost.RunUntil(() => !MarketControl.instance.p_getres.activeSelf, 10f));
		Assert.Equal("x 20", res.t_item[1].text);
		Assert.False(res.spine_box.gameObject.activeSelf);
		Assert.False(res.eff_boxOpen.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void ClosingTheLevelUpPanelPaysTheLevelsReward()
	{
		TestGame.boot();
		TipsManager tips = TipsManager.instance;
		// 100 experience reaches the level whose reward is row 1, and 70 frames later the level-up
		// panel is up.
		GameBean.addPlayerExp(100);
		EngineHost.RunFrames(70);
		Assert.True(tips.p_levelup.activeSelf);
		int gold = GameBean.playerGolds, gems = GameBean.playerGems;

		// Closing pays that row's gold and gems, saves the gold to PlayerPrefs and clears the
		// new-shop picture.
		tips.closeLevelUp();
		Assert.Equal(gold + GameData.playerlvData.gold[1], GameBean.playerGolds);
		Assert.Equal(gems + GameData.playerlvData.gem[1], GameBean.playerGems);
		Assert.Equal(GameBean.playerGolds, PlayerPrefs.GetInt("playerGolds"));
		Assert.False(tips.p_levelup.activeSelf);
		Assert.Null(tips.newShopPic.sprite);
	}

	[Fact]
	public void BackKeyClosesTheLevelUpPanelAndPaysOnce()
	{
		TestGame.boot();
		GameBean.addPlayerExp(100);
		EngineHost.RunFrames(70);
		int gold = GameBean.playerGolds;
		// The first Escape closes the panel and pays; the second finds the panel closed and pays
		// nothing more.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.False(TipsManager.instance.p_levelup.activeSelf);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.Equal(gold + GameData.playerlvData.gold[1], GameBean.playerGolds);
	}

	[Fact]
	public void RatePromptAsksAgainAfterSomeLevels()
	{
		TestGame.boot();
		TipsManager tips = TipsManager.instance;
		tips.show5XingPingJia();
		Assert.True(tips.p_pingjia.activeSelf);
		// A zero count means no wait is running, so closing draws a new wait of 3 to 5 levels.
		GameBean.rate_playLevelCount = 0;
		tips.close5XingPingJia();
		Assert.False(tips.p_pingjia.activeSelf);
		Assert.InRange(GameBean.rate_playLevelCount, 3, 5);

		// "Later" waits longer.
		tips.show5XingPingJia();
		GameBean.rate_playLevelCount = 0;
		// Choosing "later" draws 6 to 10 levels.
		tips.xiaci5Pingjia();
		Assert.InRange(GameBean.rate_playLevelCount, 6, 10);

		// A count still running is kept.
		GameBean.rate_playLevelCount = 2;
		tips.show5XingPingJia();
		tips.close5XingPingJia();
		Assert.Equal(2, GameBean.rate_playLevelCount);
	}

	[Fact]
	public void RatingOutsideTheGoogleBuildOpensTheStoreWithoutReward()
	{
		TestGame.boot();
		int gems = GameBean.playerGems;
		TipsManager.instance.show5XingPingJia();
		// In this build the rate button pays no gems and leaves isRateGame at 0.
		TipsManager.instance.clickPingjia();
		EngineHost.RunFrames(120);
		Assert.Equal(gems, GameBean.playerGems);
		Assert.Equal(0, GameBean.isRateGame);
	}

	[Fact]
	public void CloudCoversTheSwitchToTheShopScreen()
	{
		TestGame.boot();
		var scenes = new List<string>();
		SceneManager.sceneLoaded += (s, m) => scenes.Add(s.name + " " + m);
		TipsManager.instance.showCloud();
		GameObject cloud = TipsManager.instance.p_cloud;
		Assert.True(cloud.activeSelf);
		// The cloud animation's events: covered, then gone.
		cloud.GetComponent<CloudControl>().isMoveDone();
		Assert.Empty(scenes);
		EngineHost.RunFrames(2);
		Assert.Equal(new[] { "ShopInforHUD Additive" }, scenes.ToArray());
		Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
		cloud.GetComponent<CloudControl>().disableGameObject();
		Assert.False(cloud.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	static VertexHelper quad()
	{
		VertexHelper vh = new VertexHelper();
		Vector3[] corners = { new Vector3(-50, -10, 0), new Vector3(-50, 10, 0), new Vector3(50, 10, 0), new Vector3(50, -10, 0) };
		foreach (Vector3 c in corners) vh.AddVert(new UIVertex { position = c, color = new Color32(255, 255, 255, 255) });
		vh.AddTriangle(0, 1, 2);
		vh.AddTriangle(2, 3, 0);
		return vh;
	}

	static List<UIVertex> stream(VertexHelper vh)
	{
		var list = new List<UIVertex>();
		vh.GetUIVertexStream(list);
		return list;
	}

	[Fact]
	public void Outline8DrawsEightOffsetCopiesUnderTheText()
	{
		TestGame.boot();
		Text text = GameBoot.make<Text>(null, "label");
		Outline8 outline = text.gameObject.AddComponent<Outline8>();
		outline.effectDistance = new Vector2(2, -3);
		outline.effectColor = new Color(1, 0, 0, 0.5f);
		VertexHelper vh = quad();
		List<UIVertex> original = stream(vh);
		outline.ModifyMesh(vh);
		List<UIVertex> verts = stream(vh);
		// Eight offset copies plus the original give 9 times the six vertices.
		Assert.Equal(original.Count * 9, verts.Count);
		int block = 0;
		// Copies come in x-major order from -1 to 1, skipping the centre. Each is shifted by the
		// distance times its direction (x = -1, y = 1 gives (-2, -3)) and coloured with alpha 0.5,
		// stored as 128.
		for (int x = -1; x <= 1; x++)
			for (int y = -1; y <= 1; y++)
			{
				if (x == 0 && y == 0) continue;
				for (int i = 0; i < 6; i++)
				{
					UIVertex v = verts[block * 6 + i];
					near(original[i].position + new Vector3(2 * x, -3 * y, 0), v.position);
					Assert.Equal(new byte[] { 255, 0, 0, 128 }, new[] { v.color.r, v.color.g, v.color.b, v.color.a });
				}
				block++;
			}
		// The text itself comes last, on top, untouched.
		for (int i = 0; i < 6; i++)
		{
			// Block 8, vertices 48 to 53, is the unchanged text, its green channel still 255.
			near(original[i].position, verts[48 + i].position);
			Assert.Equal(255, verts[48 + i].color.g);
		}

		// Switched off, the outline leaves the mesh alone.
		outline.enabled = false;
		VertexHelper plain = quad();
		outline.ModifyMesh(plain);
		Assert.Equal(6, stream(plain).Count);
	}

	[Fact]
	public void CircleOutlineDrawsItsRingsOfCopies()
	{
		TestGame.boot();
		Text text = GameBoot.make<Text>(null, "label");
		CircleOutline outline = text.gameObject.AddComponent<CircleOutline>();
		outline.effectDistance = new Vector2(4, -2);
		VertexHelper vh = quad();
		List<UIVertex> original = stream(vh);
		outline.ModifyMesh(vh);
		List<UIVertex> verts = stream(vh);
		// Two rings of 4 and 6 copies, then the text.
		Assert.Equal(original.Count * 11, verts.Count);
		var offsets = new List<Vector3>();
		// The inner ring uses half the distance, (2, -1), at 45°, 135°, 225° and 315°; the outer
		// ring uses the full (4, -2) every 60° from 0°.
		float q = Mathf.PI / 4;
		for (int j = 0; j < 4; j++) offsets.Add(new Vector3(2 * Mathf.Cos(q + j * 2 * q), -1 * Mathf.Sin(q + j * 2 * q), 0));
		for (int j = 0; j < 6; j++) offsets.Add(new Vector3(4 * Mathf.Cos(j * Mathf.PI / 3), -2 * Mathf.Sin(j * Mathf.PI / 3), 0));
		for (int b = 0; b < 10; b++)
			for (int i = 0; i < 6; i++) near(original[i].position + offsets[b], verts[b * 6 + i].position);
		// Block 10, vertices 60 to 65, is the text.
		for (int i = 0; i < 6; i++) near(original[i].position, verts[60 + i].position);
	}

	[Fact]
	public void WideScreensShrinkTheObjectOnce()
	{
		TestGame.boot();
		EngineHost.screenWidth = 2340;
		// 2340 by 1080 is wider than 16:9.
		EngineHost.screenHeight = 1080;
		GameObject wide = GameBoot.obj(null, "wide", false);
		wide.transform.localScale = new Vector3(2, 2, 1);
		Animation anim = wide.AddComponent<Animation>();
		wide.AddComponent<UIObjectScaleController>();
		wide.SetActive(true);
		// The component disables the object's Animation. Two frames later the scale is multiplied
		// by 0.8 on every axis: 2 becomes 1.6 and the z of 1 becomes 0.8.
		Assert.False(anim.enabled);
		EngineHost.RunFrames(2);
		near(new Vector3(1.6f, 1.6f, 0.8f), wide.transform.localScale);

		// 16:9 keeps its size.
		EngineHost.screenWidth = 1920;
		GameObject normal = GameBoot.obj(null, "normal");
		normal.AddComponent<UIObjectScaleController>();
		EngineHost.RunFrame();
		near(Vector3.one, normal.transform.localScale);
	}

	[Fact]
	public void LanguageExtensionsFollowTheGamesLanguage()
	{
		TestGame.boot();
		GameBean.gameLanguage = 0;
		Text text = GameBoot.make<Text>(null, "title");
		MyTextLanguageExtension t = text.gameObject.AddComponent<MyTextLanguageExtension>();
		t.str_cn = "开始";
		t.str_en = "Start";
		Image image = GameBoot.make<Image>(null, "logo");
		MyImageLanguageExtension i = image.gameObject.AddComponent<MyImageLanguageExtension>();
		i.spx_cn = new Sprite("logo_cn");
		i.spx_en = new Sprite("logo_en");
		SkeletonGraphic spine = GameBoot.make<SkeletonGraphic>(null, "banner");
		spine.initialSkinName = "default";
		spine.gameObject.AddComponent<MySpineLanguageExtension>();
		// After one frame each extension has applied language 0: the Chinese string and sprite,
		// and the Spine skin cn, with initialSkinName cleared.
		EngineHost.RunFrame();
		Assert.Equal("开始", text.text);
		Assert.Same(i.spx_cn, image.sprite);
		Assert.Equal("cn", spine.Skeleton.Skin.Name);
		Assert.Equal("", spine.initialSkinName);

		// The setting's language switch raises MarketControl.updateHUD.
		GameBean.gameLanguage = 1;
		// updateUI switches all three to English, the Spine skin included.
		MarketControl.updateUI();
		Assert.Equal("Start", text.text);
		Assert.Equal("Start", t.getStr());
		Assert.Same(i.spx_en, image.sprite);
		Assert.Equal("en", spine.Skeleton.Skin.Name);

		// Destroyed, they leave the event.
		UnityEngine.Object.Destroy(text.gameObject);
		EngineHost.RunFrame();
		MarketControl.updateUI();
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void TextExtensionWithoutATextRemovesItself()
	{
		TestGame.boot();
		GameObject go = GameBoot.obj(null, "plain");
		go.AddComponent<MyTextLanguageExtension>();
		// With no Text on its object, the extension removes itself within two frames, and a later
		// updateUI still throws nothing.
		EngineHost.RunFrames(2);
		Assert.Null(go.GetComponent<MyTextLanguageExtension>());
		MarketControl.updateUI();
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void CrashViewerListsReportsToLogOrRemove()
	{
		TestGame.boot();
		CrashReport first = new CrashReport(new DateTime(2019, 6, 5, 10, 0, 0), "NullReferenceException: first");
		CrashReport second = new CrashReport(new DateTime(2019, 6, 6, 11, 0, 0), "IndexOutOfRangeException: second");
		EngineHost.crashReports.Add(first);
		EngineHost.crashReports.Add(second);
		GameBoot.make<Crashes>(null, "Crashes");
		// Crashes draws one label, then for each report a horizontal row of its time, Log and
		// Remove, and EngineHost.gui records every call.
		EngineHost.RunFrame();
		Assert.Equal(new[] {
			"Label Crash reports:",
			"BeginHorizontal", "Label Crash: " + first.time, "Button Log", "Button Remove", "EndHorizontal",
			"BeginHorizontal", "Label Crash: " + second.time, "Button Log", "Button Remove", "EndHorizontal" }, EngineHost.gui.ToArray());

		// guiClick counts buttons from 0 in drawing order: 0 is the first Log, 1 the first Remove,
		// 2 the second Log.
		EngineHost.guiClick = 2;	// the second report's Log
		EngineHost.RunFrame();
		Assert.Contains(second.text, EngineHost.log);
		Assert.DoesNotContain(first.text, EngineHost.log);

		EngineHost.guiClick = 1;	// the first report's Remove
		EngineHost.RunFrame();
		// Remove drops the report from CrashReport.reports. The next frame draws one label and a
		// single row of five calls, 6 in all.
		Assert.Equal(new[] { second }, CrashReport.reports);
		EngineHost.RunFrame();
		Assert.Equal(6, EngineHost.gui.Count);
	}

	[Fact]
	public void AutoCloseHidesItsObjectAfterTwoSecondsOnce()
	{
		TestGame.boot();
		GameObject tip = GameBoot.obj(null, "tip");
		tip.AddComponent<AutoCloseGameObject>();
		// At 110 frames the object is still up and at 130 it is hidden. Shown again, it stays up
		// for 200 frames, so the close happens only once.
		EngineHost.RunFrames(110);
		Assert.True(tip.activeSelf);
		EngineHost.RunFrames(20);
		Assert.False(tip.activeSelf);
		tip.SetActive(true);
		EngineHost.RunFrames(200);
		Assert.True(tip.activeSelf);
	}

	[Fact]
	public void EffectDestroysItselfAfterItsTimeOrWhenHidden()
	{
		TestGame.boot();
		GameObject eff = GameBoot.obj(null, "eff");
		// eff lives 0.5 s; hidden keeps its default time but is destroyed the frame after it is
		// deactivated.
		eff.AddComponent<DestroyEff>().time = 0.5f;
		GameObject hidden = GameBoot.obj(null, "hidden");
		hidden.AddComponent<DestroyEff>();
		EngineHost.RunFrame();
		hidden.SetActive(false);
		EngineHost.RunFrame();
		Assert.True(hidden == null);
		Assert.True(eff != null);
		// After 32 frames in all, eff has passed its half second and is gone.
		EngineHost.RunFrames(30);
		Assert.True(eff == null);
	}

	[Fact]
	public void DeductedGoldRisesFadesAndGoes()
	{
		TestGame.boot();
		DeductGoldControl pb = LevelScene.prefab("pb_t_deductGold").AddComponent<DeductGoldControl>();
		pb.t_num = GameBoot.make<Text>(pb.transform, "t_num");
		TipsManager.instance.pb_t_deductGold = pb.gameObject;
		// The copy is made under TipsManager at the given position, with its own Text showing -30.
		TipsManager.instance.create_t_deductGold(30, new Vector3(1, 2, 0));
		Transform copy = TipsManager.instance.transform.Find("pb_t_deductGold(Clone)");
		Text num = copy.GetComponent<DeductGoldControl>().t_num;
		Assert.NotSame(pb.t_num, num);
		Assert.Equal("-30", num.text);
		near(new Vector3(1, 2, 0), copy.position);
		// After 62 frames the text has risen to y = 80 and is partly faded; 110 frames later the
		// copy is destroyed.
		EngineHost.RunFrames(62);
		Assert.Equal(80f, num.rectTransform.anchoredPosition.y, 3);
		Assert.InRange(num.color.a, 0.01f, 0.99f);
		EngineHost.RunFrames(110);
		Assert.True(copy == null);
		Assert.Empty(EngineHost.exceptions);
	}
}
