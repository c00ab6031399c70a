// Plays the Unity player's part for the main menu on the engine stand-in: builds the menu scene,
// plays frames at 60 per second, and presses the buttons that standard input names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds count new GameObjects, each switched off before it is returned, so the menu starts with
// every lock and panel hidden until it shows them itself.
GameObject[] Hidden(int count) => Enumerable.Range(0, count).Select(_ => { var panel = new GameObject(); panel.SetActive(false); return panel; }).ToArray();
// Joins the indices of the active objects with commas, e.g. with objects 0 and 2 active it gives
// "0,2", and it gives an empty string when none are active.
string Shown(GameObject[] objects) => string.Join(",", Enumerable.Range(0, objects.Length).Where(i => objects[i].activeSelf));

// When the first argument is missing or not a number, TryParse leaves questsCleared at 0. The
// value is stored before any frame is played.
int.TryParse(args.FirstOrDefault(), out int questsCleared);
PlayerPrefs.SetInt("questscleared", questsCleared);
// "offline" may appear anywhere among the arguments. If it comes first, the quest count parses as
// 0.
if (args.Contains("offline"))
{
    Application.internetReachability = NetworkReachability.NotReachable;
}
var menu = new MainMenuController
{
    LevelLocks = Hidden(10),
    LoadingPanel = Hidden(1)[0],
    ImageToFill = new Image(),
    Audio = new AudioSource(),
    Clip = new AudioClip(),
    RewardFailedPanel = Hidden(1)[0],
    AdPanels = Hidden(3),
};
MonoBehaviour.PlayFrame(1 / 60f);
for (string line; (line = Console.ReadLine()) != null;)
{
    // Removing empty entries lets repeated spaces pass. A blank line gives no words, matches no
    // case, and still prints the state.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault())
    {
        // int.Parse throws when the number is missing or not numeric, which ends the program.
        case "LoadLevel": menu.LoadLevel(int.Parse(words[1])); break;
        case "LoadSurvival": menu.LoadSurvival(); break;
        case "Rate": menu.Rate(); break;
        case "reward": menu.reward(); break;
        case "wait":
            // Seconds become frames at 60 per second, e.g. "wait 2.5" plays 150 frames and "wait
            // 0.01" rounds 0.6 up to 1 frame.
            for (int frame = 0; frame < Math.Round(double.Parse(words[1]) * 60); frame++)
            {
                MonoBehaviour.PlayFrame(1 / 60f);
            }
            break;
    }
    Console.WriteLine($"> {line}\n  locks shown: [{Shown(menu.LevelLocks)}]  loading panel: {menu.LoadingPanel.activeSelf}  bar: {menu.ImageToFill.fillAmount:0.000}  scene: {Application.loadedLevel}");
    Console.WriteLine($"  ad panels shown: [{Shown(menu.AdPanels)}]  reward failed: {menu.RewardFailedPanel.activeSelf}  clicks: {menu.Audio.played.Count}  store page: {Application.openedURL}");
    // A key that was never set prints as 0, because GetInt falls back to 0.
    Console.WriteLine("  " + string.Join(" ", new[] { "questmainnew", "adss_gameover", "adss_pause", "adss_clear", "adss_rewardVideo", "isswordhealth" }.Select(key => key + "=" + PlayerPrefs.GetInt(key))));
}
