/*
 * Tests the quarter's bookkeeping, building, hovering and demolishing, each on a new Host, reading
 * results back from GameManage's fields and the labels it writes. CalculateCircumstances is also
 * called directly, with no frame, to check money, happiness, energy and food from set surpluses, a
 * deficit and debt. Tests do not run in parallel, since every Host replaces the one active scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is static, so one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    [Fact]
    public void QuarterMovesTimeAndWeatherAndTurnsYieldsIntoMoney()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        host.Frame("build farm");
        // One quarter moves time by 3 months.
        host.Frame("next");

        Assert.Equal("0 years 3 months", game.timeText.text);
        Assert.StartsWith("Weather: Winter", game.weatherText.text);
        // 85 after the farm; its energy -1 costs 2 and its pollution -1 costs 2 more and 2 happiness.
        // Its food needs a shop.
        Assert.Equal("81", game.moneyText.text);
        Assert.Equal("-2", game.happinessText.text);
        Assert.Equal("0", game.foodText.text);
        host.Frame("next");
        Assert.StartsWith("Weather: Spring", game.weatherText.text);
        // The second quarter costs the same 4 again: 81 becomes 77.
        Assert.Equal("77", game.moneyText.text);
    }

    [Fact]
    public void CircumstancesEarnSurplusChargeDoubleDeficitAndDebt()
    {
        GameManage game = new Host().gameManage;
        game.money = -5;
        game.energyAdd = 4;
        game.foodAdd = -3;
        // Called directly, without a frame, on the values set above.
        game.CalculateCircumstances();

        Assert.Equal(-7, game.money);
        Assert.Equal(-2, game.happiness);
        Assert.Equal(4, game.energy);
        Assert.Equal(-3, game.food);
        Assert.Equal(0, game.moneyAdd);
    }

    [Fact]
    public void BuildingChargesAtOnceAndHouseWaitsForJobs()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        host.Frame("build house");
        // The house costs 20 at once: 100 becomes 80.
        Assert.Equal(80, game.money);
        host.Frame("next");
        Tile house = game.tiles[0].GetComponent<Tile>();
        // The house is still unbuilt after a quarter, because no tile offers jobs yet.
        Assert.False(house.builtHouse.activeSelf);

        host.Frame("build shop");
        host.Frame("build farm");
        host.Frame("next");
        // The house looked for jobs before the shop and farm finished this quarter.
        Assert.False(house.builtHouse.activeSelf);
        Assert.Equal(0, game.people);
        host.Frame("next");

        Assert.True(house.builtHouse.activeSelf);
        Assert.Equal(4, game.people);
        Assert.Equal(2, game.jobs);
        // Tiles in build order: house, shop, farm; the four residents fill two jobs each at the
        // shop and the farm.
        Assert.Equal(new[] { 0, 2, 2 }, game.tiles.Select(t => t.GetComponent<Tile>().peopleWorking));
    }

    [Fact]
    public void InspectorShowsTheHoveredTile()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        host.Frame("build house");
        host.Frame("hover 1");

        Assert.True(game.inspector.gameObject.activeSelf);
        Assert.Equal("People living 4", game.inspector.peopleLText.text);
        // Both come from the house prefab: 4 people and food -2.
        Assert.Equal("Food -2", game.inspector.foodText.text);
        host.Frame("leave");
        Assert.False(game.inspector.gameObject.activeSelf);
    }

    [Fact]
    public void DemolishingRemovesOnlyTheTileUnderTheMouse()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        host.Frame("build house");
        host.Frame("build farm");
        host.Frame("demolish");
        // A click in demolish mode with no tile hovered removes nothing.
        host.Frame("click");
        Assert.Equal(2, game.tiles.Count);

        host.Frame("hover 2");
        SpriteRenderer farm = game.tiles[1].GetComponent<SpriteRenderer>();
        Assert.Equal(Color.red, farm.color);
        // In demolish mode hovering marks the tile red instead of opening the inspector.
        Assert.False(game.inspector.gameObject.activeSelf);
        host.Frame("leave");
        Assert.Equal(Color.white, farm.color);
        host.Frame("hover 2");
        host.Frame("click");

        Assert.Equal("house", Assert.Single(game.tiles).GetComponent<Tile>().tileName);
        Assert.Equal(63, game.money);
        Assert.False(game.demolishMode);
        // Demolishing ends demolish mode.
        Assert.Equal(0, game.jobs);

        // A built factory takes its jobs with it, so the waiting house keeps waiting.
        host.Frame("build factory");
        host.Frame("next");
        host.Frame("next");
        // After two quarters, six months, the factory is built and adds its 8 jobs.
        Assert.Equal(8, game.jobs);
        host.Frame("demolish");
        host.Frame("hover 2");
        host.Frame("click");
        Assert.Equal(0, game.jobs);
        host.Frame("next");
        // With the factory gone, the house still has no jobs, so nobody moves in.
        Assert.Equal(0, game.people);
    }
}
