// One test for each thing the game does, through the game's scripts and the example's scenes, and
// the rules those rest on.
using System;
using System.IO;
using Invector.CharacterController;
using MadLevelManager;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine, PlayerPrefs and MadLevel keep their state in statics, so each test starts with
/// Engine.Reset, and parallel runs are turned off for the whole assembly.
/// </summary>
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Engine.Reset();
        // The stubs report ads, links, quitting and scene loads with Console.WriteLine, so the
        // tests assert on this log.
        Console.SetOut(log);
        Scenes.Register();
    }

    // Loads a level through the level-select stand-in, runs its Start, then the given seconds.
    static LevelManager Play(int level, float seconds = 0)
    {
        Scenes.Chosen = "Level " + (level + 1);
        Application.LoadLevel("LevelSelection");
        Engine.Run(0.06f + seconds);
        return LevelManager.ins;
    }

    /// <summary>
    /// Finds only active objects, so asking for a hidden or destroyed one throws a
    /// NullReferenceException.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    static Transform Player => GameObject.Find("Player").transform;

    static Vector3 At(float x, float z) => new Vector3(x, 0, z);

    [Fact]
    public void MainMenuResetsTimeStartsAdsAndItsButtonsWork()
    {
        // Two steps: the first ends by loading the menu, while deltaTime is 0 because timeScale is
        // 0; the second runs the menu's Start, which the test expects to set timeScale back to 1.
        Time.timeScale = 0;
        Application.LoadLevel("MainMenu");
        Engine.Run(0.04f);
        MainMenu menu = Find<MainMenu>("MainMenu");
        Assert.Equal(1, Time.timeScale);
        menu.Rate();
        menu.More();
        menu.Exit();
        menu.ClickTrig();
        Assert.Equal(("off", 0f), (menu.ClickButton.GetComponent<Image>().sprite.name, menu.ClickSource.volume));
        menu.ClickTrig();
        Assert.Equal(("on", 1f), (menu.ClickButton.GetComponent<Image>().sprite.name, menu.ClickSource.volume));
        menu.Play();
        Engine.Step();
        Assert.Equal(1, Application.loadedLevel);
        // The expected lines come in call order: initialize at Start, then Rate, More and Exit.
        Assert.Contains("[ads] initialize\n[url] https://example.com/rate\n[url] https://example.com/more\n[quit]", log.ToString());
    }

    [Fact]
    public void LevelStartActivatesItsLevelReadsTheScoreAndShowsAds()
    {
        PlayerPrefs.SetInt("TotalScore", 500);
        // "Level 3" should activate only Levels[2] and read the saved 500.
        LevelManager lm = Play(2);
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(lm.Levels, level => level.activeSelf));
        Assert.Equal(500, lm.TotalScore);
        Assert.EndsWith("[ads] banner 5\n", log.ToString());
        // The level has run 0.06 s, so the first interstitial is expected between 69.96 s and
        // 70.16 s, and "interstitial 4" between 129.96 s and 130.16 s.
        Engine.Run(69.9f);
        Assert.DoesNotContain("interstitial", log.ToString());
        Engine.Run(0.2f);
        Assert.Contains("[ads] interstitial 0", log.ToString());
        Engine.Run(59.8f);
        Assert.DoesNotContain("interstitial 4", log.ToString());
        Engine.Run(0.2f);
        Assert.EndsWith("[ads] interstitial 4\n", log.ToString());
    }

    [Fact]
    public void OnStartGameFiresAfterTimeBeforeStartAndPutsThePlayerOnTheSpawnPoint()
    {
        // Start ran in the third step, 0.06 s in; at 1.02 s only 0.96 s has passed, short of
        // timeBeforeStart, and at 1.06 s the full second has passed and the player is at the spawn
        // (0, -20).
        LevelManager lm = Play(2, 0.96f);
        Assert.Equal((true, At(0, -30)), (lm.timeStop, Player.position));
        Engine.Run(0.04f);
        Assert.Equal((false, At(0, -20)), (lm.timeStop, Player.position));
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAndRunningOutFailsTheLevel()
    {
        LevelManager lm = Play(0, 1);
        // 125.42 s is 2 minutes and 5.42 seconds, and one step of 0.02 s still shows "2:05".
        lm.SetTime(125.42f);
        Engine.Step();
        Assert.Equal("2:05", lm.TimerText.text);
        lm.SetTime(1.1f);
        Engine.Run(0.2f);
        // With nothing saved, the fail text reads "0 $", and the success text stays null.
        Assert.Equal(("0 $", null), (lm.FailScore.text, lm.SuccessScore.text));
    }

    [Fact]
    public void TimerRunningOutWinsOnceWhereSuccessFuncTimeWasSet()
    {
        LevelManager lm = Play(0, 1);
        lm.SuccessFuncTime(true);
        lm.SetTime(1.1f);
        Engine.Run(0.2f);
        // A crows win is expected to be worth 350.
        Assert.Equal((null, "350 $"), (lm.FailScore.text, lm.SuccessScore.text));
    }

    [Fact]
    public void SetControllTogglesTheCanvasOfPIndexAndAlwaysTheCountdown()
    {
        LevelManager lm = Play(0, 1);
        lm.SetIndex(1);
        lm.Set_Controll(false);
        // Index 1 with false leaves ControlInvector enabled, index 2 with true leaves ControlCar
        // disabled, and in both cases timeStop is the negation of the flag.
        Assert.Equal((false, true, true), (lm.ControlCar.enabled, lm.ControlInvector.enabled, lm.timeStop));
        lm.SetIndex(2);
        lm.Set_Controll(true);
        Assert.Equal((false, true, false), (lm.ControlCar.enabled, lm.ControlInvector.enabled, lm.timeStop));
    }

    [Fact]
    public void WinningAddsTheScoreShowsTheCanvasAndMarksTheLastLevelCompleted()
    {
        PlayerPrefs.SetInt("TotalScore", 100);
        LevelManager lm = Play(2, 1);
        lm.LevelUp(true);
        // The cows level is expected to add 850: 100 saved plus 850 gives 950, written to the text
        // and to PlayerPrefs at once.
        Assert.Equal(("950 $", 950), (lm.SuccessScore.text, PlayerPrefs.GetInt("TotalScore")));
        Engine.Run(3);
        Assert.Equal((true, false), (lm.canvasSuccess.activeSelf, lm.ControlInvector.enabled));
        Assert.True(MadLevelProfile.IsCompleted("Level 3"));
        // "Level 3" is last in the group, so after 6 s the same LevelManager is expected to
        // remain.
        Engine.Run(3);
        Assert.True(lm != null && lm == LevelManager.ins);
    }

    [Fact]
    public void AWinContinuesToTheNextLevelOfTheGroup()
    {
        LevelManager lm = Play(0, 1);
        lm.LevelUp(true);
        // The next level is expected to load between 5.16 s and 5.36 s after the win; after the
        // load, the destroyed old manager compares equal to null.
        Engine.Run(5.1f);
        Assert.True(lm != null);
        Engine.Run(0.2f);
        Assert.True(lm == null);
        // The new manager is expected to have index 1 and to have read the 350 that the win saved.
        Assert.Equal(("Level 2", 1, 350), (MadLevel.currentLevelName, LevelManager.ins.LevelIndex, LevelManager.ins.TotalScore));
    }

    [Fact]
    public void LosingShowsTheSavedScoreAndTheFailCanvasThreeSecondsLater()
    {
        LevelManager lm = Play(0, 1);
        PlayerPrefs.SetInt("TotalScore", 300);
        lm.LevelFail(true);
        Assert.Equal("300 $", lm.FailScore.text);
        // The canvas is expected to appear between 2.9 s and 3.1 s after the loss.
        Engine.Run(2.9f);
        Assert.False(lm.canvasFail.activeSelf);
        Engine.Run(0.2f);
        Assert.True(lm.canvasFail.activeSelf);
    }

    [Fact]
    public void PauseStopsControlsAndCountdownUntilResumeAndOKShowsAnAd()
    {
        LevelManager lm = Play(0, 2);
        lm.Pause();
        // While paused, the countdown text is expected not to change.
        string shown = lm.TimerText.text;
        Engine.Run(2);
        Assert.Equal((false, true, shown), (lm.ControlInvector.enabled, lm.canvasPause.activeSelf, lm.TimerText.text));
        lm.Resume();
        Engine.Run(2);
        Assert.True(lm.ControlInvector.enabled && !lm.canvasPause.activeSelf && shown != lm.TimerText.text);
        lm.Pause();
        lm.OK();
        Assert.True(lm.ControlInvector.enabled);
        Assert.EndsWith("[ads] interstitial 1\n", log.ToString());
    }

    [Fact]
    public void NextRestartAndRateLeaveTheLevel()
    {
        LevelManager lm = Play(0, 1);
        lm.Rate();
        lm.Next();
        Engine.Step();
        // Next is expected to load build index 1, LevelSelection.
        Assert.Equal(1, Application.loadedLevel);
        lm = Play(0);
        lm.Restart();
        Engine.Run(0.04f);
        Assert.True(lm == null && LevelManager.ins != null);
        // These lines pin the order: Rate's link before its interstitial, and Restart's
        // interstitial before the Farm reload.
        Assert.Contains("[url] https://example.com/rate\n[ads] interstitial 2\n", log.ToString());
        Assert.Contains("[ads] interstitial 3\n[scene] Farm\n", log.ToString());
    }

    [Fact]
    public void CrowsFleeFromThePlayerAndTheLastArrivalShowsTheScarecrow()
    {
        LevelManager lm = Play(0, 1);
        LevelSetting setting = LevelSetting.ins;
        EageleController[] birds = Array.ConvertAll(new[] { 0, 1, 2 }, i => Find<EageleController>("Crow " + i));
        // Bird 0 is expected to head for target 1 at first and for target 0 one second later.
        Assert.Equal(1, birds[0].Indextarget);
        Engine.Run(1);
        Assert.Equal(0, birds[0].Indextarget);
        // Puts the player 3.5 units in z past the bird and runs one step so the triggers see it.
        void Send(EageleController bird)
        {
            Player.position = bird.transform.position + At(0, 3.5f);
            Engine.Step();
        }
        Send(birds[0]);
        Send(birds[1]);
        Engine.Run(13);
        // Two of the three birds are expected to be gone after 13 s, with the scarecrow still
        // hidden until the last one arrives.
        Assert.True(lm.Crows == 1 && !setting.ScaryCrow.activeSelf && birds[0] == null);
        Send(birds[2]);
        Engine.Run(13);
        Assert.Equal(0, lm.Crows);
        Assert.True(setting.ImageInst.activeSelf && setting.ScaryCrow.activeSelf && setting.ArrowC.activeSelf && DistRandom.ins.DeActiveC);
        Assert.Null(GameObject.Find("CropAnim"));
    }

    [Fact]
    public void PromptShowsNearItsTargetHidesFarOrWhenDoneAndFollowsCropAnimTriggers()
    {
        LevelManager lm = Play(0, 1.1f);
        DistRandom prompt = Find<DistRandom>("Player");
        // Each call moves the player along x 0 towards the crop's spawn side and runs one step
        // before reading the prompt.
        bool Shown(float z)
        {
            Player.position = At(0, z);
            Engine.Step();
            return prompt.ScCart.activeSelf;
        }
        // The prompt is expected to appear between -13 and -11, to stay at -13 once it is shown
        // and to hide again at -16.
        Assert.Equal(new[] { false, false, true, true, false, true }, new[] { Shown(-20), Shown(-13), Shown(-11), Shown(-13), Shown(-16), Shown(-11) });
        lm.Completed = true;
        Assert.False(Shown(-11));
        lm.Completed = false;
        prompt.DeActiveC = true;
        Assert.False(Shown(-11));
        prompt.DeActiveC = false;
        prompt.SetTarget(null);
        // With no target, the CropAnim trigger alone is expected to decide: at -4 the distance is
        // under 4.5, so the objects touch, and at -6 they don't.
        Assert.Equal(new[] { true, false }, new[] { Shown(-4), Shown(-6) });
    }

    [Fact]
    public void SheepEatTheCropUntilThePlayerDrivesThemToThePen()
    {
        Play(1, 1);
        Sheep_GoatCOntroller sheep = Find<Sheep_GoatCOntroller>("Sheep 0");
        Vector3 start = sheep.transform.position;
        // The goat, sent away before its 5 s are up, goes to the pen first and is not back when the sheep eat.
        Player.position = At(8, 28);
        // The flock is expected to stay put until about 5 s after the level starts, 3.9 s plus the
        // 1.06 s already run.
        Engine.Run(3.9f);
        Assert.Equal(start, sheep.transform.position);
        Engine.Run(8);
        Assert.True(sheep.GetComponent<Animation>().IsPlaying("eat"));
        float fill = LevelSetting.ins.CropBar.fillAmount;
        Engine.Step();
        // Each of the two eating sheep is expected to add 0.0002 per step, while the goat is still
        // away.
        Assert.Equal(fill + 2 * 0.0002f, LevelSetting.ins.CropBar.fillAmount, 5);
        Assert.False(Find<Sheep_GoatCOntroller>("Goat").GoHome);
        Player.position = At(0, -5);
        Engine.Step();
        fill = LevelSetting.ins.CropBar.fillAmount;
        Engine.Step();
        Assert.Equal((true, fill), (sheep.GoHome, LevelSetting.ins.CropBar.fillAmount));
        // Next to the pen at (25, 0), the driven sheep are expected to stop and idle.
        Player.position = At(22, 0);
        Engine.Run(10);
        Assert.True(sheep.agent.isStopped && sheep.GetComponent<Animation>().IsPlaying("idle"));
        // Back at the spawn, far from the pen, the sheep are expected to move again and to stop
        // heading home.
        Player.position = At(0, -70);
        Engine.Run(0.04f);
        Assert.False(sheep.agent.isStopped || sheep.GoHome);
    }

    [Fact]
    public void AFullCropBarFailsTheLevelAndHidesTheAnimal()
    {
        LevelManager lm = Play(1, 12);
        // One step is expected to take the bar to 1, which ends the level and hides the animals.
        LevelSetting.ins.CropBar.fillAmount = 0.9999f;
        Engine.Step();
        Assert.Equal((true, false), (lm.Completed, GameObject.Find("Sheep 0") != null));
        Engine.Run(3);
        Assert.True(lm.canvasFail.activeSelf);
    }

    [Fact]
    public void CowsHeadHomeNearThePlayerAndTheSixthArrivalWins()
    {
        LevelManager lm = Play(2, 1);
        MoveHome cow = Find<MoveHome>("Cow 0");
        NavMeshAgent agent = cow.GetComponent<NavMeshAgent>();
        Assert.True(agent.isStopped);
        // (0, -8) is about 9.4 units from Cow 0 at (-5, 0), which is expected to start the cow
        // walking at 4.5, or at 6.5 while sprinting.
        Player.position = At(0, -8);
        Engine.Step();
        Assert.Equal((false, 4.5f), (agent.isStopped, agent.speed));
        Find<vThirdPersonController>("Player").isSprinting = true;
        Engine.Step();
        Assert.Equal(6.5f, agent.speed);
        for (int i = 0; i < 6; i++)
        {
            // (0, 39) is inside Home's trigger radius of 3, so each cow is counted in the step in
            // which it arrives.
            Find<MoveHome>("Cow " + i).transform.position = At(0, 39);
            Engine.Step();
            Assert.Equal((i + 1, i == 5), (lm.CowCollides, lm.Completed));
        }
        Assert.Null(GameObject.Find("Home Marker"));
    }

    [Fact]
    public void TheDogFollowsThePlayerWalkingOrRunningAndIdlesBesideHim()
    {
        Play(2, 1.1f);
        FollowMaster dog = Find<FollowMaster>("Dog");
        Player.position = At(0, -10);
        Engine.Step();
        // The dog is expected to walk at 1.5 while the player walks, run at 3.5 while he sprints,
        // and idle once it has caught up.
        Assert.True(dog.agent.speed == 1.5f && dog.GetComponent<Animation>().IsPlaying("walk"));
        Find<vThirdPersonController>("Player").isSprinting = true;
        Engine.Step();
        Assert.True(dog.agent.speed == 3.5f && dog.GetComponent<Animation>().IsPlaying("run"));
        Engine.Run(4);
        Assert.True(dog.GetComponent<Animation>().IsPlaying("idle"));
    }

    [Fact]
    public void TheSickAnimalWalksToItsWayPointHalfASecondAfterStart()
    {
        Play(1);
        Transform goat = GameObject.Find("Sick Goat").transform;
        Vector3 start = goat.position;
        // At 0.46 s the goat is expected not to have moved; it leaves at 0.5 s and needs about
        // 2.86 s for the 10 units, so by 3.66 s it is at the Vet.
        Engine.Run(0.4f);
        Assert.Equal(start, goat.position);
        Engine.Run(3.2f);
        Assert.Equal(GameObject.Find("Vet").transform.position, goat.position);
        Assert.True(goat.GetComponent<Animation>().IsPlaying("walk"));
    }

    [Fact]
    public void MusicSurvivesSceneLoadsUntilHomeRemovesIt()
    {
        Application.LoadLevel("MainMenu");
        Engine.Run(0.04f);
        GameObject music = GameObject.Find("MusicManager");
        Find<MainMenu>("MainMenu").Play();
        Engine.Run(0.06f);
        // The MusicManager object from the menu is expected to be alive in Farm.
        Assert.True(music != null && LevelManager.ins != null);
        LevelManager.ins.Home();
        Engine.Step();
        // Home is expected to load build index 0 and to remove the music object, so it compares
        // equal to null.
        Assert.True(music == null);
        Assert.Equal(0, Application.loadedLevel);
    }
}
