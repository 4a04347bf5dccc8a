/*
 * Drives the host's scene frame by frame and checks what its scripts show, store and set after
 * taps, back presses and waits. Each test starts with Begin, which resets the static engine state
 * and points PlayerPrefs at a new empty temp file, so no state passes between tests. Tap and Back
 * set one frame's input and run exactly that frame. Timing comes from Engine.Wait, in steps of
 * 1/32 s of game time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    // Builds the host's scene over fresh stored values and runs its first frame.
    private static void Begin(string storedKey = null, int storedValue = 0)
    {
        Engine.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        // The value is stored before the first frame, so the scripts' Start can read it.
        if (storedKey != null)
            PlayerPrefs.SetInt(storedKey, storedValue);
        Program.BuildScene();
        Engine.Frame();
    }

    /// <summary>
    /// Single throws if the name is missing or repeated.
    /// </summary>
    private static GameObject Find(string name) => Engine.objects.Single(obj => obj.name == name);

    private static bool Shown(string name) => Find(name).activeInHierarchy;

    private static void Tap(string name)
    {
        var obj = Find(name);
        // The point sits one unit inside the box, for example (21, 51) for QuitYes. A button is
        // deeper than its dialog, so the tap hits the button.
        Input.EndTouch(new Vector2(obj.x + 1, obj.y + 1));
        Engine.Frame();
    }

    private static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
    }

    [Fact]
    public void BackKeyTogglesQuitDialogButNotWithinHalfASecond()
    {
        Begin();
        // This Back runs at game time 1/32. After Wait(0.4) the next Back runs at 15/32, 14/32 s
        // later, and after Wait(0.1) the third runs at 20/32.
        Back();
        Assert.True(Shown("QuitGame"));
        Engine.Wait(0.4);
        Back();
        Assert.True(Shown("QuitGame"));
        Engine.Wait(0.1);
        Back();
        Assert.False(Shown("QuitGame"));
    }

    [Fact]
    public void QuitNoClosesDialogAndBlocksBackKey()
    {
        Begin();
        Back();
        Engine.Wait(0.5);
        Tap("QuitNo");
        Assert.False(Shown("QuitGame"));
        Back();
        Assert.False(Shown("QuitGame"));
        Engine.Wait(0.5);
        Back();
        Assert.True(Shown("QuitGame"));
    }

    [Fact]
    public void QuitYesQuits()
    {
        Begin();
        // The dialog is hidden, so Raycast skips its buttons and this tap hits nothing.
        Tap("QuitYes");
        Assert.False(Application.hasQuit);
        Back();
        Tap("QuitYes");
        Assert.True(Application.hasQuit);
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(8, true)]
    [InlineData(13, true)]
    [InlineData(5, false)]
    public void RatePromptShowsOnlyAtCounts4And8And13(int count, bool shown)
    {
        Begin("showncomplete", count);
        Assert.Equal(shown, Shown("RateGame"));
    }

    [Fact]
    public void RateNowAdds100AndOpensStorePage()
    {
        Begin("showncomplete", 4);
        Tap("RateNow");
        Assert.Equal(104, PlayerPrefs.GetInt("showncomplete"));
        Assert.Equal("market://details?id=com.example.soccergame", Application.openedURL);
        Assert.False(Shown("RateGame"));
    }

    [Fact]
    public void NotNowAdds1AndHidesPrompt()
    {
        Begin("showncomplete", 8);
        Tap("NotNow");
        Assert.Equal(9, PlayerPrefs.GetInt("showncomplete"));
        Assert.Null(Application.openedURL);
        Assert.False(Shown("RateGame"));
    }

    [Fact]
    public void ExactlyOneRandomGroundIsShown()
    {
        // Select is lazy: the 40 scenes are built only when Distinct().Count() enumerates it. The
        // check fails only if all 40 picks are the same ground.
        var picked = Enumerable.Range(0, 40).Select(_ =>
        {
            Begin();
            return Enumerable.Range(1, 4).Single(n => Shown("Ground" + n));
        });
        Assert.True(picked.Distinct().Count() > 1);
    }

    [Fact]
    public void MissingSoundValueMeansOnAndIsStored()
    {
        Begin();
        // Nothing was stored before Begin, so a 1 here must have been written by the scene's
        // scripts.
        Assert.Equal(1, PlayerPrefs.GetInt("SoundValue"));
        Assert.True(Shown("SoundOn"));
        Assert.False(Shown("SoundOff"));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void StoredSoundValue0MeansOff()
    {
        Begin("SoundValue", 0);
        Assert.False(Shown("SoundOn"));
        Assert.True(Shown("SoundOff"));
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void TappingSoundIconsTogglesSound()
    {
        Begin();
        Tap("SoundOn");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundValue"));
        Assert.True(Shown("SoundOff"));
        Assert.Equal(0, AudioListener.volume);
        // A mouse release at y 1 lands inside the shared icon box, so the mouse path is checked as
        // well as touches.
        Input.ReleaseMouse(new Vector2(Find("SoundOff").x + 1, 1));
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("SoundValue"));
        Assert.True(Shown("SoundOn"));
        Assert.Equal(1, AudioListener.volume);
    }
}
