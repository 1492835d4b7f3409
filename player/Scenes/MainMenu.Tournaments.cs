// Scene "MainMenu": the tournament map and bracket.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Row t gives tournament t's country and name. Tournament(t) reads rows 0 to 9, one for each
    /// map button.
    /// </summary>
    static readonly string[,] s_tournaments =
    {
        { "Denmark", "Northern Lights Cup" }, { "Malaysia", "Monsoon Masters" }, { "India", "Lotus Shuttle Classic" },
        { "Japan", "Cherry Blossom Trophy" }, { "England", "Riverside Challenge" }, { "Korea", "Morning Calm Cup" },
        { "China", "Jade Dragon Masters" }, { "Indonesia", "Island Breeze Championship" }, { "France", "Golden Feather Grand Prix" },
        { "Thailand", "Temple Court Invitational" }
    };

    /// <summary>
    /// Fifteen names, one for each opponent ID from 1 to 15 that Tournament hands out.
    /// s_femaleNames has the same count.
    /// </summary>
    static readonly string[] s_maleNames =
    {
        "Anders Holmgaard", "Rahul Menon", "Kenta Morishita", "Jun-seo Baek", "Wei Tanling", "Budi Hartanto", "Oliver Pemberton",
        "Lucas Ferrand", "Niran Sukprasert", "Arif Zulkarnain", "Mads Vestergaard", "Vikram Desai", "Daiki Onoda", "Tae-yang Seo", "Hao Linfeng"
    };

    static readonly string[] s_femaleNames =
    {
        "Freja Lindholm", "Ananya Kulkarni", "Yui Nakagawa", "Seo-yeon Ahn", "Mei Qinghua", "Sari Wulandari", "Harriet Ashcombe",
        "Camille Vernet", "Pim Rattanakorn", "Nurul Aisyah", "Ida Rasmussen", "Priya Chandran", "Haruka Ishida", "Ji-woo Kwon", "Lan Xiaoyu"
    };

    /// <summary>
    /// Builds the map's ten buttons, each with a TournamentItem, plus the bracket's slots and
    /// highlights, the lost-match popup, and the opponents' names and sprites. TournamentManager
    /// receives all of these through its fields.
    /// </summary>
    static void MainMenuTournaments(Mainmenu menu, TournamentManager tournaments, GameObject canvas)
    {
        // The map: ten tournament buttons; each opens its bracket, as the scene's button wiring does.
        var map = menu.MapSelection;
        Layout.Set(tournaments, "m_tCoinsTextField", Layout.Text("Coins", map));
        Layout.Set(tournaments, "m_tExperienceTextField", Layout.Text("Experience", map));
        var buttons = new List<Button>();
        var items = new List<TournamentItem>();
        for (int t = 0; t < 10; t++)
        {
            // Every pass shares the loop variable t, so the lambda needs this copy. Without it,
            // every button would call LoadTournament(10) once the loop has ended.
            int id = t;
            // The labels run from "1" to "10". A click loads the tournament before calling
            // SelectAction("Tournament").
            var button = Layout.Button("Tournament" + (t + 1), map, () => { tournaments.LoadTournament(id); menu.SelectAction("Tournament"); }, "" + (t + 1));
            button.gameObject.AddComponent<Image>();
            var names = Layout.Add<TournamentMapSelectionNameHandler>("Names", button.gameObject);
            Layout.Set(names, "m_tCountryName", Layout.Text("Country", names.gameObject));
            Layout.Set(names, "m_tTournamentName", Layout.Text("Name", names.gameObject));
            // Both star objects start hidden.
            Layout.Set(names, "m_gOneStar", Layout.Obj("OneStar", names.gameObject, false));
            Layout.Set(names, "m_gThreeStars", Layout.Obj("ThreeStars", names.gameObject, false));
            Layout.Add<Image>("Line", button.gameObject).gameObject.AddComponent<LineImageScript>();
            buttons.Add(button);
            // buttons and items share index t, so button t + 1 pairs with TournamentItem t.
            items.Add(Tournament(t));
        }
        Layout.Set(tournaments, "TournamentButtons", buttons);
        Layout.Set(tournaments, "myTournamentConfig", items);

        // The bracket: four players a group, two semi-finals a side, the final and the winner, each an image and a name.
        var bracket = menu.Tournament;
        foreach (string list in new[] { "GroupA", "GroupB", "SemiFinalsA", "SemiFinalsB", "Finals" })
        {
            // Groups get four slots and the other lists two: "GroupA" gives GroupA1 to GroupA4 in
            // the field GroupAImages, and "Finals" gives Finals1 and Finals2 in FinalsImage.
            var slots = Enumerable.Range(1, list.StartsWith("Group") ? 4 : 2).Select(i => Layout.Add<Image>(list + i, bracket)).ToList();
            Layout.Set(tournaments, list + (list.StartsWith("Group") ? "Images" : "Image"), slots);
            // Adds one Name Text per slot, in slot order, into a field such as GroupAText.
            Layout.Set(tournaments, list + "Text", slots.Select(s => Layout.Text("Name", s.gameObject)));
        }
        var winner = Layout.Add<Image>("Winner", bracket);
        Layout.Set(tournaments, "WinnerImage", winner);
        Layout.Set(tournaments, "WinnerText", Layout.Text("Name", winner.gameObject));
        // These fields take player nodes, not images: each gets two blank LeaguePlayers.
        Layout.Set(tournaments, "SemiFinalsA", new[] { new LeaguePlayers(), new LeaguePlayers() });
        Layout.Set(tournaments, "SemiFinalsB", new[] { new LeaguePlayers(), new LeaguePlayers() });
        Layout.Set(tournaments, "Finals", new[] { new LeaguePlayers(), new LeaguePlayers() });
        // Creates three player highlights and one winner highlight, all hidden at start.
        Layout.Set(tournaments, "m_playerHighlights", Enumerable.Range(1, 3).Select(i => Highlight("PlayerHighlight" + i, bracket)));
        Layout.Set(tournaments, "m_winnerHighlight", Highlight("WinnerHighlight", bracket));
        Layout.Set(tournaments, "mPlayButton", Layout.Button("PlayButton", bracket, tournaments.OnPlayButtonClicked, "PLAY").gameObject);
        Layout.Set(tournaments, "mFirstTimeInstruction", Popup("FirstTimeInstruction", bracket));
        var replay = Confirmation("ReplayTournamentConfirmation", bracket);
        ((Text)Layout.Get(replay, "m_middleText")).text = "Play this tournament again? Its bracket starts over.";
        Layout.Set(tournaments, "m_replayTournamentConfirmation", replay);

        // After a lost career match, over the menu: the message and Back.
        var lost = (GameObject)Layout.Get(menu, "m_TournamentLostPopup");
        Layout.Text("Message", lost, "YOU LOST THE MATCH. THE TOURNAMENT STARTS OVER.");
        Layout.Button("BackButton", lost, menu.OnBackInTournamentLostPopupClicked, "BACK");

        // Opponents: name ID k is inspector entry k-1 (a blank goes in front at Awake); sprite ID k is entry k, 0 unused.
        Layout.Set(tournaments, "m_lstMaleNames", s_maleNames);
        Layout.Set(tournaments, "m_lstFemaleNames", s_femaleNames);
        Layout.Set(tournaments, "m_lstMaleSprites", Blank<Sprite>("MaleOpponent", 16));
        Layout.Set(tournaments, "m_lstFemaleSprites", Blank<Sprite>("FemaleOpponent", 16));
    }

    static Image Highlight(string name, GameObject parent)
    {
        // The Image is created hidden, and its AlphaAnimator points at this same Image.
        var image = Layout.Add<Image>(name, parent, false);
        Layout.Set(image.gameObject.AddComponent<AlphaAnimator>(), "m_image", image);
        return image;
    }

    /// <summary>Tournament t: seven opponents of distinct levels rising with t, and the player, strongest, at GroupB_Players[3].</summary>
    static TournamentItem Tournament(int t)
    {
        // The item is made at runtime with CreateInstance, not loaded as an asset.
        var item = ScriptableObject.CreateInstance<TournamentItem>();
        item.name = "Tournament" + (t + 1);
        item.TournamentCountryName = s_tournaments[t, 0];
        item.TournamentName = s_tournaments[t, 1];
        // The level range rises by one per tournament: t = 0 gives 1 to 2, and t = 9 gives 10 to
        // 11.
        item.minLevel = t + 1;
        item.maxLevel = t + 2;
        item.maxGroupA = item.maxGroupB = 4;
        item.GroupA_Players = new List<LeaguePlayers>();
        item.GroupB_Players = new List<LeaguePlayers>();
        // k = 0–3 fill GroupA at positions 0–3 and k = 4–7 fill GroupB in the same way, so k = 7
        // is GroupB position 3.
        for (int k = 0; k < 8; k++)
        {
            var node = new LeaguePlayers { Position = k % 4, CurrentGroup = k < 4 ? LeaguePlayers.Groups.GroupA : LeaguePlayers.Groups.GroupB };
            if (k == 7)
            {
                node.NodeType = LeaguePlayers.Type.Player;
                node.EnemyName = "You";
                // The player's level, t + 2, is the top of the range and above every opponent's
                // level.
                node.Level = t + 2;
            }
            else
            {
                node.NodeType = LeaguePlayers.Type.Enemy;
                // Seven consecutive values mod 15 never repeat, so the IDs within a tournament are
                // distinct: t = 0 gives 1–7, t = 1 gives 8–14, and t = 2 gives 15 and then 1–6.
                // The same string goes into EnemyName and ImageID.
                node.EnemyName = node.ImageID = "" + ((t * 7 + k) % 15 + 1);
                // Because 3 and 7 share no factor, (3k + t) % 7 takes each value from 0 to 6 once
                // as k runs from 0 to 6, giving offsets 0.1 to 0.7. For t = 0 the levels are 1.1,
                // 1.4, 1.7, 1.3, 1.6, 1.2 and 1.5.
                node.Level = t + 1 + 0.1f * ((k * 3 + t) % 7 + 1);
            }
            (k < 4 ? item.GroupA_Players : item.GroupB_Players).Add(node);
        }
        item.LocalCopyOfData = new SaveFile();
        // Three flags, all false at start.
        item.Dominated = new bool[3];
        return item;
    }
}
