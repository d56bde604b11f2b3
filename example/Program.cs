/*
 * Plays one scripted session through Scenes and prints what each step leaves on screen. It
 * launches to the game scene, declines the sign-in prompt, presses play and ends the tutorial. It
 * then holds touches left and right and reads the end screen and stored prefs. The steps must run
 * in this order, since each reading depends on the frames run before it.
 */
using System;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would, then plays one run as a player would and prints what the
/// screen shows at each step.
/// </summary>
public static class Program
{
    public static void Main()
    {
        int frames = Scenes.Launch();
        Console.WriteLine("Splash: 01_GameScene opened after " + frames + " frames, once the splash animation's first loop ended");
        Console.WriteLine("Menu: time scale " + Time.timeScale + ", sign-in prompt shown: " + Scenes.controller.signInPrompt.activeSelf);

        Scenes.controller.SignInPrompt(false);
        Console.WriteLine("Sign-in prompt answered no: prompt shown: " + Scenes.controller.signInPrompt.activeSelf);

        Scenes.playButton.onClick.Invoke();
        Console.WriteLine("Play: tutorial shown: " + Scenes.controller.tutorialCanvas.activeSelf);
        Scenes.controller.EndTutorial();
        Console.WriteLine("Tutorial ended: the run goes on, in-game canvas shown: " + Scenes.controller.inGameCanvas.activeSelf);

        Scenes.Hold(Scenes.Left, 8);
        Console.WriteLine("Held left for 8 frames: crab at " + Scenes.crab.transform.position + ", score " + Scenes.controller.scoreKeeper.myText.text
            + ", barnacles this run " + CurrencyKeeper.barnaclesCollectedInRun);

        int steps = 0;
        // This stops once the game-over canvas shows, or after 100 Hold calls. Each call runs two
        // frames, so the cap is 200 frames, or 4 s.
        while (!Scenes.controller.gameOverCanvas.activeSelf && steps++ < 100)
            Scenes.Hold(Scenes.Right, 1);
        Console.WriteLine("Held right: the wave reached the crab at " + Scenes.crab.transform.position + ", flood postcard shown: "
            + GameObject.Find("FloodPostcard").activeSelf);

        DeathScreenDisplay endScreen = Scenes.endScreen;
        Console.WriteLine("End screen: score " + endScreen.scoreText.text + ", " + endScreen.highscoreText.text
            + ", submit score button shown: " + endScreen.submitScoreButton.activeSelf);
        Console.WriteLine("Stored: barnacles " + PlayerPrefs.GetInt("barnacles") + ", high score " + PlayerPrefsManager.GetHighScore());

        // 80 frames at Step 0.02 s make 1.6 s of game time.
        Scenes.Frames(80);
        Console.WriteLine("After 1.6 s: restart and menu buttons shown: " + Scenes.controller.gameOverButtons[0].activeSelf);
    }
}
