/*
 * Drives each menu screen through the example, presetting Global before Open and then checking
 * Global, labels, overlays, played sources and the levels asked for. A level that is one of the
 * example's scenes is laid out at once. Any other, such as shop or help, is only printed, so a
 * test can check which level a button asks for without the larger game. Each print of the played
 * sources stops them, so every command reports only the sounds it started itself.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class MenuTests : SceneTest {
	[Fact]
	public void FirstStartGivesEightyMoneyShownInDollars() {
		Open("menu");
		// Every test starts with MONEY at 0, so the 80 comes from the menu itself.
		Assert.Equal(80, Global.MONEY);
		Assert.Equal("80$", Label("money"));
		Assert.Contains("played: music", output.ToString());
	}

	[Theory]
	[InlineData(100, 150, "map")]
	[InlineData(100, 300, "shop")]
	[InlineData(200, 400, "options")]
	[InlineData(1100, 50, "help")]
	public void EachButtonAsksForItsLevel(int x, int y, string level) {
		Open("menu");
		// The newline ends the match, so a level whose name merely starts with the expected one
		// does not pass.
		Assert.Contains("level asked for: " + level + "\n", Run($"click {x} {y}"));
	}

	[Theory]
	[InlineData("click 60 400")]
	[InlineData("key Escape")]
	public void ExitAndEscapeQuit(string command) {
		Open("menu");
		// Both the exit button and Escape raise Application.quitting, which the example reports
		// and then stops running frames.
		Assert.Contains("the game quit", Run(command));
	}
}

public class LanguageTests : SceneTest {
	[Theory]
	[InlineData(250, 2)]
	[InlineData(400, 1)]
	public void EachHalfSetsTheLanguageAndAsksForHelp(int y, int language) {
		Open("language");
		// The upper half (y 250) picks language 2 and the lower half (y 400) picks language 1;
		// either way help is asked for next.
		Assert.Contains("level asked for: help", Run($"click 500 {y}"));
		Assert.Equal(language, Global.LANGUAGE);
	}
}

public class MapTests : SceneTest {
	static readonly int month = DateTime.Now.Month;
	/// <summary>
	/// The month before this one, wrapping at the year: month 1 gives (1 + 10) % 12 + 1 = 12, and
	/// month 3 gives 2.
	/// </summary>
	static readonly int lastMonth = (month + 10) % 12 + 1;

	[Fact]
	public void FirstLocationIsFree() {
		Global.MONEY = 80;
		Open("map");
		Assert.Contains("level asked for: preloader", Run("click 100 200"));
		Assert.Equal(1, Global.GameType);
		// Location 1 is free, so 80 stays 80.
		Assert.Equal(80, Global.MONEY);
	}

	[Theory]
	[InlineData(700, 200, 90, 2)]
	[InlineData(100, 450, 490, 3)]
	[InlineData(700, 450, 990, 4)]
	public void PaidLocationCostsMoneyForTheCurrentMonth(int x, int y, int cost, int location) {
		Global.MONEY = 1000;
		Open("map");
		Assert.Contains("level asked for: preloader", Run($"click {x} {y}"));
		// With location 2 at 90, 1000 becomes 910; the current month lands in lic2, lic3 or lic4,
		// picked by location - 2.
		Assert.Equal(1000 - cost, Global.MONEY);
		Assert.Equal(location, Global.GameType);
		Assert.Equal(month, new[] { Global.lic2, Global.lic3, Global.lic4 }[location - 2]);
	}

	[Fact]
	public void BoughtLocationStaysOpenThisMonthAndTheNext() {
		// MONEY stays 0, so both clicks pass only if lic2 (this month) and lic3 (last month) each
		// count as already bought.
		Global.lic2 = month;
		Global.lic3 = lastMonth;
		Open("map");
		Run("click 700 200");
		Assert.Equal(2, Global.GameType);
		Open("map");
		Assert.Contains("level asked for: preloader", Run("click 100 450"));
		Assert.Equal(3, Global.GameType);
		Assert.Equal(0, Global.MONEY);
	}

	[Fact]
	public void TooLittleMoneyPlaysWrongAndChangesNothing() {
		Global.MONEY = 89;
		Open("map");
		string shown = Run("click 700 200");
		Assert.Contains("played: wrong", shown);
		Assert.DoesNotContain("level asked for", shown);
		Assert.Equal(89, Global.MONEY);
		Assert.Equal(100, Global.lic2);
		Assert.Equal(0, Global.GameType);
	}

	[Theory]
	[InlineData(2, "a1e", "a1r")]
	[InlineData(1, "a1r", "a1e")]
	public void BoughtLocationShowsItsBadgeInTheChosenLanguage(int language, string badge, string other) {
		Global.LANGUAGE = language;
		Global.MONEY = 100;
		Open("map");
		Assert.False(Shown(badge));
		Run("click 700 200");
		Open("map");
		// The a1 pair is location 2's badge: the e badge shows for language 2 and the r badge for
		// language 1, and only after the purchase and a reopen.
		Assert.True(Shown(badge));
		Assert.False(Shown(other));
		Assert.False(Shown("a2e") || Shown("a2r"));
	}

	[Fact]
	public void MoneyNeverDropsBelowGoldAfterAPurchase() {
		Global.MONEY = 100;
		Global.GOLD = 50;
		Open("map");
		Run("click 700 200");
		// The purchase takes 90 of 100 and would leave 10, yet MONEY is expected at 50: after a
		// purchase it is raised to GOLD whenever it falls below it.
		Assert.Equal(50, Global.MONEY);
	}
}

public class GoldShopTests : SceneTest {
	[Fact]
	public void PackButtonsAskTheStoreAndNothingChangesUnpaid() {
		var asked = new List<string>();
		// The handler is kept in a variable so the same delegate can be removed again; otherwise
		// it would stay on the static event into later tests.
		Action<string> refused = asked.Add;
		GoogleIABManager.purchaseFailedEvent += refused;
		Global.MONEY = 80;
		Open("gold");
		foreach (string click in new[] { "100 150", "700 150", "100 300", "700 300", "100 400", "700 400" }) Run("click " + click);
		GoogleIABManager.purchaseFailedEvent -= refused;
		// GoogleIAB answers unpaid, so each of the six buttons, left then right on each row, ends
		// in purchaseFailedEvent with its pack.
		Assert.Equal(new[] { "gold100", "gold300", "gold1000", "gold2000", "gold5000", "gold100000" }, asked);
		Assert.Equal(0, Global.GOLD);
		Assert.Equal(80, Global.MONEY);
	}

	[Fact]
	public void PaidPackAddsGoldAndMoneyIsConsumedAndEndsAds() {
		var consumed = new List<string>();
		Action<GooglePurchase> consume = p => consumed.Add(p.productId);
		GoogleIABManager.consumePurchaseSucceededEvent += consume;
		GoogleIAB.AnswerPaid(true);
		Global.MONEY = 80;
		Global.Ads = 1;
		Open("gold");
		Run("click 100 300");
		GoogleIABManager.consumePurchaseSucceededEvent -= consume;
		Assert.Equal(1000, Global.GOLD);
		// The click at 100 300 buys gold1000: GOLD goes from 0 to 1000 and MONEY from 80 to 1080,
		// the pack is consumed straight away, and Ads drops to 0.
		Assert.Equal(1080, Global.MONEY);
		Assert.Equal(new[] { "gold1000" }, consumed);
		Assert.Equal(0, Global.Ads);
	}

	[Fact]
	public void ALeftShopNoLongerCountsPurchases() {
		GoogleIAB.AnswerPaid(true);
		Open("gold");
		Run("click 1000 600");
		Open("gold");
		Run("click 100 150");
		// The result is 100, not 200: the gold100 purchase is counted once, by the second shop,
		// and not also by the shop that was left with the click at 1000 600.
		Assert.Equal(100, Global.GOLD);
	}
}

public class OptionTests : SceneTest {
	[Theory]
	[InlineData(100, "blood", "blood_off", 1)]
	[InlineData(300, "LANGUAGE", "lang_en", 2)]
	[InlineData(500, "Vibration", "vibr_off", 0)]
	[InlineData(700, "SFX", "sound_off", 1)]
	public void EachToggleFlipsItsValueAndItsOverlay(int x, string field, string overlay, int shownAt) {
		var value = typeof(Global).GetField(field);
		Open("options");
		// Each toggle is clicked twice to check that it flips both ways. The frame after each
		// click lets the overlay catch up, and the overlay then shows exactly when the value
		// equals shownAt; for Vibration that is 0.
		foreach (int time in new[] { 1, 2 }) {
			int before = (int)value.GetValue(null);
			Run($"click {x} 150");
			Run("frames 1");
			int after = (int)value.GetValue(null);
			Assert.NotEqual(before, after);
			Assert.Equal(after == shownAt, Shown(overlay));
		}
	}

	[Fact]
	public void SoundToggleClicksOnlyWhenSoundComesOn() {
		Open("options");
		// Turning sound off (SFX to 1) plays nothing; turning it back on plays check.
		Assert.Contains("played: \n", Run("click 700 150"));
		Assert.Contains("played: check", Run("click 700 150"));
	}

	[Fact]
	public void GraphicsStepsUpAndDownToAuto() {
		Open("options");
		Assert.Equal("auto", Label("Graphics"));
		var up = new List<int>();
		for (int i = 0; i < 12; i++) { Run("click 1000 300"); up.Add(Global.Graphics); }
		// Up steps by 2 to 10, then by 10 to 80.
		Assert.Equal(new[] { 2, 4, 6, 8, 10, 20, 30, 40, 50, 60, 70, 80 }, up);
		Run("frames 1");
		Assert.Equal("80", Label("Graphics"));
		var down = new List<int>();
		for (int i = 0; i < 13; i++) { Run("click 650 300"); down.Add(Global.Graphics); }
		// Down retraces the same steps and stops at 0, which the label shows as auto.
		Assert.Equal(new[] { 70, 60, 50, 40, 30, 20, 10, 8, 6, 4, 2, 0, 0 }, down);
		Run("frames 1");
		Assert.Equal("auto", Label("Graphics"));
		// A value off the steps is kept by up (9 stays 9), while down takes 1 to 0.
		Global.Graphics = 9;
		Run("click 1000 300");
		Assert.Equal(9, Global.Graphics);
		Global.Graphics = 1;
		Run("click 650 300");
		Assert.Equal(0, Global.Graphics);
	}

	[Fact]
	public void FishCountStepsBetweenAutoAndTen() {
		Global.GunSpeed = 5;
		Open("options");
		Assert.Equal("auto", Label("FishCnt"));
		for (int i = 0; i < 11; i++) Run("click 1000 420");
		Run("frames 1");
		// Eleven clicks up leave FishCnt at 12, which the label shows as 10, so the label is
		// FishCnt - 2. GunSpeed stays 5 through the up clicks, and the first click down sets it to
		// 1.
		Assert.Equal("10", Label("FishCnt"));
		Assert.Equal(12, Global.FishCnt);
		Assert.Equal(5, Global.GunSpeed);
		Run("click 650 420");
		Assert.Equal(11, Global.FishCnt);
		Assert.Equal(1, Global.GunSpeed);
		for (int i = 0; i < 10; i++) Run("click 650 420");
		Run("frames 1");
		// Ten clicks down from 11 would give 1, but FishCnt stops at 2, which the label shows as
		// auto.
		Assert.Equal(2, Global.FishCnt);
		Assert.Equal("auto", Label("FishCnt"));
	}

	[Fact]
	public void GoldButtonAsksForGoldAndGoldHidesAds() {
		Global.GOLD = 100;
		Open("options");
		// With GOLD above 0, the ads_off overlay shows from the start.
		Assert.True(Shown("ads_off"));
		Assert.Contains("level asked for: gold", Run("click 1000 150"));
	}
}
