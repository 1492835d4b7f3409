// Scene "MainMenu": the Shop panel (the locker room, ShopManager) and its 3D character.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The items in ItemContent order: name, type, cost and the accuracy/agility/power they give when equipped.
    /// Racquets give accuracy and power, shoes agility, outfits only change the look.</summary>
    static readonly (string name, ShopItem.Type type, int cost, float acc, float agi, float pow)[] s_shopItems =
    {
        ("Racquet 1", ShopItem.Type.Racquet, 500, 2, 0, 2), ("Racquet 2", ShopItem.Type.Racquet, 1000, 4, 0, 4),
        ("Racquet 3", ShopItem.Type.Racquet, 2000, 6, 0, 6), ("Racquet 4", ShopItem.Type.Racquet, 3500, 8, 0, 8),
        ("Racquet 5", ShopItem.Type.Racquet, 5000, 10, 0, 10),
        ("Outfit 1", ShopItem.Type.Outfit, 300, 0, 0, 0), ("Outfit 2", ShopItem.Type.Outfit, 600, 0, 0, 0),
        ("Outfit 3", ShopItem.Type.Outfit, 1000, 0, 0, 0), ("Outfit 4", ShopItem.Type.Outfit, 1500, 0, 0, 0),
        ("Outfit 5", ShopItem.Type.Outfit, 2500, 0, 0, 0),
        ("Shoes 1", ShopItem.Type.Shoe, 400, 0, 2, 0), ("Shoes 2", ShopItem.Type.Shoe, 800, 0, 4, 0),
        ("Shoes 3", ShopItem.Type.Shoe, 1500, 0, 6, 0), ("Shoes 4", ShopItem.Type.Shoe, 2500, 0, 8, 0),
        ("Shoes 5", ShopItem.Type.Shoe, 4000, 0, 10, 0),
        ("Health", ShopItem.Type.Others, 250, 0, 0, 0), ("Investment", ShopItem.Type.Others, 500, 0, 0, 0),
        ("Protection", ShopItem.Type.Others, 350, 0, 0, 0),
    };

    /// <summary>
    /// Builds the locker room on menu.Shop: the player's stats, trophies, locker buttons, the item
    /// lists from s_shopItems, a separate 3D stage with both character models, and three
    /// confirmations on canvas. ShopManager receives all of these through its fields.
    /// </summary>
    static void MainMenuShop(Mainmenu menu, GameObject canvas)
    {
        var panel = menu.Shop;
        var shop = panel.AddComponent<ShopManager>();
        PlayerSheet(shop, panel, "Filler");   // the look materials are made by MainMenuCharacters, which runs first

        var trophies = Layout.Obj("Trophies", panel);
        var trophyList = new List<GameObject>();
        // Creates ten trophy objects, Trophy1 to Trophy10, all inactive, stored in LstTrophies in
        // that order.
        for (int i = 0; i < 10; i++) trophyList.Add(Layout.Obj("Trophy" + (i + 1), trophies, false));
        Layout.Set(shop, "LstTrophies", trophyList);

        // The locker's buttons, hidden while an item list is open.
        Layout.Set(shop, "LockerRoomButtons", new[] {
            Layout.Button("RacquetsButton", panel, () => shop.OnLockerRoomButtonsClicked(0), "RACQUETS").gameObject,
            Layout.Button("ShoesButton", panel, () => shop.OnLockerRoomButtonsClicked(1), "SHOES").gameObject,
            Layout.Button("OutfitsButton", panel, () => shop.OnLockerRoomButtonsClicked(2), "OUTFITS").gameObject,
            Layout.Button("PowerupsButton", panel, () => shop.OnLockerRoomButtonsClicked(3), "POWER-UPS").gameObject,
            Layout.Button("CharacterButton", panel, shop.OnCharacterClicked, "CHARACTER").gameObject });
        Layout.Button("BackButton", panel, menu.BackHandler, "BACK");

        // The item lists: BlackImage/<Type>Panel/Viewport/Content/<ItemName>/{Cost,ItemImage}, one toggle group a list.
        var container = Layout.Obj("BlackImage", panel, false);
        // The item container starts inactive. It holds the title, back, purchase, coin, XP, status
        // and stat-change Texts that every list shares.
        Layout.Set(shop, "ItemContainer", container);
        Layout.Set(shop, "ItemContainerTitle", Layout.Text("Title", container));
        Layout.Button("BackButton", container, shop.OnBackButtonInItemContainerClicked, "BACK");
        Layout.Set(shop, "PurchaseButton", Layout.Button("PurchaseButton", container, shop.OnPurchaseButtonClicked, "PURCHASE"));
        Layout.Set(shop, "InternalCoinsText", Layout.Text("CoinsText", container));
        Layout.Set(shop, "InternalExperienceText", Layout.Text("ExperienceText", container));
        Layout.Set(shop, "m_txtItemStatus", Layout.Text("ItemStatus", container));
        // Sets m_txtAccDeltaText, m_txtAgiDeltaText and m_txtPowDeltaText.
        foreach (string stat in new[] { "Acc", "Agi", "Pow" }) Layout.Set(shop, "m_txt" + stat + "DeltaText", Layout.Text(stat + "Delta", container));
        var lists = new Dictionary<ShopItem.Type, ToggleGroup>();
        foreach (var (type, field) in new[] { (ShopItem.Type.Racquet, "RacquetPanel"), (ShopItem.Type.Shoe, "ShoesPanel"),
            (ShopItem.Type.Outfit, "OutfitPanel"), (ShopItem.Type.Others, null) })
        {
            // The object names come from the enum, e.g. RacquetPanel and ShoePanel, while the
            // fields are RacquetPanel, ShoesPanel and OutfitPanel. The Others list has no field
            // and is reached only through lists here.
            var list = Layout.Add<ScrollRect>(type + "Panel", container, false);
            if (field != null) Layout.Set(shop, field, list.gameObject);
            // Each list's Content carries its own ToggleGroup, so at most one item is on within a
            // list, not across lists.
            lists[type] = Layout.Add<ToggleGroup>("Content", Layout.Obj("Viewport", list.gameObject));
        }
        var items = new List<ShopItem>();
        var objects = new List<GameObject>();
        var icons = new List<Image>();
        // One pass in table order fills all three lists, so index i names the same item in
        // ItemContent, ItemGameObjects and m_lstPurchasedEquipped: 0–4 are racquets, 5–9 outfits,
        // 10–14 shoes, and 15–17 Health, Investment and Protection.
        foreach (var (name, type, cost, acc, agi, pow) in s_shopItems)
        {
            items.Add(new ShopItem { ItemName = name, currentType = type, ItemCost = cost, Accuracy = acc, Agility = agi, Power = pow });
            // Each toggle is named after its item, e.g. "Racquet 3", and joins its type's group.
            var toggle = Layout.Toggle(name, lists[type].gameObject, lists[type]);
            // Fires both when the toggle turns on and when it turns off, and passes the toggle's
            // object either way.
            toggle.onValueChanged.AddListener(on => shop.OnItemClicked(toggle.gameObject));
            Layout.Text("Cost", toggle.gameObject, cost.ToString());
            Layout.Add<Image>("ItemImage", toggle.gameObject);
            // The status icon starts hidden.
            icons.Add(Layout.Add<Image>("StatusIcon", toggle.gameObject, false));
            objects.Add(toggle.gameObject);
        }
        Layout.Set(shop, "ItemContent", items);
        Layout.Set(shop, "ItemGameObjects", objects);
        Layout.Set(shop, "m_lstPurchasedEquipped", icons);

        // The character in the locker: a 3D stage with both models, moved aside while a list is open.
        var stage = Layout.Obj("LockerRoomCharacter", null, false, false);
        // The stage is not under canvas: it is created with no parent and starts inactive.
        Layout.Set(shop, "CharacterCanvas", stage);
        Layout.Set(shop, "MaleCharacterModel", LookModel("MaleModel", stage, true));
        Layout.Set(shop, "FemaleCharacterModel", LookModel("FemaleModel", stage, false));
        foreach (var (field, x) in new[] { ("m_tOriginalTransform", 0f), ("m_tFourByThreePanelTransform", -1.5f), ("m_tSixteenByNinePanelTransform", -2.5f) })
        {
            // Each anchor's name is the field name minus its first three characters, e.g.
            // m_tOriginalTransform becomes OriginalTransform.
            var place = Layout.Obj(field.Substring(3), stage.transform, true, false).transform;
            // The anchors sit at x 0, -1.5 and -2.5, all at z 5. The position is in world space
            // and is set after parenting.
            place.position = new Vector3(x, 0f, 5f);
            Layout.Set(shop, field, place);
        }

        foreach (var (field, message) in new[] {
            ("InsufficientFundsPanel", "NOT ENOUGH COINS. EARN FREE COINS?"),
            ("CharacterChangeConfirmationPanel", "CHANGING YOUR CHARACTER RESETS YOUR TOURNAMENTS. CONTINUE?"),
            ("BuyConfirmationPanel", "BUY THIS ITEM?") })
        {
            // The three confirmations sit on canvas, not on the panel, and each question is
            // written straight into its m_middleText.
            var popup = Confirmation(field, canvas);
            ((Text)Layout.Get(popup, "m_middleText")).text = message;
            Layout.Set(shop, field, popup);
        }
    }
}
