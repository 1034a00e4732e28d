/*
 * Tests the event screen through Host frames: an event that holds time until a choice is made, the
 * end phase after twenty years, and a farm going bankrupt. Each test builds a new Host, sets
 * GameManage fields directly to reach the state it needs, and fixes Random's seed where a draw
 * decides the outcome.
 */
using TMPro;
using Xunit;
using Random = UnityEngine.Random;

public class EventTests
{
    static string Label(UnityEngine.UI.Button button)
    {
        // Reads the label that MakeButton places as the button's child.
        return button.GetComponentInChildren<TextMeshProUGUI>().text;
    }

    [Fact]
    public void EventStopsTimeUntilAChoiceAppliesItsOutcome()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        game.houses = 1;
        // The first quarter draws an event, and then Elections, which Range(0, 7) could not give.
        Random.InitState(106);
        host.Frame("next");

        Assert.True(game.eventScreen.activeSelf);
        Assert.Equal("Elections are coming.", game.eventScreenScript.eventText.text);
        Assert.Equal("Promise nothing: happiness -5", Label(game.eventScreenScript.choice2));
        // While the event is open, this quarter leaves months at 3.
        host.Frame("next");
        Assert.Equal(3, game.months);
        host.Frame("choice1");

        Assert.False(game.eventScreen.activeSelf);
        Assert.Equal("80", game.moneyText.text);
        Assert.Equal("10", game.happinessText.text);
        // After the choice the quarters move again, 3 to 6.
        host.Frame("next");
        Assert.Equal(6, game.months);
    }

    [Fact]
    public void EndPhaseOnlyLowersHappinessAndEndsWhenPeopleMoveAway()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        // One quarter brings months from 237 to 240, twenty years, which starts the end phase.
        game.months = 237;
        host.Frame("build park");
        host.Frame("next");

        Assert.False(game.builder.activeSelf);
        Assert.False(game.grants.grantButton.activeSelf);
        Assert.False(game.grants.gameObject.activeSelf);
        Assert.False(game.eventScreenScript.choice2.gameObject.activeSelf);
        Assert.Equal(3, game.happiness);
        // With the builder hidden the command is ignored, so the park stays the only tile.
        host.Frame("build house");
        Assert.Single(game.tiles);

        // Forced values that push happiness below -50 within one quarter.
        game.happiness = -60;
        game.people = 5;
        host.Frame("next");
        // The park's +3 now lowers happiness, and below -50 people move away, which gives back 50.
        Assert.Equal(-13, game.happiness);
        Assert.Equal("Unhappy people are moving away.", game.eventScreenScript.eventText.text);
        Assert.Equal("OK", Label(game.eventScreenScript.choice1));
        host.Frame("choice1");

        Assert.Equal(0, game.people);
        Assert.True(game.endScreen.activeSelf);
        Assert.Equal("The city lasted 20 years", game.endText.text);
        // Quarters still run after the end screen: 240 becomes 243.
        host.Frame("next");
        Assert.Equal(243, game.months);
    }

    [Fact]
    public void BankruptcyClosesTheFirstFarm()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        // Tiles are farm, house, farm, so tiles[0] is the first farm.
        host.Frame("build farm");
        host.Frame("build house");
        host.Frame("build farm");
        host.Frame("next");
        UnityEngine.GameObject first = game.tiles[0];
        game.events.FarmBankrupt();
        Assert.Equal(2, game.farms);
        host.Frame("choice1");

        Assert.Equal(1, game.farms);
        // Three jobs remain, those of the one farm left standing.
        Assert.Equal(3, game.jobs);
        Assert.DoesNotContain(first, game.tiles);
        Assert.Equal("farm", game.tiles[1].GetComponent<Tile>().tileName);

        // A farm still under construction added no jobs, so closing it takes none.
        host.Frame("build farm");
        game.events.FarmBankrupt();
        host.Frame("choice1");
        game.events.FarmBankrupt();
        host.Frame("choice1");
        // Jobs end at 0 rather than below it, because the farm under construction gave none back.
        Assert.Equal(0, game.jobs);
    }
}
