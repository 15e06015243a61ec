// The start: does the engine's part with the stand-ins of stubs/. It opens the main menu, presses
// Play, lets the level-select stand-in load the level that the command line names (0, 1 or 2), walks
// the player as a player would, steps the frames and prints what the game does.
using System;
using Invector.CharacterController;
using MadLevelManager;
using UnityEngine;

Scenes.Chosen = "Level " + (int.Parse(args.Length > 0 ? args[0] : "0") + 1);
Scenes.Register();
Application.LoadLevel("MainMenu");
Engine.Run(1);
Console.WriteLine("[player] presses Play");
GameObject.Find("MainMenu").GetComponent<MainMenu>().Play();
LevelManager lm = null;
LevelSetting setting = null;
string shown = "";
double start = 0, ended = 0;
while (Engine.time < 300 && (ended == 0 || Engine.time < ended + 3))
{
    Engine.Step();
    if (LevelManager.ins == null)
    {
        continue;
    }
    if (LevelManager.ins != lm)
    {
        lm = LevelManager.ins;
        setting = lm.Levels[lm.LevelIndex].GetComponent<LevelSetting>();
        start = Engine.time;
        Console.WriteLine($"[level] {MadLevel.currentLevelName}: Levels[{lm.LevelIndex}], saved TotalScore {lm.TotalScore}");
    }
    Transform player = setting.PlayerC;
    bool scarecrow = setting.ScaryCrow?.activeSelf == true;
    if (!lm.timeStop && !lm.Completed)
    {
        vThirdPersonController controller = player.GetComponent<vThirdPersonController>();
        controller.isSprinting = Engine.time - start > 4 && Engine.time - start < 8;
        player.position = Vector3.MoveTowards(player.position, Target(), (controller.isSprinting ? 6 : 3) * Time.deltaTime);
        if (scarecrow && player.position.magnitude < 1)
        {
            // No script sets the scarecrow: the scene's own event calls LevelUp.
            Console.WriteLine("[player] sets the scarecrow in the middle of the field");
            lm.LevelUp(true);
        }
    }
    string now = (lm.LevelIndex == 0 ? $"crows {lm.Crows}, prompt {GameObject.Find("Prompt") != null}, scarecrow {scarecrow}"
        : lm.LevelIndex == 1 ? $"crop bar {setting.CropBar.fillAmount:0.0}" : $"cows home {lm.CowCollides}")
        + $" | success {lm.canvasSuccess.activeSelf}, fail {lm.canvasFail.activeSelf} | score text {lm.SuccessScore.text ?? lm.FailScore.text}, saved TotalScore {PlayerPrefs.GetInt("TotalScore")}";
    if (now != shown || (int)(Engine.time / Engine.step) % 250 == 0)
    {
        Console.WriteLine($"[{Engine.time,5:0.0} s] timer {lm.TimerText.text} | {shown = now}");
    }
    if (ended == 0 && (lm.canvasSuccess.activeSelf || lm.canvasFail.activeSelf))
    {
        ended = Engine.time;
    }
}
Console.WriteLine("[end] current level: " + MadLevel.currentLevelName);

// Where the player walks: to each bird that has not fled, then to the middle of the field; to the
// spot where the sheep eat; behind the cows to their home.
Vector3 Target()
{
    if (lm.LevelIndex > 0)
    {
        return GameObject.Find(lm.LevelIndex == 1 ? "EatSpot" : "Home").transform.position;
    }
    if (setting.ScaryCrow.activeSelf)
    {
        return new Vector3();
    }
    for (int i = 0; i < 3; i++)
    {
        GameObject bird = GameObject.Find("Crow " + i);
        if (bird != null && !bird.GetComponent<EageleController>().FarPlayer)
        {
            return bird.transform.position;
        }
    }
    return setting.PlayerC.position;
}
