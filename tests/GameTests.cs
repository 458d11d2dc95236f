/*
 * Plays the game end to end from its first scene. Play's Start, Playing and Game.Do drive it with
 * commands such as taps on named objects, swipes and keys, while Host.Run and Host.Step advance
 * simulated time. Assertions read whether objects are active (On), label texts, PlayerPrefs
 * values, and how often a message such as the audio stub's sound lines was printed (Count).
 * Setting NativeDevice.NetworkUp or Store picks the offline, online or paid path, and
 * NativeDevice.Leaderboards holds the scores sent. The helpers at the top find the player, road,
 * score text and active cars by name or tag.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

// The game's jobs, played from the start through the example's levels and commands.
public class GameTests
{
    /// <summary>
    /// Null once the player is destroyed, as after a crash, since FindWithTag then finds nothing.
    /// </summary>
    static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
    static Transform Road { get { return GameObject.Find("Road").transform; } }
    static string Score { get { return Get<GUIText>("ScoreText").text; } }
    /// <summary>
    /// Only active objects carrying a VehicleScript count, so deactivated cars are left out.
    /// </summary>
    static VehicleScript[] Cars() { return Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<VehicleScript>()).Where(v => v != null).ToArray(); }
    /// <summary>
    /// Switching off Traffic stops new cars from spawning, so the lanes stay clear for the movement
    /// and scoring checks.
    /// </summary>
    static void NoTraffic() { GameObject.Find("Traffic").SetActive(false); }
    /// <summary>
    /// Starts a game, puts cars in the middle lane where the player begins at x = 0, and runs 3 s,
    /// long enough in these tests for a crash.
    /// </summary>
    static void Crash() { Playing(); CarsInMiddleLane(); Host.Run(3f); }

    [Fact]
    public void LaunchSetsFrameRateAndMenuThenLoadsLevelOne()
    {
        PlayerPrefs.DeleteAll();
        Game.Start(1);
        // Across these tests, POPUP_NUMBER is 1 on the menu, 0 while playing, 3 when paused and 2
        // after a replay.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, PlayerPrefs.GetInt("POPUP_NUMBER"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(On("Loading"));
    }

    [Fact]
    public void MenuRevealsItemsInTurnWhilePlayStaysFrozen()
    {
        // Half a second in, the sound item is shown but music is not yet, because the menu reveals
        // its items one after another.
        Start(seconds: 0.5f);
        Assert.True(On("Btn_Sound"));
        Assert.False(On("Btn_Music"));
        // A swipe on the menu must not move the player, who is checked still at x = 0 below, with
        // traffic off and the score text empty.
        Game.Do("swipe right");
        Host.Run(1f);
        Assert.True(On("Btn_RemoveAds"));
        // After 1.5 s the menu has played effectClip six times and started background music once.
        Assert.Equal(6, Count("play effectClip"));
        Assert.Equal("SOUND ON", Text("SoundLabel"));
        Assert.Equal("MUSIC ON", Text("MusicLabel"));
        Assert.Equal("BEST SCORE : 0", Text("BestScoreLabel"));
        Assert.Equal(1, Count("play BgMusic"));
        Assert.False(On("Traffic"));
        Assert.Equal("", Score);
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void RemoveAdsItemStaysHiddenOnceBought()
    {
        Start();
        // The purchase flag is set before Game.Start(1) reloads the level, so the menu builds
        // without the remove-ads item.
        PlayerPrefs.SetInt("Remove_Ads", 1);
        Game.Start(1);
        Host.Run(2f);
        Assert.True(On("Btn_RateApp"));
        Assert.False(On("Btn_RemoveAds"));
    }

    [Fact]
    public void PlayClosesOverlayAndStartsTraffic()
    {
        Playing();
        Assert.False(On("PopupHandler"));
        Assert.True(On("Traffic"));
        Assert.True(On("Btn_Pause"));
        Assert.Equal(0, PlayerPrefs.GetInt("POPUP_NUMBER"));
    }

    [Fact]
    public void RoadMovesScoresAndSpeedsUp()
    {
        Playing();
        NoTraffic();
        PathPoolManager pool = Get<PathPoolManager>("Road");
        Host.Run(1f);
        Assert.Equal("HIGH SCORE", Text("HighScoreEffect(Clone)"));
        // Score is (mi_ScoreCounter − 1) / 30 with whole-number division, so a counter of 61 shows
        // SCORE : 2; the same value is saved under SCORE.
        Assert.Equal("SCORE : " + (pool.mi_ScoreCounter - 1) / 30, Score);
        Assert.Equal((pool.mi_ScoreCounter - 1) / 30, PlayerPrefs.GetInt("SCORE"));
        Assert.Equal("BEST SCORE : 0", Get<GUIText>("BestScoreText").text);
        // The moon shows before 8:00 or from 18:00 on, checked against the real current hour.
        Assert.Equal(DateTime.Now.Hour < 8 || DateTime.Now.Hour > 17, On("Moon"));
        float z = Road.position.z;
        Host.Step();
        // At the start, the road moves 0.7 toward the player each frame.
        Assert.Equal(-0.7f, Road.position.z - z, 3);
        // The night-mode field is private, so it is set by reflection; 28.5 s later the road moves
        // 1 per frame and rain or snow is on.
        typeof(PathPoolManager).GetField("mb_enableNightmode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pool, true);
        Host.Run(28.5f);
        z = Road.position.z;
        Host.Step();
        Assert.Equal(-1f, Road.position.z - z, 3);
        Assert.True(On("RainEffect") || On("SnowEffect"));
    }

    [Fact]
    public void PassedPathMovesAheadWithANewObstacle()
    {
        Playing();
        NoTraffic();
        Transform stadium = GameObject.Find("StadiumPath").transform;
        GameObject old = GameObject.Find("StadiumScenery");
        Host.Run(3f);
        // After 3 s, the passed stadium section has jumped to z = 600 and its old scenery is gone.
        // A new Stands obstacle sits under it at y = −6 and the section's z.
        Assert.Equal(600f, stadium.localPosition.z);
        Assert.False(old);
        GameObject obstacle = stadium.GetComponent<PathHandler>()._ObsCreated;
        Assert.StartsWith("Stands", obstacle.name);
        Assert.Same(stadium, obstacle.transform.parent);
        Assert.Equal(new Vector3(0f, -6f, stadium.position.z), obstacle.transform.position);
    }

    [Fact]
    public void SwipesAndTouchesChangeLane()
    {
        Playing();
        NoTraffic();
        int sounds = Count("play effectClip");
        Game.Do("swipe right");
        Host.Run(2f);
        // Lanes are 7 apart. One right swipe puts the player at 7 with one swipe sound, and the
        // camera follows halfway, to 3.5.
        Assert.Equal(7f, Player.transform.position.x);
        Assert.Equal(3.5f, Camera.main.transform.position.x, 3);
        Assert.Equal(sounds + 1, Count("play effectClip"));
        Game.Do("swipe left");
        Game.Do("swipe left");
        Host.Run(1f);
        // Two left swipes from 7 pass 0 and end at −7.
        Assert.Equal(-7f, Player.transform.position.x);

        // With mobile input, a touch that begins at x 384 and ends 200 pixels to the right moves
        // one lane right, from −7 to 0.
        Get<PlayerController>("Player")._InputType = eInputType.Mobile;
        Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(384f, 512f), phase = TouchPhase.Began });
        Host.Step();
        Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(584f, 512f), phase = TouchPhase.Ended });
        Host.Run(1f);
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void TutorialTakesRightThenLeftWithItsTwoCars()
    {
        Start(tutorial: true);
        Game.Do("tap Btn_Play_MENU");
        Host.Step();
        // The tutorial sends a single car, Car2, and shows the right-hand hint once; a left swipe
        // is ignored until the asked-for right swipe is made.
        Assert.Equal("Car2(Clone)", Cars().Single().name);
        Assert.Equal(1, Count("plays Hand_right"));
        Game.Do("swipe left");
        Host.Run(0.5f);
        Assert.Equal(0f, Player.transform.position.x);
        Game.Do("swipe right");
        Host.Run(6.5f);
        Assert.Equal(7f, Player.transform.position.x);
        // The second tutorial car is Car0, turned to 180°, with the left-hand hint. HAND_ANIMATION
        // goes from 0 to 1 only after the final left swipe, which also brings in the pause button.
        VehicleScript second = Cars().Single();
        Assert.Equal("Car0(Clone)", second.name);
        Assert.Equal(180f, second.transform.eulerAngles.y, 2);
        Assert.Equal(1, Count("plays Hand_left"));
        Assert.Equal(0, PlayerPrefs.GetInt("HAND_ANIMATION"));
        Game.Do("swipe left");
        Host.Run(0.5f);
        Assert.Equal(0f, Player.transform.position.x);
        Assert.Equal(1, PlayerPrefs.GetInt("HAND_ANIMATION"));
        Assert.True(On("Btn_Pause"));
    }

    [Fact]
    public void CarsComeOneAtATimeAndFactorGrows()
    {
        Playing();
        // With one spawn point, cars come from (−7, −4.5, 250), each parented to the road; the
        // position factor starts at 0.5.
        Get<RandomObjectsGenerationCs>("Traffic")._Car_GenrationPositions = new[] { new Vector3(-7f, -4.5f, 250f) };
        Host.Step();
        Assert.Same(Road, Cars().Single().transform.parent);
        Assert.Equal(0.5f, VehicleScript.mf_positionFactor);
        // There is no second car by 2.8 s and one more by 3.1 s, and the factor reaches 0.6 three
        // seconds later.
        Host.Run(2.8f);
        Assert.Single(Cars());
        Host.Run(0.3f);
        Assert.Equal(2, Cars().Length);
        Host.Run(3f);
        Assert.Equal(0.6f, VehicleScript.mf_positionFactor, 4);
        Host.Run(4f);
        // No car is left more than 3.5 behind the player.
        Assert.All(Cars(), c => Assert.True(c.transform.position.z + 3.5f >= Player.transform.position.z));
    }

    [Fact]
    public void PauseFreezesPlayUntilContinue()
    {
        Playing();
        Host.Run(1f);
        Game.Do("tap Btn_Pause");
        // Pausing sets POPUP_NUMBER to 3 and brings the full-screen ad count to three in all.
        Assert.Equal(3, PlayerPrefs.GetInt("POPUP_NUMBER"));
        Assert.Equal(3, Count("Show_FullScreen_Ads"));
        Assert.True(On("Popup_Pause"));
        string score = Score;
        float z = Road.position.z;
        // For a second while paused, the score text and road z stay the same; Continue closes the
        // popup and both move again.
        Host.Run(1f);
        Assert.True(On("Btn_Music"));
        Assert.Equal(score, Score);
        Assert.Equal(z, Road.position.z);
        Game.Do("tap Btn_Play_Continue");
        Assert.False(On("PopupHandler"));
        Assert.True(On("Btn_Pause"));
        Assert.Equal(0, PlayerPrefs.GetInt("POPUP_NUMBER"));
        Host.Run(0.5f);
        Assert.NotEqual(score, Score);
    }

    [Fact]
    public void CrashEndsTheGameWithHighScore()
    {
        Crash();
        // After the crash, the best score is above zero. It is shown on the game-over popup, sent
        // to leaderboard 1 and reported in the 0 to 30 band.
        int best = PlayerPrefs.GetInt("BEST_SCORE");
        Assert.Equal(1, Count("Obstacle hit"));
        Assert.Equal(1, Count("play Blast"));
        Assert.True(On("BlastParticle(Clone)"));
        Assert.Null(Player);
        Assert.DoesNotContain(Cars(), c => Math.Abs(c.transform.position.z) < 5f);
        Assert.True(On("Popup_GAMEOVER"));
        Assert.True(best > 0);
        Assert.Equal("HIGH SCORE : " + best, Text("ScoreLabel"));
        Assert.Equal(best, NativeDevice.Leaderboards[1]);
        Assert.Equal(2, Count("Show_FullScreen_Ads"));
        Assert.Equal(1, Count("Scored between 0 to 30"));
        Assert.False(On("Traffic"));
    }

    [Fact]
    public void ScoreBelowBestKeepsTheBest()
    {
        Start();
        PlayerPrefs.SetInt("BEST_SCORE", 500);
        Game.Do("tap Btn_Play_MENU");
        CarsInMiddleLane();
        Host.Run(3f);
        Assert.StartsWith("YOUR SCORE : ", Text("ScoreLabel"));
        Assert.Equal(500, PlayerPrefs.GetInt("BEST_SCORE"));
    }

    [Fact]
    public void FreeContinueAfterVideoGoesOnPlaying()
    {
        Playing();
        CarsInMiddleLane();
        NativeDevice.NetworkUp = () => true;
        // A counter of 3100 is a score of 3100 / 30 = 103; with the network up, the crash offers a
        // free continue instead of the game-over popup.
        Get<PathPoolManager>("Road").mi_ScoreCounter = 3100;
        Host.Run(3f);
        Assert.True(On("FreeContinue"));
        Assert.False(On("Popup_GAMEOVER"));
        // Yes shows a video ad, closes the offer, restarts background music and keeps the player,
        // so scoring goes on.
        Game.Do("tap Yes");
        Assert.Equal(1, Count("ShowVideoAds"));
        Assert.False(On("FreeContinue"));
        Assert.Equal(2, Count("play BgMusic"));
        Assert.NotNull(Player);
        string score = Score;
        Host.Run(1f);
        Assert.NotEqual(score, Score);
    }

    [Fact]
    public void NoOrOfflineLeadsToGameOver()
    {
        // Runs once offline, where game over comes straight away, and once online, where the free
        // continue is offered and refused with No.
        foreach (bool online in new[] { false, true })
        {
            Playing();
            CarsInMiddleLane();
            NativeDevice.NetworkUp = () => online;
            Get<PathPoolManager>("Road").mi_ScoreCounter = 3100;
            Host.Run(3f);
            Assert.Equal(online, On("FreeContinue"));
            if (online) Game.Do("tap No");
            Assert.False(On("FreeContinue"));
            Assert.True(On("Popup_GAMEOVER"));
            Assert.Equal(1, Count("play Blast"));
        }
    }

    [Fact]
    public void ReplayReloadsStraightIntoPlay()
    {
        Crash();
        Game.Do("tap Btn_Play_Gameover");
        // Replay goes straight into play with POPUP_NUMBER 2, traffic running and a new player.
        Assert.Equal(2, PlayerPrefs.GetInt("POPUP_NUMBER"));
        Assert.False(On("PopupHandler"));
        Assert.True(On("Traffic"));
        Assert.NotNull(Player);
        Host.Run(0.5f);
        Assert.StartsWith("SCORE : ", Score);
    }

    [Fact]
    public void MainMenuFromPauseReloadsOnTheMenu()
    {
        Playing();
        Game.Do("tap Btn_Pause");
        Host.Run(1f);
        Game.Do("tap Btn_Play_MainMenu");
        Host.Run(0.5f);
        // By then five full-screen ads have been shown in all, and the menu comes back with
        // POPUP_NUMBER 1.
        Assert.Equal(5, Count("Show_FullScreen_Ads"));
        Assert.Equal(1, PlayerPrefs.GetInt("POPUP_NUMBER"));
        Assert.True(On("Popup_Menu"));
        Assert.False(On("Traffic"));
    }

    [Fact]
    public void SoundToggleSilencesButtons()
    {
        Start();
        Game.Do("tap Btn_Sound");
        // GAME_SOUND 1 means sound off. Both the menu label and the pause label say so, and a
        // button tap then makes no click.
        Assert.Equal(1, PlayerPrefs.GetInt("GAME_SOUND"));
        Assert.Equal("SOUND OFF", Text("SoundLabel"));
        Assert.Equal("SOUND OFF", Get<PopupHandler>("PopupHandler").txt_sound_pause.text);
        Game.Do("tap Btn_LeaderBoard");
        Assert.Equal(0, Count("play buttonclick"));
        Game.Do("tap Btn_Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("GAME_SOUND"));
        Assert.Equal("SOUND ON", Text("SoundLabel"));
        // Turning sound back on plays one click for that tap.
        Assert.Equal(1, Count("play buttonclick"));
    }

    [Fact]
    public void MusicToggleStopsAndStartsMusic()
    {
        Start();
        Game.Do("tap Btn_Music");
        // GAME_MUSIC 1 means music off, so the background music stops once. Turning it on again
        // plays it a second time, counting the play at start.
        Assert.Equal(1, PlayerPrefs.GetInt("GAME_MUSIC"));
        Assert.Equal("MUSIC OFF", Text("MusicLabel"));
        Assert.Equal("MUSIC OFF", Get<PopupHandler>("PopupHandler").txt_MUSIC_pause.text);
        Assert.Equal(1, Count("stop BgMusic"));
        Game.Do("tap Btn_Music");
        Assert.Equal("MUSIC ON", Text("MusicLabel"));
        Assert.Equal(2, Count("play BgMusic"));
    }

    [Fact]
    public void LeaderboardShowsTheSentScore()
    {
        Crash();
        int best = PlayerPrefs.GetInt("BEST_SCORE");
        Game.Do("tap Btn_Play_MainMenu");
        Host.Run(2f);
        Game.Do("tap Btn_LeaderBoard");
        // The leaderboard shows the best score saved at the crash.
        Assert.Equal(1, Count("GameCenter leaderboard 1: best " + best));
    }

    [Fact]
    public void ShareSendsTheScore()
    {
        Crash();
        Game.Do("tap Btn_Share");
        // The shared text is mi_ScoreCounter / 30, the score at the crash.
        Assert.Equal(1, Count("AirDropSharing \"" + Get<PathPoolManager>("Road").mi_ScoreCounter / 30 + "\""));
    }

    [Fact]
    public void RemoveAdsUnpaidChangesNothingPaidHidesAds()
    {
        Start();
        Game.Do("tap Btn_RemoveAds");
        // While the store answers false nothing changes. Once it answers the string "true", the
        // flag is saved, the item hides, and banner and full-screen ads are hidden once each.
        Assert.Equal(1, Count("InAppNonConsumable \"1\" -> false"));
        Assert.Equal(0, PlayerPrefs.GetInt("Remove_Ads"));
        Assert.True(On("Btn_RemoveAds"));
        NativeDevice.Store = product => "true";
        Game.Do("tap Btn_RemoveAds");
        Assert.Equal(1, PlayerPrefs.GetInt("Remove_Ads"));
        Assert.False(On("Btn_RemoveAds"));
        Assert.Equal(1, Count("Hide_Banner_Ads"));
        Assert.Equal(1, Count("Hide_FullScreen_Ads"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Start();
        Game.Do("tap Btn_RateApp");
        Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id="));
    }

    [Fact]
    public void BackKeyReturnsToMenuThenQuits()
    {
        Start();
        Screen.width = 640;
        Assert.Equal(0.75f, Camera.main.aspect);
        Game.Do("tap Btn_Play_MENU");
        // Escape held for half a second and then released loads the menu level only once; a second
        // Escape on the menu asks to quit.
        Input.SetKey(KeyCode.Escape, true);
        Host.Run(0.5f);
        Input.SetKey(KeyCode.Escape, false);
        Host.Step();
        Assert.Equal(1, Count("Loading level"));
        Assert.True(On("Popup_Menu"));
        Assert.False(Host.QuitRequested);
        Game.Do("key escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void OldMenuStartsGameOrTutorial()
    {
        Start();
        // Starting shows the bottom banner ad twice.
        Assert.Equal(2, Count("Show_Banner_Bottom_Ads"));
        // PlayButton swaps the main menu for the HUD, starting GameTune music and the Start sound;
        // HowToButton opens the tutorial screen instead.
        Game.Do("tap PlayButton");
        Assert.True(On("GameHUD"));
        Assert.False(On("MainMenu"));
        Assert.Equal(1, Count("play GameTune"));
        Assert.Equal(1, Count("once Start"));
        Start();
        Game.Do("tap HowToButton");
        Assert.True(On("TutorialScreen"));
        Assert.False(On("MainMenu"));
    }

    [Fact]
    public void HudHandsItsPartsToGameManagerAndReloads()
    {
        Start();
        Assert.Equal(1, Count("Show_FullScreen_Ads"));
        // The HUD's score text and third life are the same objects GameManager.instance holds.
        Assert.Same(Get<GUIText>("HUDScore"), GameManager.instance._ScoreText);
        Assert.Same(GameObject.Find("Life3"), GameManager.instance._LifeManager._Life3);
        // ReloadButton goes to level 0 first and is back on level 1 one step later.
        Game.Do("tap ReloadButton");
        Assert.Equal(0, Application.loadedLevel);
        Host.Step();
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void CoinsAlongALaneAreCollected()
    {
        Start(seconds: 0.3f);
        Game.Do("tap Btn_Play_MENU");
        NoTraffic();
        // A left swipe puts the player in a lane with two coins. Both are collected with a sound
        // each and switched off, and the bar grows 0.002 a coin, as 50 gives 0.1, to 0.004.
        Game.Do("swipe left");
        Host.Run(1.5f);
        Assert.Equal(2, Get<CollisionManager>("Player").SetCoinCount);
        Assert.Equal(2, Count("once CoinCollect"));
        Assert.Equal(2, Host.Objects.Count(g => g.name == "Coin" && !g.activeSelf));
        Assert.Equal(0.004f, GameObject.Find("ProgressBar").transform.localScale.y, 4);
        Assert.Equal(0, Count("Exception"));
    }

    [Fact]
    public void HundredCoinsAddALifeWithAPulse()
    {
        Start();
        CollisionManager coins = Get<CollisionManager>("Player");
        Transform bar = GameObject.Find("ProgressBar").transform, life = GameObject.Find("Life3").transform;
        // Setting 50 coins gives the bar a height of 0.1 at y ≈ 0.597. Setting 50 again drops the
        // bar to 0.01, fills the third life and plays ExtraLife.
        coins.SetCoinCount = 50;
        Assert.Equal(0.1f, bar.localScale.y, 4);
        Assert.Equal(0.597f, bar.position.y, 3);
        coins.SetCoinCount = 50;
        Assert.Equal(0.01f, bar.localScale.y, 4);
        Assert.Equal("FilledLife", life.guiTexture.texture.name);
        Assert.Equal(1, Count("once ExtraLife"));
        // The filled life pulses past scale 3 within 0.12 s and is back to scale one a second
        // later.
        Host.Run(0.12f);
        Assert.True(life.localScale.x > 3f);
        Host.Run(1f);
        Assert.Equal(Vector3.one, life.localScale);
    }

    [Fact]
    public void GameOverScreenShowsAdAndReloads()
    {
        Start();
        // Loading the GameOver screen shows a second full-screen ad; ReloadButton then destroys
        // the old player and reloads level 1 with a new one.
        Get<ScreenManager>("Screens").LoadScreen("GameOver");
        Host.Step();
        Assert.Equal(2, Count("Show_FullScreen_Ads"));
        GameObject player = Player;
        Game.Do("tap ReloadButton");
        Assert.False(player);
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Player);
    }

    [Fact]
    public void AnimationEventSetsPlayerState()
    {
        Start();
        // The animation event with 2 sets the Animator's State integer to 2.
        Get<animatorTest>("PlayerFBX").AnimationResetCall(2);
        Assert.Equal(2, Get<Animator>("PlayerFBX").GetInteger("State"));
    }
}
