using System;
using System.Globalization;
using Xunit;
using static Scenario;

/// <summary>One short test for each job of shared/JOBS.md, through the start.</summary>
public class JobTests
{
    [Fact]
    public void StartSpawnsWaveOneAndShowsTheHud()
    {
        string show = new Scenario().Run("wait 2", "show").Show();
        Assert.Equal(2, Count(show, @"enemy HP [\d.]+ at \(-\d\.\d\d, 5\.0"));
        Assert.Contains("coins 0 | hangar level 1 | experience 0 | wave 1", show);
        Assert.Contains("Slider Level: slider 0/36", show);
        Assert.Contains("Wave Holder 0: image Wave Current", show);
        Assert.Contains("Wave Holder 9: image Wave Boss", show);
        Assert.Contains("Wave Holder 9/Txt Wave: text \"10\"", show);
        Assert.Contains("AddShip0/Txt Price: text \"130\"", show);
        Assert.Contains("AddShip1/Txt Level Ship: text \"#1\"", show);
        Assert.Contains("slots p0 Slot Employed | p1 Slot Empty | p2 Slot Locked", show);
        Assert.Contains("ship RapidFire level 1 slot p0", show);
    }

    [Fact]
    public void FightFiresOnTapKillsEnemiesAndEndsTheWave()
    {
        Scenario game = new Scenario().Run("wait 0.1", "tap", "press Boosters", "show", "wait 1", "show", "wait 3", "show", "wait 3.5", "show");
        Assert.Contains("flying Projectile x2\n", game.Show(0));
        Assert.Contains("enemy HP 13.5 at (-1.49, 5.36) healthbar shown", game.Show(1));
        string afterKill = game.Show(2);
        Assert.Contains("coins 15 | hangar level 1 | experience 15 | wave 1", afterKill);
        Assert.Contains("Coin x1", afterKill);
        Assert.Matches(@"enemy HP [\d.]+ at \(-3\.\d\d", afterKill);
        Assert.Contains("Icon Currency: image Icon Coin, animator trigger - played AddCoins", afterKill);
        Assert.Contains("wave 2 |", game.Show(3));
        Assert.Contains("Wave Holder 1: image Wave Current", game.Show(3));
        Assert.Contains("Analytics design waveLevel 2", game.output);
    }

    [Fact]
    public void BossComesEveryTenthWaveAndItsDeathStartsTheNext()
    {
        Scenario game = new Scenario("numberWave=I:10", "ships=S:RapidFire:7;Laser:7").Run("wait 1", "show", "wait 1", "show", "wait 1.5", "show");
        Assert.Contains("boss HP 573 at", game.Show(0));
        Assert.DoesNotContain("enemy HP", game.Show(0));
        Assert.Contains("Boss Blast x5, Coin x5", game.Show(1));
        Assert.Contains("wave 11 |", game.Show(2));
        Assert.Contains("moneyEarned 1025 money", game.output);
        Assert.True(Number(game.Show(2), @"coins (\d+)") >= 1025);
    }

    [Fact]
    public void BuyingAShipTakesCoinsAndFillsTheNextSlot()
    {
        string show = new Scenario("coins=I:400").Run("press AddShip1", "press AddShip0", "wait 1", "show").Show();
        Assert.Contains("coins 142 |", show);
        Assert.Contains("ship Laser level 1 slot p1", show);
        Assert.Contains("ship RapidFire level 1 slot h0", show);
        Assert.Contains("AddShip0/Txt Price: text \"367\"", show);
        Assert.Contains("AddShip0: button off", show);
    }

    [Fact]
    public void ShopListsTenLevelsAndBuysAnAvailableOne()
    {
        Scenario game = new Scenario("coins=I:1498", "levelHangar=I:3").Run("press Shop0", "show", "press ShopItem3", "press ShopItem1", "press ShopItem4", "wait 1", "show");
        string show = game.Show(0);
        Assert.Contains("Item 10/Txt Number: text \"#10\"", show);
        Assert.Contains("Item 3/ShopItem3: button on, image Button Normal", show);
        Assert.Contains("Item 4/ShopItem4: button off, image Button Gray", show);
        Assert.Contains("Item 4/Txt Price: text \"2078\"", show);
        Assert.Contains("Item 4/Icon: image RapidFire 4 Gray", show);
        show = game.Show(1);
        Assert.Contains("coins 200 |", show);
        Assert.Contains("ship RapidFire level 3 slot p1", show);
        Assert.Contains("Item 3/Txt Price: text \"3307\"", show);
        Assert.Contains("AddShip0: button off", show);
    }

    [Fact]
    public void DraggingMergesEqualShips()
    {
        Scenario game = new Scenario("ships=S:RapidFire:0;RapidFire:0").Run("wait 1", "drag p1 p0", "wait 1", "show");
        Assert.Contains("before the release: bin animator trigger Appear", game.output);
        string show = game.Show();
        Assert.Equal(1, Count(show, "ship "));
        Assert.Contains("ship RapidFire level 2 slot p0", show);
        Assert.Contains("Merge Effect x1", show);
    }

    [Fact]
    public void HangarLevelRisesAtTheThreshold()
    {
        Scenario game = new Scenario("expHangar=I:30").Run("wait 4", "show");
        string show = game.Show();
        Assert.Contains("hangar level 2 | experience 9 |", show);
        Assert.Contains("Txt Level Up: text \"LEVEL 2\"", show);
        Assert.Contains("Txt Reward: text \"1347\"", show);
        Assert.Contains("Item Ship: image RapidFire 2", show);
        Assert.Contains("Item Slot: image New Slot", show);
        Assert.Contains("p2 Slot Empty", show);
        Assert.Contains("Ad: interstitial shown", game.output);
        Assert.Contains("Analytics design baseLevel 2", game.output);
    }

    [Fact]
    public void ModeSwitchMovesCameraAndShipsAndSwapsPanels()
    {
        string show = new Scenario().Run("press SwitchMode", "wait 3", "show").Show();
        Assert.Contains("mode Hangar | camera (0.00, -9.99", show);
        Assert.Matches(@"ship RapidFire level 1 slot p0 at \(-3\.\d\d, -4\.0", show);
        Assert.Contains("Txt Hangar: text \"HANGAR\"", show);
        Assert.DoesNotContain("Wave Holder", show);
    }

    [Fact]
    public void UpgradesTakeTheirPriceAndChangeTheGame()
    {
        Scenario game = new Scenario("coins=I:2000").Run("press Upgrades", "press UpgradeAttack", "press UpgradeFireRate", "press UpgradePriceLess", "show", "press UpgradeCoins");
        string show = game.Show();
        Assert.Contains("coins 276 |", show);
        Assert.Contains("Item UpgradeAttack/Txt Percent: text \"+2.5%\"", show);
        Assert.Contains("Item UpgradePriceLess/Txt Percent: text \"-2.5%\"", show);
        Assert.Contains("Item UpgradeCoins/Txt Percent: text \"+0%\"", show);
        Assert.Contains("UpgradeCoins: button off", show);
        Assert.Contains("UpgradeAttack/Txt Price: text \"748\"", show);
        Assert.Contains("UpgradeCoins/Txt Price: text \"935\"", show);
        Assert.Contains("AddShip0/Txt Price: text \"127\"", show);
        Assert.DoesNotContain("Badge Upgrade", show);
        Assert.Contains("UpgradeCoins can't be clicked", game.output);
    }

    [Fact]
    public void BoosterRunsAfterTheVideoForItsTime()
    {
        Scenario game = new Scenario().Run("press Boosters", "wait 1", "press BoosterDamage", "wait 1.5", "show",
            "wait 8.5", "press Boosters", "press BoosterDamage", "wait 21", "show", "wait 10", "show");
        Assert.Contains("Ad: rewarded video watched", game.output);
        string show = game.Show(0);
        Assert.Contains("Icon BoosterDamage: image Icon damage", show);
        Assert.DoesNotContain("Panel Boosters", show);
        Assert.Contains("enemy HP 1.5", show);
        Assert.Contains("Icon BoosterDamage: image Icon damage", game.Show(1));
        Assert.DoesNotContain("Icon BoosterDamage", game.Show(2));

        show = new Scenario().Run("wait 1", "press Boosters", "press BoosterDamage", "wait 0.5", "press Restart", "wait 1.5", "show").Show();
        Assert.Contains("enemy HP 13.5", show);
        Assert.DoesNotContain("Icon BoosterDamage", show);
    }

    [Fact]
    public void OfflineRewardPaysWholeWavesOnceOrTripled()
    {
        string date = DateTime.Now.AddMinutes(-30).ToString(CultureInfo.InvariantCulture);
        Scenario game = new Scenario("date=S:" + date).Run("wait 1.5", "show", "press TakeX3", "wait 0.1", "show");
        int reward = Number(game.Show(0), "Panel Reward/Txt Reward: text \"(\\d+)\"");
        Assert.True(reward > 0 && reward % 30 == 0);
        Assert.Contains($"Txt Reward x3: text \"{reward * 3}\"", game.Show(0));
        Assert.Contains($"coins {reward * 3} |", game.Show(1));
        Assert.DoesNotContain("Panel Reward", game.Show(1));
    }

    [Fact]
    public void TutorialStepsRunOnceOnTheirConditions()
    {
        Scenario game = new Scenario("coins=I:129").Run("wait 1.5", "show", "press Tutor1", "press Tutor1", "show", "press Tutor1", "show", "wait 4", "show",
            "press AddShip0", "wait 1", "show", "drag p1 p0", "wait 1", "show", "press Upgrades", "show");
        Assert.Contains("Tutor: animator trigger Tutor1", game.Show(0));
        Assert.Contains("Tutor: animator trigger Tutor1", game.Show(1));
        Assert.Contains("Tutor: animator trigger Idle", game.Show(2));
        Assert.Contains("Tutor: animator trigger Tutor2", game.Show(3));
        Assert.Contains("Tutor: animator trigger Tutor3", game.Show(4));
        Assert.Contains("Tutor: animator trigger Idle", game.Show(5));
        Assert.DoesNotContain("Hint Merge", game.Show(5));
        Assert.DoesNotContain("Tutor", game.Show(6));
        Assert.Contains("tutor2=I:1", game.Prefs());
        Assert.Contains("tutor3=I:1", new Scenario("coins=I:400").Run("press AddShip0").Prefs());
        string step5 = new Scenario("numberWave=I:15", "tutor1=I:1", "tutor3=I:1", "tutor4=I:1", "ships=S:Laser:9:0;Laser:9:1")
            .Run("press Boosters", "press CloseBoosters", "wait 4", "show").Show();
        Assert.Contains("wave 16 |", step5);
        Assert.Contains("Tutor: animator trigger Tutor5", step5);
        game.Run("wait 1.5", "show", "press SkipTutor", "show");
        Assert.DoesNotContain("trigger Tutor1", game.Show(0));
        Assert.Contains("Tutor/SkipTutor", game.Show(0));
        Assert.DoesNotContain("Tutor", game.Show(1));
    }

    [Fact]
    public void ProgressIsKeptOverARestartAndARun()
    {
        Scenario game = new Scenario("coins=I:1000", "levelHangar=I:2").Run("press AddShip0", "wait 1", "drag p0 p2", "wait 10", "press Restart", "wait 1", "show");
        string first = game.Show();
        Assert.Contains("ship RapidFire level 1 slot p1", first);
        Assert.Contains("ship RapidFire level 1 slot p2", first);
        Assert.Contains("AddShip0/Txt Price: text \"367\"", first);
        string again = game.Run("show").Show();
        Assert.Contains(first.Substring(0, first.IndexOf(" | mode")), again);
        Assert.Contains("ship RapidFire level 1 slot p2", again);
        Assert.Contains("AddShip0/Txt Price: text \"367\"", again);
        Assert.Contains("wave 2 |", again);
    }

    [Fact]
    public void AdButtonsTurnOnOnceAVideoIsLoaded()
    {
        Scenario game = new Scenario().Run("press Boosters", "show", "wait 1", "show");
        Assert.Contains("BoosterMoney: button off", game.Show(0));
        Assert.Contains("BoosterMoney: button on, animator trigger Load", game.Show(1));
    }

    [Fact]
    public void LevelUpTitleShakes()
    {
        Scenario game = new Scenario("expHangar=I:30", "numberWave=I:3", "ships=S:Laser:4:0").Run("wait 2", "press CloseLevelUp", "wait 2.5", "show", "wait 1", "show");
        int before = Number(game.Show(0), @"LEVEL 3"" shaken (\d+) times");
        Assert.InRange(Number(game.Show(1), @"LEVEL 3"" shaken (\d+) times") - before, 9, 11);
    }

    [Fact]
    public void AnalyticsEventsCarryTheirValues()
    {
        string output = new Scenario("coins=I:400").Run("press Upgrades", "press CloseUpgrades", "press AddShip0", "wait 1", "press Boosters", "press BoosterMoney", "wait 14").output;
        Assert.Contains("Analytics resource Source upgradeMenuOpen 1 upgrade count_open_upgrade_menu", output);
        Assert.Contains("Analytics design boosterMenuOpen 1", output);
        Assert.Contains("Analytics design Booster_moneyUp 1", output);
        Assert.Contains("Analytics resource Source moneyEarned 150 money money_earned_for_wave", output);
        Assert.Contains("Analytics resource Source moneySpent 129 money money_spent_for_wave", output);
        Assert.Contains("Analytics design average_tap_count 0\n", output);
    }
}
