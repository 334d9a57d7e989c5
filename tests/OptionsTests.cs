// Jobs 5 and 6: options and key mapping, opened from the main menu.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens the options from the main menu and steps through the entries with arrow keys. It
/// checks the shown text against the settings or key bindings read back from the save, and against
/// the Screen values.
/// </summary>
public class OptionsTests
{
    /// <summary>
    /// Three DownArrows from New Game reach Options; the caller disposes of the returned session.
    /// </summary>
    static Play OpenOptions()
    {
        var p = new Play();
        p.Do("DownArrow", "DownArrow", "DownArrow", "Space");
        return p;
    }

    [Fact]
    public void OptionsShowStepSaveAndApply()
    {
        using var p = OpenOptions();
        Assert.True(p.Shows("80") && p.Shows("100") && p.Shows("1280x720") && p.Shows("On") && p.Shows("Keyboard"));

        // Sound starts at 80 and steps by 10 up to 100, so the presses give 90, 100 and then 100
        // again, each saved at once.
        p.Do("DownArrow", "RightArrow", "RightArrow", "RightArrow");
        Assert.True(p.Shows("100") && !p.Shows("80"));
        Assert.Equal(1f, SaveLoad.LoadSettings().soundVolume);
        p.Do("DownArrow", "LeftArrow");
        Assert.True(p.Shows("90"));
        Assert.Equal(0.9f, SaveLoad.LoadSettings().musicVolume);

        // Stepping the resolution changes only the shown value; Return applies it.
        p.Do("DownArrow", "RightArrow");
        Assert.True(p.Shows("1600x900"));
        Assert.Equal(1280, Screen.width);
        p.Do("Return");
        Assert.Equal((1600, 900), (Screen.width, Screen.height));

        p.Do("DownArrow", "DownArrow", "RightArrow", "RightArrow");
        Assert.True(p.Shows("Controller 2"));
        Assert.Equal(2, SaveLoad.LoadSettings().p1Input);
        // Fullscreen turned Off takes effect only when Escape leaves the options.
        p.Do("UpArrow", "LeftArrow");
        Assert.True(p.Shows("Off"));
        Assert.True(Screen.fullScreen);

        p.Do("Escape");
        Assert.False(Screen.fullScreen);
        Assert.True(p.Shows("New Game"));
        // Opened again in the window, the options keep its size.
        p.Do("DownArrow", "DownArrow", "DownArrow", "Space");
        Assert.True(p.Shows("1600x900"));
        Assert.Equal(2, SaveLoad.LoadSettings().selectedResolution);
    }

    [Fact]
    public void KeyMapperRebindsAndResets()
    {
        using var p = OpenOptions();
        // UpArrow wraps to the last entry, which opens the key mapper.
        p.Do("UpArrow", "Space");
        Assert.True(p.Shows("p1Confirm") && p.Shows("Keypad6"));

        // A mouse click while the slot waits is no key; the next key is taken.
        p.Do("Space", "click 10 10", "P");
        Assert.True(p.Shows("P"));
        Assert.Equal(KeyCode.P, SaveLoad.LoadControllerInput().p1Confirm);
        Assert.Equal(KeyCode.P, PlayerInput.getPlayerInput(1).confirmKey);

        p.Do("F1");
        Assert.False(p.Shows("P"));
        Assert.Equal(KeyCode.Space, SaveLoad.LoadControllerInput().p1Confirm);

        p.Do("Escape");
        Assert.True(p.Shows("Change Keyboard Mapping") && !p.Shows("p1Confirm"));
    }

    [Fact]
    public void KeyMapperRefusesAKeyInUse()
    {
        using var p = OpenOptions();
        // In the mapper, UpArrow wraps to the last slot, p4Right on Keypad6. W is already bound to
        // p1Up, so it is refused and both bindings stay as they were.
        p.Do("UpArrow", "Space", "UpArrow", "Space", "W");
        Assert.True(p.Shows("Keypad6"));
        Assert.Equal(KeyCode.Keypad6, SaveLoad.LoadControllerInput().p4Right);
        Assert.Equal(KeyCode.W, SaveLoad.LoadControllerInput().p1Up);
    }
}
