using System.Linq;
using Xunit;

public class CareerMapTests
{
    [Fact]
    public void CareerOpensTheMapWithOnlyTheFirstTournamentOpenAndItsBracketHoldsThePlayerAndSevenOpponents()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction Career", "call CharacterSelection.OnNextButtonClicked");
        string map = game.Do("show");
        Assert.Contains("Canvas/MapSelection/Tournament1/Names/Name: Northern Lights Cup", map);
        Assert.Contains("Canvas/MapSelection/Tournament10/Names/Country: Thailand", map);
        var buttons = game.Live<TournamentManager>().TournamentButtons;
        Assert.Equal(new[] { true, false, false }, buttons.Take(3).Select(b => b.interactable));

        game.Do("call TournamentManager.LoadTournament 0", "call Mainmenu.SelectAction Tournament");
        var names = game.Do("show").Split('\n').Where(l => l.StartsWith("Canvas/Tournament/Group")).Select(l => l.Split(": ")[1]).ToList();
        Assert.Equal(8, names.Distinct().Count());
        Assert.Equal("You", names[7]);
        Assert.Equal("Tournament", game.Get("Mainmenu.CurrentState"));
    }
}
