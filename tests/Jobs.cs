using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// One test a job, through the scenes as the start builds them.
public class Jobs : GameTest
{
    /// <summary>
    /// Escape opens the exit dialog and No closes it. Play shows the interstitial before the
    /// vehicle scene.
    /// </summary>
    [Fact]
    public void MainMenuPlaysAfterTheAdAndAsksBeforeExit()
    {
        Load("Main Menu");
        var menu = Find<MainMenu>();
        Engine.Press(KeyCode.Escape);
        Assert.True(menu.exitdlg.activeSelf);
        menu.No();
        Assert.False(menu.exitdlg.activeSelf);
        menu.RateUs();
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.citybus", output.ToString());
        menu.Play();
        Assert.Contains("Ad: interstitial shown", output.ToString());
        // The menu is still up 1.9 s after Play and gone by 2.1 s, so the scene change waits about
        // two seconds behind the ad.
        Engine.Run(1.9f);
        Assert.NotNull(Find<MainMenu>());
        Engine.Run(0.2f);
        Assert.NotNull(Find<CarChange>());
        Assert.Contains("Sound click", output.ToString());
        // On iPhone there is no such wait: the vehicle scene is loaded one frame after Play.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Load("Main Menu");
        Find<MainMenu>().Play();
        Engine.Frame();
        Assert.NotNull(Find<CarChange>());
    }

    [Fact]
    public void QualityTickIsSavedAndTheClosedDialogStaysClosed()
    {
        Load("Main Menu");
        var quality = Find<Quality>();
        quality.highClick();
        quality.crosCLK();
        // The scene is reloaded so the tick must come back from saved state, not from memory.
        Load("Main Menu");
        quality = Find<Quality>();
        Assert.False(quality.qualityDlg.activeSelf);
        Assert.True(quality.highTick.activeSelf);
        Assert.False(quality.lowTick.activeSelf);
        // The high tick means quality level 2, and the low tick must be off at the same time.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void PaidUnlockAllUnlocksEveryVehicleAndLevel()
    {
        Load("Main Menu");
        // Purchases go through only with this flag set; Rules covers the declined path.
        UnityPurchasing.pays = true;
        Find<PurchasingScript>().BuyMyProduct2();
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle5"));
        Load("Level Selection");
        foreach (var button in Find<LevelSelection>().levelButton)
        {
            // Child 1 of each level button is its lock and child 2 its unlocked mark.
            Assert.False(button.transform.GetChild(1).gameObject.activeSelf);
            Assert.True(button.transform.GetChild(2).gameObject.activeSelf);
        }
    }

    [Fact]
    public void VehicleSelectionBrowsesAndSavesTheOwnedVehicle()
    {
        Load("Vehicle Selection");
        var cars = Find<CarChange>();
        cars.RightFun();
        Engine.Frame();
        // The counter is one-based over five vehicles, so one step right from the first shows
        // "2/5". That vehicle is not owned, so Buy shows and Play hides.
        Assert.Equal("2/5", cars.velNum.text);
        Assert.True(cars.buybtn.activeSelf);
        Assert.False(cars.playBtn.activeSelf);
        cars.ShowAds();
        Engine.Frame();
        // From a zero balance, one watched ad reads "250 $".
        Assert.Equal("250 $", cars.totalEarningTxt.text);
        cars.LeftFun();
        Engine.Frame();
        Assert.True(cars.playBtn.activeSelf);
        cars.NextBtnFun();
        Engine.Frame();
        // The saved vehicle index is one-based: going back to the first stores 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle"));
        Assert.NotNull(Find<LevelSelection>());
    }

    [Fact]
    public void LevelSelectionSavesTheChosenLevelAndPlays()
    {
        Load("Level Selection");
        var levels = Find<LevelSelection>();
        levels.LoadLevel(1);
        // The message appears after a delay, and 1.1 s is enough to see it.
        Engine.Run(1.1f);
        Assert.Equal("Level selected", levels.textHolder.GetComponent<Text>().text);
        Assert.True(levels.levelButton[0].GetComponent<BubbleFast>().enabled);
        levels.Play();
        // The vehicle is saved before the next frame, which is when the level scene loads and sets
        // itself up.
        PlayerPrefs.SetInt("Vehicle", 1);
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.NotNull(Find<HoodScript>());
    }

    [Fact]
    public void LevelSetUpPutsTheChosenVehicleAtTheLevelsSpawnAndFirstStop()
    {
        // Level 7 with vehicle 3. Both are one-based, so the checks use vehicles[2] and spawn and
        // parking child 6. Level 7 has two stops and starts at 7:30.
        var hud = Play(7, 3);
        var manager = GameManager.instance;
        Assert.Same(manager.vehicles[2], manager.Vehicle);
        Assert.False(manager.vehicles[0].activeSelf);
        Assert.Equal(manager.spawnPoint.transform.GetChild(6).position, manager.Vehicle.transform.position);
        Assert.True(manager.parkingPoint.transform.GetChild(6).gameObject.activeSelf);
        Assert.False(manager.parkingPoint.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(manager.childPassengers[0].activeSelf);
        Assert.False(manager.childPassengers[1].activeSelf);
        Assert.Equal(2, hud.totalPassengers);
        Assert.Equal(" 7:30", hud.timeText.text);
    }

    [Fact]
    public void PassengersBoardAtTheStopAndLeaveAtTheEndPoint()
    {
        var hud = Play(1);
        var stop = GameManager.instance.childPassengers[0].transform;
        Drive("Parking");
        Assert.True(hud.picDone);
        // Boarding finishes within 3 s, and both passengers at the stop are then hidden.
        Engine.Run(3);
        Assert.False(stop.GetChild(1).GetChild(0).gameObject.activeSelf);
        Assert.False(stop.GetChild(1).GetChild(1).gameObject.activeSelf);
        Drive("EndPoint");
        Engine.Run(2);
        // A delivery earns 100, and the first passenger shows at the stop again.
        Assert.Equal("$ 100", hud.passengerEarning.text);
        Assert.True(stop.GetChild(1).GetChild(0).gameObject.activeSelf);
        // With the only stop served, the game-over scene follows within 10 s and LevelComplete is
        // saved.
        Engine.Run(10);
        Assert.Equal("LevelComplete", PlayerPrefs.GetString("GameOver"));
        Assert.True(Find<GameOver>().levelComplete.activeSelf);
    }

    [Fact]
    public void LevelCountdownTurnsRedAndWarnsInTheLastTenSeconds()
    {
        var hud = Play(1);
        Engine.Run(1.1f);
        // Level 1 starts at 5:00. After 1.1 s, 298.9 s remain and the display reads 4:58, so part
        // seconds are dropped.
        Assert.Equal(" 4:58", hud.timeText.text);
        // Starting from 12, two seconds later the clock is at 10. It then switches to seconds
        // only, turns red, and turns on the warning and the pulse.
        hud.mytime = 12;
        Engine.Run(2);
        Assert.Equal(" 10 Sec", hud.timeText.text);
        Assert.Equal(Color.red, hud.timeText.color);
        Assert.True(hud.timeWarning.gameObject.activeSelf);
        Assert.True(hud.timeText.GetComponent<bubbleEffect>().enabled);
        // At 600.5 s the display reads " 10:00", so the half second is dropped.
        hud.mytime = 600.5f;
        Engine.Frame();
        Assert.Equal(" 10:00", hud.timeText.text);
    }

    [Fact]
    public void FuelDrainsChangesColourAndAnEmptyTankIsRefilledForFifty()
    {
        var hud = Play(1);
        var fuel = hud.fuel.GetComponent<Image>();
        Engine.Frame();
        // The tank drains from a full 1 on every frame.
        Assert.True(fuel.fillAmount < 1);
        fuel.fillAmount = 0.3f;
        Engine.Frame();
        // At 0.3 the tank is still yellow. At 0.2 it turns red and the low-fuel sign shows.
        Assert.Equal(Color.yellow, fuel.color);
        fuel.fillAmount = 0.2f;
        Engine.Frame();
        Assert.Equal(Color.red, fuel.color);
        Assert.True(hud.fuellow.activeSelf);
        fuel.fillAmount = 0;
        Engine.Frame();
        Assert.True(hud.refilTankDlg.activeSelf);
        // An empty tank opens the refill dialog, slows time to 0.001 and mutes the camera audio.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        PlayerPrefs.SetInt("TotalEarning", 60);
        hud.SpendDoller();
        // A refill costs 50, so 60 leaves 10. The tank goes back to 1 and time runs at 1 again.
        Assert.Equal(10, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal(1, fuel.fillAmount);
        Assert.Equal(1, Time.timeScale);
        Assert.False(hud.refilTankDlg.activeSelf);
        fuel.fillAmount = 0;
        Engine.Frame();
        // The ad route also refills, unmutes the audio and resets the colour to white.
        hud.WatchAdForFuel();
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);
        Assert.Equal(Color.white, fuel.color);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseResumeExitHelpHornAndRestart()
    {
        var hud = Play(1);
        Assert.True(hud.helpScreen.activeSelf);
        hud.HideHelp();
        Assert.False(hud.helpScreen.activeSelf);
        hud.pauseFunction();
        Assert.True(hud.pauseMenu.activeSelf);
        Assert.Equal(0.001f, Time.timeScale);
        // With the pause menu open, Escape resumes. A second Escape asks to exit.
        Engine.Press(KeyCode.Escape);
        Assert.False(hud.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Engine.Press(KeyCode.Escape);
        Assert.True(hud.exitpanel.activeSelf);
        hud.No();
        Assert.False(hud.exitpanel.activeSelf);
        hud.HornFun();
        Assert.Contains("Sound horn", output.ToString());
        hud.RestartFun();
        // Restart, like Play, reloads after about two seconds: the same HUD is live at 1.9 s and a
        // new one at 2.1 s.
        Engine.Run(1.9f);
        Assert.Same(hud, HoodScript.instance);
        Engine.Run(0.2f);
        Assert.NotSame(hud, HoodScript.instance);
        HoodScript.instance.MenuFun();
        Engine.Frame();
        Assert.NotNull(Find<CarChange>());
    }

    [Fact]
    public void GameOverUnlocksTheNextLevelAddsTheEarningAndGoesOn()
    {
        // Level 1 is won with 100 earned on a balance of 50. The next level unlocks (1 to 2) and
        // the balance becomes 150.
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("UnlockedLevel", 1);
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        PlayerPrefs.SetInt("Earning", 100);
        PlayerPrefs.SetInt("TotalEarning", 50);
        PlayerPrefs.SetInt("Time", 250);
        Load("Game Over");
        var over = Find<GameOver>();
        Assert.True(over.levelComplete.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.Equal(150, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal("250 Sec", over.timeTxt.text);
        Assert.Equal("$ 100", over.totalEarningTxt.text);
        Assert.True(over.nextButton.GetComponent<Button>().interactable);
        over.NextBtnFun();
        // After a win, going on to level selection opens the rating panel about half a second
        // later.
        Engine.Run(0.6f);
        Assert.True(Find<LevelSelection>().rateUs.activeSelf);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Load("Game Over");
        Find<GameOver>().NextBtnFun();
        Engine.Frame();
        Assert.NotNull(Find<LevelSelection>());
    }

    [Fact]
    public void MarksRotateHandAndStarSwingAndButtonsPulse()
    {
        Load("Main Menu");
        var star = Find<LinearMovementofStar>().transform;
        // After 7 s the star is on the right, within 250 to 300 of centre. After 14 s it is on the
        // left at the same distance.
        Engine.Run(7);
        Assert.InRange(star.localPosition.x, 250, 300);
        Engine.Run(7);
        Assert.InRange(star.localPosition.x, -300, -250);
        Load("Level Selection");
        var levels = Find<LevelSelection>();
        var hand = levels.scrollHand.transform;
        // The hand swings right, then left, a second apart. Choosing level 1 rotates its mark and
        // pulses only its button.
        levels.LoadLevel(1);
        Engine.Run(1);
        Assert.InRange(hand.localPosition.x, 150, 200);
        Engine.Run(1);
        Assert.InRange(hand.localPosition.x, -200, -150);
        var mark = levels.levelButton[0].transform.GetChild(2).GetChild(0);
        Assert.NotEqual(Quaternion.identity, mark.localRotation);
        Assert.NotEqual(Vector3.one, levels.levelButton[0].transform.localScale);
        Assert.Equal(Vector3.one, levels.levelButton[1].transform.localScale);
    }
}
