/*
 * Tests the grant sequence through Host frames: accepting pays half the reward, a met quest pays
 * the rest and offers the next grant, failing or dismissing takes the whole reward back, and after
 * the last grant the grants are hidden while quarters and money go on. Each test starts from a new
 * Host with 100 money.
 */
using TMPro;
using Xunit;
using Random = UnityEngine.Random;

public class GrantTests
{
    static string AcceptLabel(GrantScreen grants)
    {
        return grants.acceptButton.GetComponentInChildren<TextMeshProUGUI>().text;
    }

    [Fact]
    public void AcceptingPaysHalfAndMeetingFiveHousesPaysTheRest()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        GrantScreen grants = game.grants;
        // The accept button sits inside the closed grant screen, so Click ignores it and money
        // stays 100.
        host.Frame("accept");
        Assert.Equal(100, game.money);
        host.Frame("grants");
        host.Frame("accept");

        // 100 plus half of a 100 reward.
        Assert.Equal(150, game.money);
        Assert.Equal("Quest: Build 5 houses in 33 months", grants.grantQuest.text);
        Assert.Equal("Dismiss", AcceptLabel(grants));
        // No event in the next quarters.
        Random.InitState(0);
        game.houses = 4;
        host.Frame("next");
        Assert.Equal(150, game.money);
        // One quarter takes the deadline from 33 to 30 months.
        Assert.Equal("Quest: Build 5 houses in 30 months", grants.grantQuest.text);
        game.houses = 5;
        host.Frame("next");

        // The other half is paid: 150 becomes 200.
        Assert.Equal(200, game.money);
        Assert.Equal("Quest: ", grants.grantQuest.text);
        Assert.Equal("Build 3 parks", grants.grantText.text);
        Assert.Equal("Accept", AcceptLabel(grants));
    }

    [Fact]
    public void FailedOrDismissedGrantTakesTheFullRewardBack()
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        GrantScreen grants = game.grants;
        host.Frame("grants");
        host.Frame("accept");
        // Ten quarters take the deadline from 33 down to 3 months.
        for (int i = 0; i < 10; i++) host.Frame("next");
        Assert.Equal("Quest: Build 5 houses in 3 months", grants.grantQuest.text);
        host.Frame("next");

        // The full reward of 100 is taken back: 150 becomes 50.
        Assert.Equal(50, game.money);
        Assert.Equal("Build 3 parks", grants.grantText.text);
        Assert.Equal("Quest: ", grants.grantQuest.text);
        host.Frame("accept");
        host.Frame("accept");
        // Accepting and then dismissing the parks grant leaves 50 - 35 = 15.
        Assert.Equal(15, game.money);
        Assert.Equal("Get your money to 100", grants.grantText.text);
        Assert.Equal("Accept", AcceptLabel(grants));
    }

    [Theory]
    [InlineData("met")]
    [InlineData("failed")]
    [InlineData("dismissed")]
    public void LastGrantHidesTheGrantsAndQuartersGoOn(string end)
    {
        Host host = new Host();
        GameManage game = host.gameManage;
        host.Frame("grants");
        for (int i = 0; i < 5; i++) host.Frame("accept");
        if (end == "met")
        {
            game.money = 200;
            host.Frame("next");
            Assert.Equal("230", game.moneyText.text);
        }
        if (end == "failed")
        {
            for (int i = 0; i < 18; i++) host.Frame("next");
            Assert.Equal("-15", game.moneyText.text);
        }
        if (end == "dismissed")
        {
            host.Frame("accept");
            Assert.Equal(-15, game.money);
        }

        Assert.False(game.grants.grantButton.activeSelf);
        Assert.False(game.grants.gameObject.activeSelf);
        int months = game.months;
        int money = game.money;
        // A monthly money change of 5 goes into money in the quarter, and moneyAdd is reset to 0.
        game.moneyAdd = 5;
        host.Frame("next");
        Assert.Equal(months + 3, game.months);
        Assert.Equal((money + 5).ToString(), game.moneyText.text);
        Assert.Equal(0, game.moneyAdd);
    }
}
