/*
 * Checks that sound effects and background music play or stay silent according to the two Settings
 * sliders, and that turning music back on restarts it.
 */
using Xunit;

public class SoundTests
{
    /// <summary>
    /// Builds the path to one AudioManager source's playing flag, so "BackgroundSound" reads
    /// AudioManager.m_audioBackgroundSound.IsPlaying.
    /// </summary>
    static string Playing(Game game, string item) { return game.Get("AudioManager.m_audio" + item + ".IsPlaying"); }

    [Fact]
    public void MusicAndEffectsPlayOnlyWhileTheirSwitchIsOn()
    {
        var game = Game.AtMainMenu();
        Assert.Equal("True", Playing(game, "BackgroundSound"));
        game.Do("call AudioManager.PlayAudio ButtonSound");
        Assert.Equal("True", Playing(game, "ButtonSound"));
        game.Do("call AudioManager.StopAudio ButtonSound");
        Assert.Equal("False", Playing(game, "ButtonSound"));

        // Dropping the SFX slider to 0 stops the shot sound already playing and blocks later
        // effects, while the music goes on.
        game.Do("call Mainmenu.SelectAction Settings", "call AudioManager.PlayAudio ShotSound", "set SFXSlider 0");
        Assert.Equal("False", Playing(game, "ShotSound"));
        game.Do("call AudioManager.PlayAudio ButtonSound", "call AudioManager.PlayAudio SmashSound");
        Assert.Equal("False", Playing(game, "ButtonSound"));
        Assert.Equal("False", Playing(game, "SmashSound"));
        Assert.Equal("True", Playing(game, "BackgroundSound"));

        // With music at 0, both an explicit PlayAudio of it and a return to the main menu leave it
        // silent.
        game.Do("set MusicSlider 0", "call AudioManager.PlayAudio BackgroundSound");
        Assert.Equal("False", Playing(game, "BackgroundSound"));
        game.Do("key escape", "call Mainmenu.SelectAction MainMenu");
        Assert.Equal("False", Playing(game, "BackgroundSound"));

        game.Do("call Mainmenu.SelectAction Settings", "set MusicSlider 1", "set SFXSlider 1", "call AudioManager.PlayAudio ButtonSound");
        Assert.Equal("True", Playing(game, "BackgroundSound"));
        Assert.Equal("True", Playing(game, "ButtonSound"));
    }
}
