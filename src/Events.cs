/*
 * Holds the random events that GameManage.IsEvent picks. Each method only fills the event panel
 * through Open with a text, choice labels and outcome lambdas. The panel runs the chosen lambda on
 * a click, after letting time run again and before refreshing the UI. The end-phase events pass a
 * single choice, and two of them also close a matching tile on the map.
 */
using System;
using UnityEngine;

/// <summary>
/// The random events that GameManage.IsEvent picks. Each opens the event panel with its text and
/// choices, and nothing changes until the player clicks a choice.
/// </summary>
public class Events : MonoBehaviour
{
    public GameManage gameManage;

    // Start is called before the first frame update
    void Start()
    {
        // The manager is looked up by object name once, and every event method reads gameManage,
        // so no event can run before this Start.
        gameManage = GameObject.Find("GameManage").GetComponent<GameManage>();
    }

    public void Flood()
    {
        // Nothing changes yet: Open only stores these lambdas, and one of them runs when the
        // player clicks its choice.
        gameManage.eventScreenScript.Open("A flood hit the city.",
            "Pump it out: money -30", () => gameManage.money -= 30,
            "Let it drain: happiness -15", () => gameManage.happiness -= 15);
    }

    public void Fire()
    {
        gameManage.eventScreenScript.Open("A fire burned a street.",
            "Rebuild: money -20", () => gameManage.money -= 20,
            "Leave the ruins: happiness -10", () => gameManage.happiness -= 10);
    }

    public void Earthquake()
    {
        gameManage.eventScreenScript.Open("An earthquake shook the city.",
            "Repair: money -40", () => gameManage.money -= 40,
            "Wait: happiness -20", () => gameManage.happiness -= 20);
    }

    public void Tornado()
    {
        gameManage.eventScreenScript.Open("A tornado crossed the city.",
            "Clean up: money -25", () => gameManage.money -= 25,
            "Wait: happiness -12", () => gameManage.happiness -= 12);
    }

    public void Investor()
    {
        // Agreeing runs both changes inside one outcome, so money and happiness move together on a
        // single click.
        gameManage.eventScreenScript.Open("An investor wants to build a mall.",
            "Agree: money +50, happiness -10", () => { gameManage.money += 50; gameManage.happiness -= 10; },
            "Refuse: happiness +5", () => gameManage.happiness += 5);
    }

    public void MediaPublicity()
    {
        gameManage.eventScreenScript.Open("The media praise the city.",
            "Hold a festival: money -10, happiness +15", () => { gameManage.money -= 10; gameManage.happiness += 15; },
            "Sell adverts: money +20", () => gameManage.money += 20);
    }

    public void Elections()
    {
        gameManage.eventScreenScript.Open("Elections are coming.",
            "Promise lower taxes: money -20, happiness +10", () => { gameManage.money -= 20; gameManage.happiness += 10; },
            "Promise nothing: happiness -5", () => gameManage.happiness -= 5);
    }

    // The end phase events below have one choice, since the end phase hides choice2.
    public void Drought()
    {
        // Only the first choice is passed, so choice2 gets an empty label and a null outcome.
        gameManage.eventScreenScript.Open("A drought dried the fields; food is bought in.", "OK", () => gameManage.money -= 30);
    }

    public void FarmBankrupt()
    {
        gameManage.eventScreenScript.Open("A farm went bankrupt and closed.", "OK", () =>
        {
            // The count drops first, then the first tile named "farm" is closed.
            gameManage.farms--;
            CloseFirst("farm");
        });
    }

    public void PowerPlantBankrupt()
    {
        gameManage.eventScreenScript.Open("A power plant went bankrupt and closed.", "OK", () =>
        {
            gameManage.powerPlants--;
            CloseFirst("powerPlant");
        });
    }

    public void PeopleMovingAway()
    {
        gameManage.eventScreenScript.Open("Unhappy people are moving away.", "OK", () =>
        {
            // Math.Max keeps the count from going below zero: with 7 people, 7 - 10 = -3 becomes 0
            // and the city ends.
            gameManage.people = Math.Max(gameManage.people - 10, 0);
            // With nobody left the city ends, and time stays stopped.
            if (gameManage.people == 0)
            {
                // Choose set canChangeTime to true before running this outcome, so clearing it
                // here keeps time stopped.
                gameManage.canChangeTime = false;
                gameManage.endScreen.SetActive(true);
                // Integer division drops spare months: 30 months shows as 2 years.
                gameManage.endText.text = "The city lasted " + gameManage.months / 12 + " years";
            }
        });
    }

    /// <summary>
    /// Closes the first tile of that name, as demolishing does.
    /// </summary>
    private void CloseFirst(string tileName)
    {
        // List.Find returns the first tile whose Tile script has that name, or null when none
        // matches, and then nothing is closed.
        GameObject tile = gameManage.tiles.Find(t => t.GetComponent<Tile>().tileName == tileName);
        if (tile != null)
        {
            tile.GetComponent<Tile>().Close();
        }
    }
}
