/*
 * Checks buying and equipping gear in the locker room shop and that the result is saved.
 * InLockerRoom adds coins through GameConfig.Instance and asks for a save before opening the shop
 * and closing its coachmark. Saved parses ShopItems.belmerex as JSON into ShopItemsFile and
 * returns one entry, so each step can be checked against the disk and not only the screen. Touch
 * selects an item by setting its toggle.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LockerRoomTests
{
    /// <summary>
    /// The wait lets the shop react to the toggle before the screen is read.
    /// </summary>
    static void Touch(Game game, string item) { game.Do("set " + item + " true", "wait 1"); }

    static Game InLockerRoom(int coins)
    {
        var game = Game.AtMainMenu();
        GameConfig.Instance.IncreaseCurrentCoins(coins);
        GameConfig.Instance.RequestToSaveFile();
        game.Do("call Mainmenu.SelectAction LockerRoom", "wait 1", "call InstructionHandler.CloseButtonClick");
        return game;
    }

    /// <summary>
    /// The index follows the file's item order; in these tests 0 is the first racquet and 1 is
    /// Racquet 2.
    /// </summary>
    static ShopItemsData Saved(Game game, int index)
    {
        return JsonUtility.FromJson<ShopItemsFile>(File.ReadAllText(Path.Combine(game.Data, "ShopItems.belmerex"))).items[index];
    }

    [Fact]
    public void GearBoughtWithCoinsIsEquippedChangesStatsAndLookAndIsSaved()
    {
        var game = InLockerRoom(3400);
        // Button 0 opens the racquet list; button 1 opens the shoes list.
        game.Do("call ShopManager.OnLockerRoomButtonsClicked 0", "wait 1");
        Touch(game, "Racquet 2");
        Assert.Contains("Canvas/Shop/BlackImage/PurchaseButton/Text: PURCHASE", game.Do("show"));
        // Buying takes Purchase and then Yes; 3400 falls to 2400, so Racquet 2 costs 1000. It ends
        // up bought but not yet equipped.
        game.Do("call ShopManager.OnPurchaseButtonClicked", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1");
        string screen = game.Do("show");
        Assert.Contains("Canvas/Shop/CoinsText: 2400", screen);
        Assert.Contains("DFToastMessage/ToastMessage/Text: EQUIP TO USE PURCHASED GEAR", screen);
        Assert.Contains("PurchaseButton/Text: EQUIP", screen);
        Assert.Equal(1, Saved(game, 1).Bought);

        // Pressing the same button again equips the gear already bought.
        game.Do("call ShopManager.OnPurchaseButtonClicked", "wait 1");
        Assert.Contains("PurchaseButton/Text: EQUIPPED", game.Do("show"));
        Assert.Equal("Racquet2", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentRacket"));
        Assert.Equal("m_lstRacquetTextures2", game.Get("ShopManager.m_racquetMaterial.mainTexture.name"));
        // The texture must change in ShopManager's material and also on the racquet mesh of the
        // Rotator's first model.
        Assert.Equal("m_lstRacquetTextures2", game.Live<Rotator>().Models[0].transform.Find("Racquet").GetComponent<MeshRenderer>().sharedMaterial.mainTexture.name);

        // Shoes add agility and keep the racquet's bonus; a second racquet replaces the first.
        game.Do("call ShopManager.OnBackButtonInItemContainerClicked", "call ShopManager.OnLockerRoomButtonsClicked 1", "wait 1");
        // Buys the shoes selected when the list opens and equips them with the final press.
        game.Do("call ShopManager.OnPurchaseButtonClicked", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1", "call ShopManager.OnPurchaseButtonClicked");
        game.Do("call ShopManager.OnBackButtonInItemContainerClicked", "call ShopManager.OnLockerRoomButtonsClicked 0", "wait 1");
        Touch(game, "Racquet 3");
        game.Do("call ShopManager.OnPurchaseButtonClicked", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1");
        // Racquet 3 is bought but not yet equipped, so Racquet2 stays the racket; its price uses
        // up the remaining coins.
        Assert.Equal("Gender : Male :: Outfit : Default :: Racket : Racquet2 :: Shoes : Shoes1 :: SkinColor : Skin1", game.Get("GameConfig.CurrentPlayerPhysicalAttributes"));
        Assert.Equal("0", game.Get("GameConfig.CurrentCoins"));
        game.Do("call ShopManager.OnPurchaseButtonClicked");
        Assert.Equal(" Accuracy : 6 :: Agility : 2 :: Power : 6", game.Get("GameConfig.SecondaryPlayerAttributes"));
        // Equipping Racquet 3 clears Racquet 2's saved IsEquiped, so only one racquet is marked.
        Assert.False(Saved(game, 1).IsEquiped);
        Assert.True(Saved(game, 2).IsEquiped);

        // A file from a build that sold one item more still loads.
        string file = Path.Combine(game.Data, "ShopItems.belmerex");
        // Inserts an extra "Racquet 6" entry before the closing "]}", giving a file with one more
        // item than the shop sells.
        File.WriteAllText(file, File.ReadAllText(file).Replace("]}", ",{\"ItemName\":\"Racquet 6\",\"Bought\":1,\"IsEquiped\":false}]}"));
        game = game.Restart();
        game.Do("wait 5");
        Assert.Equal(" Accuracy : 6 :: Agility : 2 :: Power : 6", game.Get("GameConfig.SecondaryPlayerAttributes"));
        Assert.Equal("Gender : Male :: Outfit : Default :: Racket : Racquet3 :: Shoes : Shoes1 :: SkinColor : Skin1", game.Get("GameConfig.CurrentPlayerPhysicalAttributes"));
        game.Do("call Mainmenu.SelectAction LockerRoom", "wait 1", "call InstructionHandler.CloseButtonClick", "call ShopManager.OnLockerRoomButtonsClicked 0", "wait 1");
        // After the relaunch Racquet 3 is still selected and equipped; selecting Racquet 2 offers
        // EQUIP, because it was bought.
        Assert.True(game.Named("Racquet 3").GetComponent<Toggle>().isOn);
        Assert.Contains("PurchaseButton/Text: EQUIPPED", game.Do("show"));
        Touch(game, "Racquet 2");
        Assert.Contains("PurchaseButton/Text: EQUIP", game.Do("show"));
    }

    [Fact]
    public void TooFewCoinsOffersToEarnMoreAndADeclinedBuyCostsNothing()
    {
        var game = InLockerRoom(700);
        game.Do("call ShopManager.OnLockerRoomButtonsClicked 0", "wait 1");
        // With 700 coins the first racquet gets a buy confirmation; No leaves both the coins and
        // the saved Bought at 0.
        game.Do("call ShopManager.OnPurchaseButtonClicked", "wait 1", "call ConfirmationPopup.OnNoClicked", "wait 1");
        Assert.Equal("700", game.Get("GameConfig.CurrentCoins"));
        Assert.Equal(0, Saved(game, 0).Bought);
        Assert.Contains("PurchaseButton/Text: PURCHASE", game.Do("show"));

        Touch(game, "Racquet 2");
        // Racquet 2 costs 1000, more than 700, so an insufficient-funds panel replaces the buy
        // confirmation.
        game.Do("call ShopManager.OnPurchaseButtonClicked", "wait 1");
        Assert.True(game.Shown("InsufficientFundsPanel"));
        Assert.False(game.Shown("BuyConfirmationPanel"));
        game.Do("call ConfirmationPopup.OnNoClicked", "wait 1");
        Assert.True(game.Shown("Shop"));
        // Yes on that panel leaves the shop for the earn-coins screen and sets the menu state to
        // match, with nothing spent.
        game.Do("call ShopManager.OnPurchaseButtonClicked", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.True(game.Shown("EarnMoreCoins"));
        Assert.False(game.Shown("Shop"));
        Assert.Equal("EarnMoreCoins", game.Get("Mainmenu.CurrentState"));
        Assert.Equal("700", game.Get("GameConfig.CurrentCoins"));
        Assert.Equal(0, Saved(game, 1).Bought);
    }
}
