using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The main GUI as its prefab gives it, built in code: sWin (left asleep: the window scripts its Awake starts are
// other jobs') with 28 blank windows under an active root, the ticker and the level-up window.
static class Hud
{
	public const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	public static GameObject[] windows;

	public static void Set(object o, string field, object value)
	{
		(o as Type ?? o.GetType()).GetField(field, All).SetValue(o is Type ? null : o, value);
	}

	public static object Get(object o, string field)
	{
		return (o as Type ?? o.GetType()).GetField(field, All).GetValue(o is Type ? null : o);
	}

	// Fills the empty serialized scene references of c (and arrays of empty slots) with blank children; arrays get n entries.
	public static T Blank<T>(T c, int n) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				object v = f.GetValue(c);
				if ((v is Array x ? x.Length > 0 && x.GetValue(0) != null : v as UnityEngine.Object != null) || e.IsAbstract || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e)) continue;
				Array a = Array.CreateInstance(e, f.FieldType.IsArray ? n : 1);
				for (int i = 0; i < a.Length; i++)
				{
					GameObject g = new GameObject(f.Name + i);
					g.transform.parent = c.transform;
					a.SetValue(e == typeof(GameObject) ? g : e == typeof(Transform) ? g.transform : (object)g.AddComponent(e), i);
				}
				f.SetValue(c, f.FieldType.IsArray ? a : a.GetValue(0));
			}
		return c;
	}

	public static sWin Open()
	{
		TestWorld.Begin();
		GameObject gui = new GameObject("MainGUI");
		gui.active = false;
		sWin.use = Blank(gui.AddComponent<sWin>(), 16);
		Set(sWin.use, "levelNewRank", new float[] { 0, 100, 300, 600 });
		Set(sWin.use, "buttonsDownPanel", new MyStructures.useNGUI.listButtons_type0());
		Type windowType = typeof(sWin).GetNestedType("StructSystems", BindingFlags.NonPublic);
		Array list = Array.CreateInstance(windowType, 28);
		windows = new GameObject[28];
		Transform root = new GameObject("Windows").transform;
		for (int i = 0; i < 28; i++)
		{
			windows[i] = new GameObject("Window" + i);
			windows[i].transform.parent = root;
			windows[i].active = false;
			list.SetValue(Activator.CreateInstance(windowType, true), i);
			Set(list.GetValue(i), "myParent", windows[i]);
		}
		Set(sWin.use, "myWindowGameProcessing", list);
		Set(sWin.use, "CountPanel", 28);
		BrameroSpeak ticker = Blank(new GameObject("Ticker").AddComponent<BrameroSpeak>(), 3);
		ticker.StartInit();
		mLevelInfo level = Blank(windows[16].AddComponent<mLevelInfo>(), 8);
		level.StartInit();
		Player.Clear();
		return sWin.use;
	}

	public static void Close()
	{
		sWin.ShowWindow = false;
		DragCamera.ShowWindow = false;
		mLevelInfo.indexCurrentRank = 0;
		Player.Level = 1;
		Set(typeof(Player), "resourcesPlayer", new InfoPlayer());
	}
}

public class HudTests
{
	[Fact]
	public void ExpRaisesTheLevelAndOpensTheLevelUpWindow()
	{
		sWin gui = Hud.Open();
		int stars = mSkills.CountStar;
		Player.Money = 1234567;
		Assert.Equal("1 234 567", ((UILabel)Hud.Get(gui, "myMoneyTxt")).text);
		Player.Exp = 150;
		Assert.False(sWin.isActivePanel(16));
		Player.Exp = 350;
		Assert.Equal(2, Player.Level);
		Assert.EndsWith(" 2", ((UILabel)Hud.Get(gui, "myLevelTxt")).text);
		Assert.Equal(50f / 300f, ((UISlider)Hud.Get(gui, "indicatorLevel")).sliderValue, 4);
		Assert.True(sWin.isActivePanel(16) && sWin.ShowWindow);
		Assert.Equal("2", ((UILabel[])Hud.Get(Hud.windows[16].GetComponent<mLevelInfo>(), "localizeTxt"))[6].text);
		Assert.Equal(stars + 1, mSkills.CountStar);
		Hud.Close();
	}

	[Fact]
	public void WindowOpenedOverAnotherWaitsOnceAndOpensWhenItCloses()
	{
		Hud.Open();
		sWin.ActivatedPanel(7);
		sWin.ActivatedPanel(5);
		sWin.ActivatedPanel(5);
		Assert.True(Hud.windows[7].active && !Hud.windows[5].active);
		sWin.DisablePanel(7);
		Assert.True(Hud.windows[5].active && sWin.ShowWindow && !Hud.windows[7].active);
		sWin.DisablePanel(5);
		Assert.False(sWin.atLeastOneShow || sWin.ShowWindow || DragCamera.ShowWindow);
		Hud.Close();
	}

	[Fact]
	public void TickerShowsABurstOnceAfterTheFirstMessageFadesThenSleeps()
	{
		Hud.Open();
		EngineDriver.DeltaTime = 0.1f;
		EngineDriver.Frames(5);
		BrameroSpeak speak = (BrameroSpeak)Hud.Get(typeof(BrameroSpeak), "use");
		GameObject ticker = speak.gameObject;
		UILabel[] labels = speak.arLabels;
		Assert.False(ticker.active);
		BrameroSpeak.ShowMessage("a");
		BrameroSpeak.ShowMessage("b");
		BrameroSpeak.ShowMessage("b");
		Assert.True(ticker.active);
		Assert.Equal(new[] { "a", "", "" }, Array.ConvertAll(labels, l => l.text));
		EngineDriver.Frames(20);
		Assert.Equal(1f - 0.1f, labels[0].color.a, 3);
		Assert.True(EngineDriver.RunUntil(() => labels[1].text == "b", 100));
		Assert.Equal("", labels[0].text);
		Assert.True(EngineDriver.RunUntil(() => !ticker.active, 100));
		Assert.Equal("", labels[2].text);
		Hud.Close();
	}

	[Fact]
	public void AwardPopupShowsItsNumberRisesAndVanishes()
	{
		Hud.Open();
		EngineDriver.DeltaTime = 0.1f;
		GameObject asset = EngineDriver.NewPrefab("Test/Bonus", "Bonus");
		myBonus bonus = Hud.Blank(asset.AddComponent<myBonus>(), 6);
		pSprite[] digits = (pSprite[])Hud.Get(bonus, "myNumInit");
		Hud.Set(bonus, "transNUm", Array.ConvertAll(digits, d => d.transform).Append(((pSprite)Hud.Get(bonus, "iconBonus")).transform).ToArray());
		Hud.Set(bonus, "myTrans", asset.transform);
		Hud.Set(bonus, "myLink", asset);
		AwardsShow show = new GameObject("Awards").AddComponent<AwardsShow>();
		show.numberPrefab = bonus;
		show.StartInit();
		AwardsShow.use.GetShortBonus(25, "Gold", Vector3.zero, -1);
		GameObject popup = GameObject.Find("Bonus(Clone)");
		digits = (pSprite[])Hud.Get(popup.GetComponent<myBonus>(), "myNumInit");
		Assert.Equal(new[] { "2", "5" }, new[] { digits[4].spriteName, digits[5].spriteName });
		EngineDriver.Frames(25);
		Assert.True(popup.transform.position.y > 1f);
		Assert.True(digits[5].alpha < 1f);
		Assert.True(EngineDriver.RunUntil(() => !popup, 20));
		Hud.Close();
	}

	[Fact]
	public void LabelNumberAlignsDigitsAndShowsNegativeAsZero()
	{
		TestWorld.Begin();
		pLabelNumber label = Hud.Blank(new GameObject("Number").AddComponent<pLabelNumber>(), 5);
		pSprite[] icons = (pSprite[])Hud.Get(label, "icons");
		label.numberInt = 42;
		Assert.Equal("FFFTT", string.Concat(Array.ConvertAll(icons, i => i.enabled ? "T" : "F")));
		Assert.Equal("42", icons[3].spriteName + icons[4].spriteName);
		label.numberInt = -7;
		Assert.Equal("0", icons[4].spriteName);
		Assert.False(icons[3].enabled);
		label.Left = false;
		label.number = 123.6f;
		Assert.Equal("124", icons[0].spriteName + icons[1].spriteName + icons[2].spriteName);
		Assert.Equal("TTTFF", string.Concat(Array.ConvertAll(icons, i => i.enabled ? "T" : "F")));
		label.numberInt = 100000;
		Assert.Equal("124", icons[0].spriteName + icons[1].spriteName + icons[2].spriteName);
	}

	[Fact]
	public void ButtonShowsPriceOrLockAndHidingBlocksIt()
	{
		TestWorld.Begin();
		infoButtonStruct button = new infoButtonStruct();
		GameObject g = new GameObject("Bt_11");
		button.myCol = g.AddComponent<BoxCollider>();
		button.myText = g.AddComponent<UILabel>();
		button.myOtherIcon = g.AddComponent<UISprite>();
		button.Show = true;
		button.InActive(true, 50);
		Assert.True(button.isAvailable && button.ActiveNotBlocked && !button.myOtherIcon.enabled);
		Assert.Equal("50", button.myText.text);
		button.InActive(false, 70);
		Assert.False(button.isAvailable);
		Assert.True(button.myOtherIcon.enabled && button.ActiveNotBlocked);
		Assert.Equal(50, button.value);
		Assert.Equal("", button.myText.text);
		Assert.Equal(cColors.incorrect, button.myText.color);
		button.Hide(new Vector3(0, -500, 0));
		Assert.False(button.myCol.enabled || button.myText.enabled || button.myOtherIcon.enabled || button.Show);
		Assert.Equal(-500f, g.transform.localPosition.y);
	}
}
