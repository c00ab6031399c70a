using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the menu on the engine stand-in as Unity would: fields set as the scene sets them, frames
// played at 60 per second.
public class MainMenuControllerTests : IDisposable
{
    readonly MainMenuController menu = new MainMenuController
    {
        LevelLocks = new[] { Hidden(), Hidden(), Hidden() },
        LoadingPanel = Hidden(),
        ImageToFill = new Image(),
        Audio = new AudioSource(),
        Clip = new AudioClip(),
        RewardFailedPanel = Hidden(),
        AdPanels = new[] { Hidden(), Hidden() },
    };

    static GameObject Hidden()
    {
        var panel = new GameObject();
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The frame count is rounded, so 1.9 plays 114 frames, 0.2 plays 12, and 1/60.0 plays 1.
    /// </summary>
    static void Play(double seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            MonoBehaviour.PlayFrame(1 / 60f);
        }
    }

    public void Dispose()
    {
        // Without this, later tests' frames would keep stepping this controller.
        UnityEngine.Object.Destroy(menu);
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    [Fact]
    public void MenuEntryZeroesAdFlagsOpensClearedQuestsAndShowsAds()
    {
        string[] flags = { "adss_gameover", "adss_pause", "adss_clear", "adss_rewardVideo" };
        foreach (string flag in flags)
        {
            PlayerPrefs.SetInt(flag, 1);
        }
        PlayerPrefs.SetInt("questscleared", 1);

        Play(1 / 60.0);
        Assert.All(flags, flag => Assert.Equal(0, PlayerPrefs.GetInt(flag)));
        Assert.Equal(new[] { false, false, true }, menu.LevelLocks.Select(levelLock => levelLock.activeSelf));

        Play(1.9);
        Assert.Equal(0, PlayerPrefs.GetInt("adss_clear"));
        Play(0.2);
        Assert.Equal(1, PlayerPrefs.GetInt("adss_clear"));

        Play(1.8);
        Assert.DoesNotContain(menu.AdPanels, panel => panel.activeSelf);
        Play(0.2);
        Assert.Single(menu.AdPanels, panel => panel.activeSelf);
    }

    /// <summary>
    /// The quest-to-scene mapping is not the identity: quest 3 expects scene 3, but quest 4 expects
    /// scene 2.
    /// </summary>
    [Theory]
    [InlineData(3, 3)]
    [InlineData(4, 2)]
    public void QuestButtonLoadsItsSceneBehindAFillingBar(int quest, int scene)
    {
        menu.LoadLevel(quest);
        Assert.Equal(new[] { menu.Clip }, menu.Audio.played);
        Assert.Equal(quest, PlayerPrefs.GetInt("questmainnew"));
        Assert.True(menu.LoadingPanel.activeSelf);

        Play(1);
        Assert.InRange(menu.ImageToFill.fillAmount, 0.1f, 0.9f);
        Play(3);
        Assert.Equal(scene, Application.loadedLevel);
    }

    [Fact]
    public void QuestOutsideZeroToNineLoadsNothing()
    {
        menu.LoadLevel(10);
        Assert.False(menu.LoadingPanel.activeSelf);
        Assert.NotEqual(10, PlayerPrefs.GetInt("questmainnew"));
    }

    [Fact]
    public void SurvivalLoadsSceneOne()
    {
        menu.LoadSurvival();
        Play(4);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void BarFillsToSixtyPercentIn120FramesThenSlower()
    {
        menu.LoadSurvival();
        Play(2);
        // 120 frames reaching 0.6 means 0.005 per frame. The 30 frames that follow add only 0.015,
        // which is 0.0005 per frame.
        Assert.Equal(0.6, menu.ImageToFill.fillAmount, 3);
        Play(0.5);
        Assert.Equal(0.615, menu.ImageToFill.fillAmount, 3);
    }

    [Fact]
    public void SecondLoadStartsItsBarFromZero()
    {
        menu.LoadSurvival();
        Play(4);
        menu.LoadLevel(0);
        Assert.Equal(0, menu.ImageToFill.fillAmount);
    }

    [Fact]
    public void RateAsksForTheAppsStorePage()
    {
        menu.Rate();
        Assert.EndsWith("=com.example.app", Application.openedURL);
    }

    [Fact]
    public void RewardIsGrantedOnline()
    {
        PlayerPrefs.SetInt("isswordhealth", 1);
        menu.reward();
        Assert.Equal(0, PlayerPrefs.GetInt("isswordhealth"));
        Assert.Equal(1, PlayerPrefs.GetInt("adss_rewardVideo"));
    }

    [Fact]
    public void RewardOfflineGrantsNothingAndShowsTheFailurePanelFor2Seconds()
    {
        // Dispose restores reachability after this test.
        Application.internetReachability = NetworkReachability.NotReachable;
        PlayerPrefs.SetInt("isswordhealth", 1);
        menu.reward();
        Assert.Equal(1, PlayerPrefs.GetInt("isswordhealth"));
        Assert.Equal(0, PlayerPrefs.GetInt("adss_rewardVideo"));
        Assert.True(menu.RewardFailedPanel.activeSelf);

        Play(1.9);
        Assert.True(menu.RewardFailedPanel.activeSelf);
        Play(0.2);
        Assert.False(menu.RewardFailedPanel.activeSelf);
    }

    [Fact]
    public void SwordsPurchaseUnlocksTheSwords()
    {
        menu.SwordsIAP();
        Assert.Equal(3, PlayerPrefs.GetInt("rareswords"));
        Assert.All(new[] { "item9unlocked", "item10unlocked", "item11unlocked" }, item => Assert.Equal(1, PlayerPrefs.GetInt(item)));
    }
}
