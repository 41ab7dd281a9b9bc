using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's Gameplay scene on the real LevelManage, pressing buttons as typed commands.</summary>
public class GameplayTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh writer holding only its
    /// own console lines.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameplayTests() => Console.SetOut(log);

    static LevelManage Play(int level, int color = 0)
    {
        Gameplay.Open(level, color);
        // Twenty seconds is enough for any of levels 1 to 10 to finish its cutscene and hand over,
        // as the first test checks. With 0.02-second frames this is Run over 1000 frames at
        // timeScale 1.
        Gameplay.Command("wait 20");
        return Gameplay.levelManage;
    }

    /// <summary>
    /// The lights are read from the PoliceLights on the object that AmbulanceSoundon refers to, and
    /// its activeLight setter logs each change.
    /// </summary>
    static bool Lights(LevelManage lm) => lm.AmbulanceSoundon.GetComponent<PoliceLights>().activeLight;

    [Theory]
    [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)]
    [InlineData(6)] [InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
    public void Level_opens_with_its_cutscene_then_hands_over_at_its_start_point(int level)
    {
        Gameplay.Open(level, 2);
        LevelManage lm = Gameplay.levelManage;
        // Levels are numbered from 1 while the scene arrays are indexed from 0, so level 3 uses
        // element 2.
        Assert.True(lm.CompleteCutScene_On_Off[level - 1].activeSelf);
        Assert.False(lm.Levels[level - 1].activeSelf);

        Gameplay.Command("wait 20");
        Assert.Same(lm.Ambulance.transform, lm.Rcccam.GetComponent<RCC_Camera>().playerCar);
        Assert.Equal(lm.Level_Start_Point[level - 1].transform.position, lm.Ambulance.transform.position);
        Assert.True(lm.Levels[level - 1].activeSelf);
        Assert.False(lm.CompleteCutScene_On_Off[level - 1].activeSelf);
        Assert.True(lm.Canvas.activeSelf);
        Assert.NotEmpty(lm.messageText.text);
        // Color 2 from Open must show as textures[2] on every MeshRenderer under the ambulance,
        // its own object included, since IsChildOf counts the object itself.
        Assert.All(lm.Ambulance.GetComponentsInChildren<MeshRenderer>(), m => Assert.Same(lm.textures[2], m.material.mainTexture));
    }

    [Fact]
    public void LevelNo_outside_1_to_10_runs_no_cutscene_and_starts_no_level()
    {
        // 11 lies past the ten levels, so no cutscene or level object may come on and the camera
        // keeps a null playerCar.
        LevelManage lm = Play(11);
        Assert.DoesNotContain(lm.CompleteCutScene_On_Off.Concat(lm.Levels), o => o.activeSelf);
        Assert.Null(lm.Rcccam.GetComponent<RCC_Camera>().playerCar);
    }

    [Fact]
    public void Pause_stops_time_after_its_dialogue_and_Resume_gives_it_back()
    {
        LevelManage lm = Play(1);
        Gameplay.Command("Pause");
        Assert.True(lm.Pause_Dialouge_Box.activeSelf);
        // The stub logs Java calls as the class name plus the GetStatic field plus the method, so
        // a Move call on currentActivity shows up as this text.
        Assert.Contains("currentActivity.Move", log.ToString());
        // Right after Pause time still runs; it reaches 0 only by the 1.5-second wait, so the stop
        // is scheduled rather than immediate.
        Assert.Equal(1, Time.timeScale);
        Gameplay.Command("wait 1.5");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Lights(lm));

        Gameplay.Command("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Lights(lm));
        Assert.False(lm.Pause_Dialouge_Box.activeSelf);
    }

    [Fact]
    public void Resume_within_the_pause_delay_cancels_it()
    {
        Play(1);
        Gameplay.Command("Pause");
        // Resuming after 1 second and waiting past 1.5 seconds in all leaves timeScale at 1, so
        // the scheduled stop never fires.
        Gameplay.Command("wait 1");
        Gameplay.Command("Resume");
        Gameplay.Command("wait 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Objective_panels_animate_then_swap()
    {
        LevelManage lm = Play(2);
        Gameplay.Command("Objective_Hide");
        // Animation's Play logs the object's name followed by plays animation and the clip name,
        // so each line names the panel that animated.
        Assert.Contains("ObjectiveShow plays animation Objective_hideAnim", log.ToString());
        Assert.Contains("ObjectiveHide_Btn plays animation Objective_hideAnim", log.ToString());
        Gameplay.Command("wait 2");
        Assert.False(lm.ObjectiveHide_Btn.activeSelf);
        Assert.True(lm.ObjectiveShow.activeSelf);

        Gameplay.Command("Objective_Show");
        Assert.Contains("ObjectiveHide_Btn plays animation Objective_BtnAnim", log.ToString());
        Gameplay.Command("wait 2");
        Assert.True(lm.ObjectiveHide_Btn.activeSelf);
        Assert.False(lm.ObjectiveShow.activeSelf);
    }

    [Fact]
    public void Restart_replays_the_level_from_its_cutscene()
    {
        Play(4);
        Gameplay.Command("Restart");
        LevelManage lm = Gameplay.levelManage;
        Assert.True(lm.CompleteCutScene_On_Off[3].activeSelf);
        Assert.False(lm.Levels[3].activeSelf);
    }

    [Fact]
    public void MainMenu_leaves_with_time_running()
    {
        Play(3);
        Gameplay.Command("onComplete");
        Gameplay.Command("wait 2");
        Gameplay.Command("MainMenu");
        // LoadScene only records the requested name, and the test checks it without loading the
        // menu.
        Assert.Equal("Main_Menu", SceneManager.requested);
        // onComplete stopped time, so this checks that leaving restores timeScale to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(3, 4)]
    [InlineData(10, 1)]
    public void Next_saves_and_opens_the_next_level(int level, int next)
    {
        Play(level);
        Gameplay.Command("Next");
        Assert.Equal(next, PlayerPrefs.GetInt("LevelNo"));
        Assert.True(Gameplay.levelManage.CompleteCutScene_On_Off[next - 1].activeSelf);
    }

    /// <summary>
    /// The cases are: completing 5 from 0 unlocked stores 6 and shows the rate-us dialogue; 2 from
    /// 0 stores 3; and 2 with 8 already unlocked keeps 8, so the count never goes down.
    /// </summary>
    [Theory]
    [InlineData(5, 0, 6, true)]
    [InlineData(2, 0, 3, false)]
    [InlineData(2, 8, 8, false)]
    public void Completing_a_level_unlocks_the_next_and_stops_time(int level, int unlocked, int unlocks, bool rateUs)
    {
        // PlayerPrefs persists between tests in this process, so each case sets its own starting
        // value first.
        PlayerPrefs.SetInt("UnlockLevels", unlocked);
        LevelManage lm = Play(level);
        Gameplay.Command("onComplete");
        Assert.Equal(unlocks, PlayerPrefs.GetInt("UnlockLevels"));
        Assert.Equal(rateUs, lm.Rate_us_Dialouge.activeSelf);
        Assert.Equal(!rateUs, lm.LevelCompleteDialouge.activeSelf);
        Gameplay.Command("wait 2");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Rate_us_opens_the_store_page_and_Later_goes_on_to_the_complete_dialogue()
    {
        LevelManage lm = Play(5);
        Gameplay.Command("onComplete");
        Gameplay.Command("rate_us");
        // The store link is built from Application.identifier, which is the stub's fixed value.
        Assert.Contains("opens market://details?id=" + Application.identifier, log.ToString());

        Gameplay.Command("Later");
        Assert.False(lm.Rate_us_Dialouge.activeSelf);
        Assert.True(lm.LevelCompleteDialouge.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Gameplay.Command("wait 2");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Time_running_out_offers_more_time_and_the_video_gives_it()
    {
        LevelManage lm = Play(1);
        Timer timer = lm.Levels[0].GetComponent<Timer>();
        // After 120 seconds, level 1's timer reaches 0:00 and Timer calls
        // RewardedVideoDialogueShow with Time.
        Gameplay.Command("wait 120");
        Assert.Equal((0, 0), (timer.Minutes, timer.Seconds));
        Assert.True(lm.RewardedTimerVideoDialogue.activeSelf);
        // Besides its own timeUp flag, the timer is switched off while the dialogue shows.
        Assert.False(timer.enabled);
        Assert.Equal(0, Time.timeScale);

        Gameplay.Command("AfterTimerWatchVideo");
        Assert.Equal(1, lm.TimerReviveHealthBar.fillAmount);
        Assert.False(lm.RewardedTimerVideoDialogue.activeSelf);
        Gameplay.Command("wait 1.5");
        // After the video the countdown runs again, and 1.5 seconds later it reads 1:29.
        Assert.Equal((1, 29), (timer.Minutes, timer.Seconds));
    }

    [Fact]
    public void Health_video_fills_the_health_bar()
    {
        LevelManage lm = Play(2);
        Ambulance ambulance = lm.Ambulance.GetComponent<Ambulance>();
        // The bar is lowered first so that the refill to 1 can be seen.
        ambulance.HealthBar.fillAmount = 0.25f;
        // This calls the same method that Timer calls, here with Health.
        Gameplay.Command("RewardedVideoDialogueShow Health");
        Assert.True(lm.RewardedHealthVideoDialogue.activeSelf);
        Assert.Equal(0, Time.timeScale);

        Gameplay.Command("AfterHealthWatchVideo");
        Assert.Equal(1, ambulance.HealthBar.fillAmount);
        Assert.Equal(1, lm.HealthReviveBar.fillAmount);
        Assert.False(lm.RewardedHealthVideoDialogue.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void No_video_fails_the_level()
    {
        LevelManage lm = Play(6);
        // Declining when no video is available shows the failed panel at once. Time keeps running
        // until the UI_Hide step 1.5 seconds later sets it to 0.
        Gameplay.Command("OkButtonNoVideoAvailable");
        Assert.True(lm.Level_Field.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Gameplay.Command("wait 1.5");
        Assert.True(lm.UI_Hide.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void AmbSoundOn_turns_the_lights_off_then_on()
    {
        LevelManage lm = Play(7);
        // Each AmbSoundOn press flips the lights, so two presses bring them back on.
        Gameplay.Command("AmbSoundOn");
        Assert.False(Lights(lm));
        Gameplay.Command("AmbSoundOn");
        Assert.True(Lights(lm));
    }
}
