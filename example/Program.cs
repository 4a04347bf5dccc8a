// The console host: it plays the Unity engine's part for the game's scripts. It lays out one scene,
// runs its frames and feeds it the input typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    // Lays out the scene: four hidden grounds, the quit dialog, the rate prompt and the sound icons,
    // each with its script.
    public static void BuildScene()
    {
        // The grounds get no box, so a tap never hits them and Main's listing skips them; each
        // starts hidden before its script is created.
        var grounds = Enumerable.Range(1, 4).Select(n => new GameObject("Ground" + n)).ToArray();
        foreach (var ground in grounds)
            ground.SetActive(false);
        // Creating the script queues it with the engine; its Start runs only on the first
        // Engine.Frame, so the whole scene must be built before that frame.
        new RandomizeGround { AllGrountTex = grounds };

        // Button boxes use screen coordinates, not offsets from the dialog. As children they lie
        // over the dialog's box in Raycast and vanish with it through activeInHierarchy.
        var quitGame = new GameObject("QuitGame", null, 0, 0, 300, 100);
        new GameObject("QuitYes", quitGame, 20, 50, 100, 40);
        new GameObject("QuitNo", quitGame, 180, 50, 100, 40);
        new QuitGameManager { QuitGameObj = quitGame };

        var rateGame = new GameObject("RateGame", null, 0, 200, 300, 100);
        new GameObject("RateNow", rateGame, 20, 250, 100, 40);
        new GameObject("NotNow", rateGame, 180, 250, 100, 40);
        new RateGameManager { RateGameObj = rateGame };

        new SoundController
        {
            // Both icons share the box x 700 to 750, y 0 to 50, so a tap there hits whichever of
            // them is shown.
            SoundOnObj = new GameObject("SoundOn", null, 700, 0, 50, 50),
            SoundOffObj = new GameObject("SoundOff", null, 700, 0, 50, 50),
        };
    }

    public static void Main()
    {
        BuildScene();
        // Only boxed objects are listed, for example "QuitYes: x 20 to 120, y 50 to 90".
        foreach (var obj in Engine.objects.Where(obj => obj.width > 0))
            Console.WriteLine($"{obj.name}: x {obj.x} to {obj.x + obj.width}, y {obj.y} to {obj.y + obj.height}");
        Engine.Frame();
        PrintState();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words[0] == "wait")
                    Engine.Wait(Number(words[1]));
                else
                {
                    if (words[0] == "back")
                        Input.PressKey(KeyCode.Escape);
                    else if (words[0] == "tap")
                        Input.EndTouch(new Vector2(Number(words[1]), Number(words[2])));
                    else if (words[0] == "click")
                        Input.ReleaseMouse(new Vector2(Number(words[1]), Number(words[2])));
                    else
                        throw new FormatException();
                    // One frame consumes the input, and Input.Clear at the frame's end drops it.
                    Engine.Frame();
                }
                PrintState();
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("commands: back | tap X Y | click X Y | wait SECONDS");
            }
        }
        if (Application.hasQuit)
            Console.WriteLine("quit");
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on every machine.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void PrintState()
    {
        var shown = Engine.objects.Where(obj => obj.activeInHierarchy).Select(obj => obj.name);
        Console.WriteLine($"shown: {string.Join(" ", shown)}; volume {AudioListener.volume}");
        if (Application.openedURL != null)
            Console.WriteLine("opened " + Application.openedURL);
        // Cleared after printing, so each opened URL is reported once.
        Application.openedURL = null;
    }
}
