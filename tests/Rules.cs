/*
 * Checks the game's rule branches end to end. Each test sets stored preferences or HUD fields,
 * advances time in chosen steps, and then asserts on UI state, scene objects and PlayerPrefs keys
 * such as Earning, TotalEarning and GameOver. The Run durations are set to fit the game's own
 * timers, so changing those timers can break these checks. A scene change is confirmed by finding
 * a component of the expected scene, or by finding the same instance again when nothing should
 * load.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class Rules : GameTest
{
    [Fact]
    public void ParkingAtFiveDegreesOrMorePicksNobodyUp()
    {
        var hud = Play(1);
        // At 5.01 no pickup happens, even after three seconds. The passengers object must still be
        // active, so it is not hidden.
        Drive("Parking", 5.01f);
        Engine.Run(3);
        Assert.False(hud.picDone);
        Assert.True(GameObject.FindGameObjectWithTag("Passengers").activeSelf);
        // An angle of -4.99 counts as parked, so a negative angle just under five in size is
        // accepted.
        Drive("Parking", -4.99f);
        Assert.True(hud.picDone);
    }

    [Fact]
    public void DropAtTheFirstOfTwoStopsGoesOnToTheSecond()
    {
        var hud = Play(6);
        var manager = GameManager.instance;
        Drive("Parking");
        Engine.Run(3);
        // Level 6 has two stops. Dropping at the first sets tempNum to 1, hides stop 0, shows stop
        // 1 and pays 100 into Earning.
        Drive("EndPoint");
        Engine.Run(4.2f);
        Assert.Equal(1, manager.tempNum);
        Assert.False(manager.childPassengers[0].activeSelf);
        Assert.True(manager.childPassengers[1].activeSelf);
        Assert.Equal(100, PlayerPrefs.GetInt("Earning"));
        // An x of 0 means the good-job panel has slid into view.
        Assert.Equal(0, hud.goodJob.transform.localPosition.x, 0);
        // Ten more seconds later the level scene is still loaded, so the first drop did not end
        // the level.
        Engine.Run(10);
        Assert.NotNull(Find<HoodScript>());
    }

    [Fact]
    public void MissedDropTimerMovesToTheNextStopAndOnTheLastEndsInCrash()
    {
        var hud = Play(6);
        var manager = GameManager.instance;
        Drive("Parking");
        // Cutting passengerTime to 0.5 makes the drop timer expire within the 2.2 seconds run
        // below.
        hud.passengerTime = 0.5f;
        Engine.Run(2.2f);
        Assert.Equal(1, manager.tempNum);
        Assert.False(hud.picDone);
        Assert.True(manager.childPassengers[1].activeSelf);
        Assert.Equal(0, hud.passengermissed.transform.localPosition.x, 0);
        Drive("Parking");
        hud.passengerTime = 0.5f;
        Engine.Run(3.3f);
        // After 3.3 seconds the missed banner has slid off to the left (x below -1000). The Crash
        // result only appears after 0.3 more seconds, about 3.6 seconds in all.
        Assert.True(hud.passengermissed.transform.localPosition.x < -1000);
        Engine.Run(0.3f);
        Assert.Equal("Crash", PlayerPrefs.GetString("GameOver"));
        Assert.True(Find<GameOver>().crash.activeSelf);
    }

    [Fact]
    public void TimeUpEndsInTimeUpUnlessSomeoneWasDelivered()
    {
        var hud = Play(1);
        // With nobody delivered, running out the half second left ends in TimeUp with zero
        // earnings.
        hud.mytime = 0.5f;
        Engine.Run(1);
        Assert.Equal("TimeUp", PlayerPrefs.GetString("GameOver"));
        Assert.Equal(0, PlayerPrefs.GetInt("Earning"));
        Assert.True(Find<GameOver>().timeUp.activeSelf);
        hud = Play(1);
        Drive("Parking");
        Engine.Run(3);
        Drive("EndPoint");
        // After one delivery the same timeout ends in LevelComplete, and the 100 earned is kept.
        hud.mytime = 0.5f;
        Engine.Run(1);
        Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
        Assert.Equal(100, PlayerPrefs.GetInt("Earning"));
    }

    [Fact]
    public void EmptyTankWithUnderFiftyEndsInCrashThroughNoCash()
    {
        var hud = Play(1);
        hud.fuel.GetComponent<Image>().fillAmount = 0;
        Engine.Frame();
        PlayerPrefs.SetInt("TotalEarning", 50);
        // With exactly 50 in TotalEarning, the fuel cut shows messages[7] and the tank stays at
        // zero.
        hud.CutXpsForFuel();
        Engine.Run(1.1f);
        Assert.Equal(hud.messages[7], hud.infomessages.text);
        Assert.Equal(0, hud.fuel.GetComponent<Image>().fillAmount);
        PlayerPrefs.SetInt("TotalEarning", 40);
        // With 40, spending shows the insufficient-cash panel and leaves the balance at 40. NoCash
        // then ends the run as Crash with Earning at 0.
        hud.SpendDoller();
        Assert.True(hud.insuficientCash.activeSelf);
        Assert.Equal(40, PlayerPrefs.GetInt("TotalEarning"));
        hud.NoCash();
        Engine.Frame();
        Assert.Equal("Crash", PlayerPrefs.GetString("GameOver"));
        Assert.Equal(0, PlayerPrefs.GetInt("Earning"));
    }

    [Fact]
    public void LockedLevelAndPlayWithoutAChoiceGiveTheirMessagesAndLoadNothing()
    {
        Load("Level Selection");
        var levels = Find<LevelSelection>();
        var text = levels.textHolder.GetComponent<Text>();
        levels.Play();
        Engine.Run(1.1f);
        Assert.Equal("Choose a level first", text.text);
        // Level numbers map to zero-based buttons, so level 2 is levelButton[1]. Its BubbleFast
        // effect is off while the level is locked.
        levels.LoadLevel(2);
        Engine.Run(1.1f);
        Assert.Equal("Level locked", text.text);
        Assert.False(levels.levelButton[1].GetComponent<BubbleFast>().enabled);
        levels.Play();
        Engine.Frame();
        // Playing after a locked choice keeps this scene, and Level stays 0.
        Assert.Same(levels, Find<LevelSelection>());
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void EscapeClosesTheRateUsPanelBeforeLeavingLevelSelection()
    {
        PlayerPrefs.SetInt("ShowRateUsPanel", 1);
        Load("Level Selection");
        var levels = Find<LevelSelection>();
        // The rate-us panel appears only after a short delay, so 0.6 seconds pass first.
        Engine.Run(0.6f);
        Assert.True(levels.rateUs.activeSelf);
        Engine.Press(KeyCode.Escape);
        Assert.False(levels.rateUs.activeSelf);
        Assert.Same(levels, Find<LevelSelection>());
        // With the panel closed, the second Escape goes to vehicle selection.
        Engine.Press(KeyCode.Escape);
        Assert.NotNull(Find<CarChange>());
    }

    [Fact]
    public void BuyingACarTakesThePriceOnlyWhenTheBalanceCoversIt()
    {
        PlayerPrefs.SetInt("TotalEarning", 700);
        Load("Vehicle Selection");
        var cars = Find<CarChange>();
        cars.RightFun();
        cars.RightFun();
        Engine.Frame();
        // Two steps right is Vehicle3, which costs more than 700. The balance and the Vehicle3
        // flag stay unchanged.
        cars.Buy();
        Assert.True(cars.insuficientCash.activeSelf);
        Assert.Equal(700, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal(0, PlayerPrefs.GetInt("Vehicle3"));
        // The insufficient-cash panel hides itself within 2.6 seconds.
        Engine.Run(2.6f);
        Assert.False(cars.insuficientCash.activeSelf);
        cars.LeftFun();
        Engine.Frame();
        cars.Buy();
        Engine.Frame();
        // One step left is Vehicle2. Its price comes to 500, since 700 - 500 = 200. Buying it
        // marks it owned and shows Play.
        Assert.Equal(200, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2"));
        Assert.True(cars.playBtn.activeSelf);
    }

    [Fact]
    public void StoreDeclinesUnlessPaidAndRemoveAdsSkipsTheInterstitial()
    {
        Load("Main Menu");
        var store = Find<PurchasingScript>();
        store.BuyMyProduct1();
        // Before UnityPurchasing.pays is set, the purchase fails and Purchasing stays 0.
        Assert.Contains("OnPurchaseFailed", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("Purchasing"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        // A restore on iPhone is logged but does not grant the product.
        store.RestorePurchases();
        Assert.Contains("RestorePurchases continuing: True", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("Purchasing"));
        Application.platform = RuntimePlatform.Android;
        UnityPurchasing.pays = true;
        store.BuyMyProduct1();
        Assert.Equal(1, PlayerPrefs.GetInt("Purchasing"));
        Find<MainMenu>().Play();
        Engine.Frame();
        // With Purchasing at 1, Play logs no interstitial and goes straight to vehicle selection.
        Assert.DoesNotContain("Ad: interstitial shown", output.ToString());
        Assert.NotNull(Find<CarChange>());
    }

    [Fact]
    public void LastLevelUnlocksNothingFurtherAndDisablesNext()
    {
        PlayerPrefs.SetInt("Level", 10);
        PlayerPrefs.SetInt("UnlockedLevel", 10);
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        Load("Game Over");
        var over = Find<GameOver>();
        // Completing level 10 leaves UnlockedLevel at 10 and makes Next non-interactive, so
        // NextBtnFun stays on this scene.
        Assert.Equal(10, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.False(over.nextButton.GetComponent<Button>().interactable);
        over.NextBtnFun();
        Engine.Frame();
        Assert.Same(over, Find<GameOver>());
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        // Escape leads to level selection, where the level 10 button (index 9) has its third child
        // active.
        Assert.True(Find<LevelSelection>().levelButton[9].transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void FailedLevelPulsesRestartWhichReplaysAndHomeGoesToVehicles()
    {
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("Vehicle", 1);
        PlayerPrefs.SetString("GameOver", "TimeUp");
        Load("Game Over");
        var over = Find<GameOver>();
        Assert.True(over.timeUp.activeSelf);
        Assert.False(over.levelComplete.activeSelf);
        // For a TimeUp result the restart button pulses and the level-complete view stays hidden.
        Assert.True(over.restartButton.GetComponent<bubbleEffect>().enabled);
        over.RestartBtnFun();
        Engine.Frame();
        Assert.NotNull(Find<HoodScript>());
        Load("Game Over");
        Find<GameOver>().HomeBtnFun();
        Engine.Frame();
        Assert.NotNull(Find<CarChange>());
        // Restart is checked again on iPhone and loads the level there as well.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Load("Game Over");
        Find<GameOver>().RestartBtnFun();
        Engine.Frame();
        Assert.NotNull(Find<HoodScript>());
    }
}
