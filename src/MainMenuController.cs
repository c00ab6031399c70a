/*
 * Drives a main menu scene. On start it resets four ad flags in PlayerPrefs to 0, hides or shows
 * level locks based on stored progress, and schedules one delayed flag write and a repeating
 * random panel display. Level buttons save the chosen index in PlayerPrefs and start an async
 * scene load, and a coroutine shows that load's progress on a fill image. LoadingProgress and
 * counter are shared between the load starters and showProgress, so LoadingProgress must be
 * assigned before the coroutine starts. Other handlers play a click sound, open a store page,
 * write reward or purchase flags, or briefly show a failure panel when offline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    [Space(3)]
    [Header("Level Manager")]
    public GameObject[] LevelLocks;

    [Space(3)]
    [Header("Loading")]
    public GameObject LoadingPanel;
    public Image ImageToFill;
    /// <summary>
    /// Assigned by LoadLevel or LoadSurvival just before showProgress starts polling it.
    /// </summary>
    AsyncOperation LoadingProgress;
    /// <summary>
    /// Displayed load percentage from 0 to 100, which showProgress divides by 100 to get the fill
    /// amount.
    /// </summary>
    float counter;

    [Space(3)]
    [Header("Sound")]
    public AudioSource Audio;
    public AudioClip Clip;

    [Space(3)]
    [Header("Ads")]
    public GameObject RewardFailedPanel;
    public GameObject[] AdPanels;
    int Index;

    // Start is called before the first frame update
    void Start()
    {
        // These flags are reset on every menu load, and ShowAd sets adss_clear back to 1 two
        // seconds later.
        PlayerPrefs.SetInt("adss_gameover", 0);
        PlayerPrefs.SetInt("adss_pause", 0);
        PlayerPrefs.SetInt("adss_clear", 0);
        PlayerPrefs.SetInt("adss_rewardVideo", 0);
        LevelLocksManager();
        Invoke("ShowAd", 2f);
        // ShowMyAd first runs after 4 seconds and then every 8 seconds while this component is
        // active.
        InvokeRepeating("ShowMyAd", 4f, 8f);

    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Rate()
    {
        ButtonClick();
        string appId = "com.example.app";

        Singleton<AppstoreHandler>.Instance.openAppInStore(appId);
    }

    void LevelLocksManager()
    {
        // Lock i is hidden when i <= questscleared. For example, a value of 2 hides locks 0 to 2
        // and shows lock 3 and up. A missing key reads as 0, so lock 0 is hidden.
        for (int i = 0; i < LevelLocks.Length; i++)
        {
            if(i <= PlayerPrefs.GetInt("questscleared"))
            {
                LevelLocks[i].SetActive(false);
            }
            else
            {
                LevelLocks[i].SetActive(true);
            }
        }
    }

    public void LoadLevel(int x)
    {
        ButtonClick();
        // Even values load build index 2 and odd values load build index 3, and each stores its
        // own value in questmainnew. A value outside 0 to 9 plays the click sound but loads
        // nothing.
        switch (x)
        {
            case 0:
                PlayerPrefs.SetInt("questmainnew",0);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(2);
                StartCoroutine(showProgress());
                break;

            case 1:
                PlayerPrefs.SetInt("questmainnew", 1);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(3);
                StartCoroutine(showProgress());
                break;

            case 2:
                PlayerPrefs.SetInt("questmainnew", 2);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(2);
                StartCoroutine(showProgress());
                break;

            case 3:
                PlayerPrefs.SetInt("questmainnew", 3);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(3);
                StartCoroutine(showProgress());
                break;

            case 4:
                PlayerPrefs.SetInt("questmainnew", 4);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(2);
                StartCoroutine(showProgress());
                break;

            case 5:
                PlayerPrefs.SetInt("questmainnew", 5);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(3);
                StartCoroutine(showProgress());
                break;

            case 6:
                PlayerPrefs.SetInt("questmainnew", 6);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(2);
                StartCoroutine(showProgress());
                break;

            case 7:
                PlayerPrefs.SetInt("questmainnew", 7);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(3);
                StartCoroutine(showProgress());
                break;

            case 8:
                PlayerPrefs.SetInt("questmainnew", 8);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(2);
                StartCoroutine(showProgress());
                break;

            case 9:
                PlayerPrefs.SetInt("questmainnew", 9);
                LoadingPanel.SetActive(true);
                LoadingProgress = Application.LoadLevelAsync(3);
                StartCoroutine(showProgress());
                break;
        }
    }

    public void LoadSurvival()
    {
        ButtonClick();
        LoadingPanel.SetActive(true);
        LoadingProgress = Application.LoadLevelAsync(1);
        StartCoroutine(showProgress());
    }

    /// <summary>
    /// The bar moves on a fixed per-frame schedule, not with the real load progress. At 0.5 per
    /// frame it reaches 60 after 120 frames, then about 400 frames at 0.05 take it to 80, then
    /// about 2000 frames at 0.01 take it near 100, where it stops.
    /// </summary>
    IEnumerator showProgress()
    {
        counter = 0;
        while (!LoadingProgress.isDone)
        {
            ImageToFill.fillAmount = counter / 100f;
            if (counter < 60)
            {
                counter += 0.5f;
            }
            else if (counter < 80)
            {
                counter += 0.05f;
            }
            else if (counter < 100)
            {
                counter += 0.01f;
            }
            yield return null;
        }
        counter = 100;
    }

    void ShowAd()
    {
        PlayerPrefs.SetInt("adss_clear", 1);
    }

    public void ButtonClick()
    {
        // Plays the clip at 0.7 volume scale without interrupting other sounds on this source.
        Audio.PlayOneShot(Clip, 0.7f);
    }

    void ShowMyAd()
    {
        // The integer overload of Random.Range excludes the maximum, so any index from 0 to
        // Length-1 can be picked. This method never deactivates panels.
        Index = Random.Range(0, AdPanels.Length);
        AdPanels[Index].SetActive(true);
    }

    public void reward()
    {
        // Reward flags are written only when a network is reachable. Otherwise the failure panel
        // shows for 2 seconds.
        if (internetstatus())
        {
            PlayerPrefs.SetInt("isswordhealth", 0);

            PlayerPrefs.SetInt("adss_rewardVideo", 1);

        }
        else
        {
            RewardFailedPanel.SetActive(true);
            Invoke("closemessage", 2f);

        }
    }

    void closemessage()
    {
        RewardFailedPanel.SetActive(false);
    }

    public static bool internetstatus()
    {
        // NotReachable only reports that no network is available. Any other value does not prove
        // the internet can be reached.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void SwordsIAP()
    {
        // Writes fixed values with no checks, so calling it more than once leaves the same result.
        PlayerPrefs.SetInt("rareswords", 3);
        PlayerPrefs.SetInt("item9unlocked", 1);
        PlayerPrefs.SetInt("item10unlocked", 1);
        PlayerPrefs.SetInt("item11unlocked", 1);
    }

}
