/*
 * Checks where the character selection screen stores the chosen gender and skin, and where it
 * leads next, for each way in. From Career the look is saved to the profile and the map follows.
 * From the locker room it is saved and the shop returns, while BACK or the back key discards the
 * changes. From Quick Match the look is stored only in the quick-match attributes before match
 * setup. Restarting over the same data shows which values persist.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterSelectionTests
{
    [Fact]
    public void LookChosenForTheCareerIsSavedAndKeptAcrossARestart()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction Career", "wait 1");
        Assert.Contains("Canvas/CharacterSelectionScreen/NextButton/Text: NEXT", game.Do("show"));
        // Toggles are chosen by object name; below, L.Brown gives Skin2 and R.Brown gives Skin3.
        game.Do("set Female true", "set L.Brown true");
        Assert.Equal("Female", game.Get("Rotator.Gender"));
        // Rotator keeps one model per gender, index 0 for male and 1 for female, and hides the
        // other.
        Assert.True(game.Live<Rotator>().Models[1].activeInHierarchy);
        Assert.False(game.Live<Rotator>().Models[0].activeSelf);

        game.Do("call CharacterSelection.OnNextButtonClicked", "wait 1");
        Assert.True(game.Shown("MapSelection"));
        Assert.False(game.Shown("CharacterSelectionScreen"));
        Assert.Equal("Female", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentGender"));
        Assert.Equal("Skin2", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentSkinColor"));

        // The restarted game reads its profile from the saved data, so the look chosen here is
        // what comes back.
        game = game.Restart();
        game.Do("wait 5");
        Assert.Equal("Female", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentGender"));
        Assert.Equal("Skin2", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentSkinColor"));
    }

    [Fact]
    public void FromTheLockerRoomSaveReturnsThereAndBackKeepsTheSavedLook()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction LockerRoom", "wait 1", "call InstructionHandler.CloseButtonClick", "call ShopManager.OnCharacterClicked", "wait 1");
        // Opened from the locker room, the same button reads SAVE instead of NEXT.
        Assert.Contains("Canvas/CharacterSelectionScreen/NextButton/Text: SAVE", game.Do("show"));
        game.Do("set Female true", "set R.Brown true", "call CharacterSelection.OnNextButtonClicked", "wait 1");
        Assert.True(game.Shown("Shop"));
        Assert.False(game.Shown("CharacterSelectionScreen"));
        Assert.Equal("True", game.Get("ShopManager.FemaleCharacterModel.activeInHierarchy"));
        Assert.Equal("Female", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentGender"));
        Assert.Equal("Skin3", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentSkinColor"));

        // Reopening shows the saved Female toggle on. Male and Peach are then picked and dropped
        // by BACK, so the profile stays Female with Skin3.
        game.Do("call ShopManager.OnCharacterClicked", "wait 1");
        Assert.True(game.Named("Female").GetComponent<Toggle>().isOn);
        game.Do("set Male true", "set Peach true", "call CharacterSelection.OnBackButtonClicked", "wait 1");
        Assert.True(game.Shown("Shop"));
        Assert.Equal("Female", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentGender"));
        Assert.Equal("Skin3", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentSkinColor"));

        // The back key does what BACK does; a quick match afterwards goes on to the match setup.
        game.Do("call ShopManager.OnCharacterClicked", "wait 1", "key escape");
        Assert.True(game.Shown("Shop"));
        Assert.False(game.Shown("CharacterSelectionScreen"));
        game.Do("key escape", "call Mainmenu.SelectAction QuickMatch", "call CharacterSelection.OnNextButtonClicked");
        Assert.True(game.Shown("CharacterCustomization"));
        // After Quick Match the harness finds no type named CharacterSelectionScreen.
        Assert.Equal("no type CharacterSelectionScreen", game.Get("CharacterSelectionScreen.x"));
    }

    [Fact]
    public void QuickMatchLookIsKeptForTheMatchOnlyAndLeavesTheProfile()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction QuickMatch", "wait 1");
        Assert.Contains("Canvas/CharacterSelectionScreen/NextButton/Text: NEXT", game.Do("show"));
        game.Do("set Female true", "set L.Brown true", "call CharacterSelection.OnNextButtonClicked", "wait 1");
        Assert.True(game.Shown("CharacterCustomization"));
        // Quick Match writes its own attribute set and leaves the profile at Male with Skin1.
        Assert.Equal("Female", game.Get("GameConfig.CurrentPlayerQuickMatchPhysicalAttributes.CurrentGender"));
        Assert.Equal("Skin2", game.Get("GameConfig.CurrentPlayerQuickMatchPhysicalAttributes.CurrentSkinColor"));
        Assert.Equal("Male", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentGender"));
        Assert.Equal("Skin1", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentSkinColor"));

        // The career's character screen shows the saved profile, not the quick-match look.
        game.Do("call Mainmenu.SelectAction MainMenu", "call Mainmenu.SelectAction Career", "wait 1");
        // Career's screen shows the profile's toggles, so the quick-match choice does not carry
        // over into it.
        Assert.True(game.Named("Male").GetComponent<Toggle>().isOn);
        Assert.True(game.Named("Peach").GetComponent<Toggle>().isOn);
        Assert.Equal("Male", game.Get("Rotator.Gender"));
        Assert.True(game.Live<Rotator>().Models[0].activeInHierarchy);

        // After a restart the profile is still Male, since Quick Match never saved to it.
        game = game.Restart();
        game.Do("wait 5");
        Assert.Equal("Male", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentGender"));
    }
}
