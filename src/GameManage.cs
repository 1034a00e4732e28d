/*
 * Runs the quarterly turn of a city game and holds the totals it shares with the other scripts.
 * ChangeTime moves the clock on by three months. It then has each registered Tile add its output
 * into the *Add accumulators through NextQuarter, updates the weather, applies and clears the
 * accumulators in CalculateCircumstances, and rolls for an event in IsEvent. That order matters
 * because the accumulators must be filled before they are applied. GrantScreen and Tile read and
 * write the public totals directly, and the canChangeTime flag blocks further turns once IsEvent
 * starts an event. When months reaches 240 the game enters an end phase in which the quarterly
 * happiness change can only lower happiness and a different event set applies.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManage : MonoBehaviour
{
    /// <summary>
    /// ChangeTime does nothing while this is false; IsEvent clears it when it starts an event.
    /// </summary>
    public bool canChangeTime = true;
    //time
    public TextMeshProUGUI timeText;
    public string time;
    /// <summary>
    /// Elapsed game time in months, stepped by 3 per turn. It drives the time text, the weather
    /// season, tile construction and the end phase at 240.
    /// </summary>
    public int months;
    //circumstances
    public int people;
    public int money;
    public int energy;
    public int food;
    public int happiness;
    public int pollution;
    /// <summary>
    /// Per-quarter accumulators: each built Tile adds its monthly values here in NextQuarter, and
    /// CalculateCircumstances applies them and then resets them to zero.
    /// </summary>
    [HideInInspector]public int moneyAdd = 0;
    [HideInInspector]public int energyAdd = 0;
    [HideInInspector]public int foodAdd = 0;
    [HideInInspector]public int happinessAdd = 0;
    [HideInInspector]public int pollutionAdd = 0;
    //building number
    public int shops;
    public int houses;
    public int factories;
    public int farms;
    public int foodSources;
    public int parks;
    public int powerPlants;
    /// <summary>
    /// Free job slots. Finished tiles add their jobsCost and subtract their residents, and a tile
    /// with residents finishes only while enough slots are free.
    /// </summary>
    public int jobs;
    //quest
    public int questTimeM = 0;
    //weather
    public float avarageCelsius;
    /// <summary>
    /// Cumulative warming offset. Every season adds its own step and nothing after Start resets it,
    /// so temperatures creep upward by 0.36 °C per full year.
    /// </summary>
    public float celisusMultiplier;
    //UI
    public TextMeshProUGUI peopleText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI foodText;
    public TextMeshProUGUI happinessText;
    public TextMeshProUGUI pollutionText;
    public TextMeshProUGUI weatherText;
    //Scripts
    public Inspector inspector;
    public GameObject eventScreen;
    public EventScreen eventScreenScript;
    public Events events;
    public GrantScreen grants;
    /// <summary>
    /// Tile.Start adds each tile here and Tile.Close removes it; ChangeTime walks this list every
    /// quarter.
    /// </summary>
    public List<GameObject> tiles = new List<GameObject>();
    public GameObject builder;
    //end
    public GameObject endScreen;
    public TextMeshProUGUI endText;
    
    //buttons functions
    public bool demolishMode = false;
    public bool endGame = false;
    // Start is called before the first frame update
    void Start()
    {
        CalculateWeather();
        // Discards any step CalculateWeather added for the starting month, so the drift begins
        // from zero on the first turn.
        celisusMultiplier = 0;
        UpdateUI();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeTime()
    {
        if (canChangeTime)
        {
            // Example: months 27 gives years 2 and month 3, shown as "2 years 3 months".
            months += 3;
            int years = months / 12;
            int month = months % 12;
            time = years.ToString() + " years " + month.ToString() + " months";
            timeText.text = time;
            // Tiles run first so their outputs are in the accumulators before
            // CalculateCircumstances applies them.
            foreach (var tile in tiles)
            {
                tile.GetComponent<Tile>().NextQuarter();
            }

            CalculateWeather();
            CalculateCircumstances();
            IsEvent();
        }

    }

    public void DemolishMode()
    {
        demolishMode = !demolishMode;
    }
    
    

    /// <summary>
    /// Folds months into 1..12 and divides by 3 to pick a season. 12 stays 12 because the loop only
    /// subtracts while above 12. So 3..5 is winter, 6..8 spring, 9..11 summer and 12 autumn, while
    /// 0..2 match nothing and leave the text unchanged. Each match adds that season's step to
    /// celisusMultiplier before adding it to the base temperature; for example, the first winter
    /// gives -5 + 0.05 = -4.95.
    /// </summary>
    public void CalculateWeather()
    {
        int i = months;
        while (i > 12)
        { 
            i -= 12;
        }

        if (i / 3 == 1)
        {
            celisusMultiplier += 0.05f;
            avarageCelsius = -5 + celisusMultiplier;
            weatherText.text = "Weather: Winter,     average celsius: " + Math.Round(avarageCelsius, 2) + "°C";
        }
        if (i / 3 == 2)
        {
            celisusMultiplier += 0.09f;
            avarageCelsius = 7 + celisusMultiplier;
            weatherText.text = "Weather: Spring,     average celsius: " + Math.Round(avarageCelsius, 2) + "°C";
        }
        if (i / 3 == 3)
        {
            celisusMultiplier += 0.15f;
            avarageCelsius = 25 + celisusMultiplier;
            weatherText.text = "Weather: Summer, average celsius: " + Math.Round(avarageCelsius, 2) + "°C";

        }
        if (i / 3 == 4)
        {
            celisusMultiplier += 0.07f;
            avarageCelsius = 5 + celisusMultiplier;
            weatherText.text = "Weather: Autumn, average celsius: " + Math.Round(avarageCelsius, 2) + "°C";
        }
    }

    /// <summary>
    /// Turns the accumulated quarter into totals. Shortfalls cost double and surpluses earn single:
    /// energyAdd -4 costs 8 money, and +4 earns 4. Food works the same way, and negative pollution
    /// takes twice its value from both happiness and money.
    /// </summary>
    public void CalculateCircumstances()
    {
        if (energyAdd < 0)
        {
            moneyAdd += energyAdd * 2;
        }

        if (energyAdd > 0)
        {
            moneyAdd += energyAdd;
        }

        if (foodAdd < 0)
        {
            moneyAdd += foodAdd * 2;
        }

        if (foodAdd > 0)
        {
            moneyAdd += foodAdd;
        }

        if (pollutionAdd < 0)
        {
            happinessAdd += pollutionAdd*2;
            moneyAdd += pollutionAdd*2;
        }
        // Debt lowers happiness by half the balance from before this quarter's income, using
        // integer division toward zero: money -5 gives -2.
        if (money < 0)
        {
            happinessAdd += (money / 2);
        }

    
        // Energy, food and pollution are reset, so they show only this quarter's net value, while
        // money and happiness carry over.
        energy = 0;
        food = 0;
        pollution = 0;
        money += moneyAdd;
        energy += energyAdd;
        food += foodAdd;
        // In the end phase any change lowers happiness: a happinessAdd of +6 or of -6 both
        // subtract 6.
        if (endGame)
        {
            happiness -= Mathf.Abs(happinessAdd);
        }
        else
        {
            happiness += happinessAdd;
        }
        pollution += pollutionAdd;
        
        if (grants.grantActive)
        {
            // conditions and grantRewardList share indexes with grantList, so activeGrantNumber
            // picks matching entries. Meeting the goal pays the second half of the reward; a 100
            // grant pays 50 here after 50 on accept.
            if (grants.conditions[grants.activeGrantNumber]())
            {
                money += (grants.grantRewardList[grants.activeGrantNumber]/2);
                grants.activeGrantNumber++;
                grants.ShowGrant();
                grants.grantActive = false;
                grants.acceptButton.GetComponentInChildren<TextMeshProUGUI>().text = "Accept";
                grants.grantQuest.text = "Quest: ";
            }
            // A grant met this quarter counts nothing down.
            else
            {
                // Counts down three months per quarter and fails on exactly zero, which the listed
                // times reach since each is a multiple of 3. Failure charges the full reward, so
                // an accepted 100 grant nets -50.
                questTimeM -= 3;
                grants.UpdateQuestTime(questTimeM);
                if (questTimeM == 0)
                {
                    money -= grants.grantRewardList[grants.activeGrantNumber];
                    grants.activeGrantNumber++;
                    grants.ShowGrant();
                    grants.grantActive = false;
                    grants.acceptButton.GetComponentInChildren<TextMeshProUGUI>().text = "Accept";
                    grants.grantQuest.text = "Quest: ";
                }
            }
        }
        
        
        // The UI is refreshed before the accumulators are cleared below, so the next quarter
        // starts from zero.
        UpdateUI();
        moneyAdd = 0;
        energyAdd = 0;
        foodAdd = 0;
        happinessAdd = 0;
        pollutionAdd = 0;
        // 240 months is 20 years. This sets the end phase and hides building, grants and the
        // second event choice.
        if (months == 240)
        {
            endGame = true;
            builder.SetActive(false);
            grants.grantButton.SetActive(false);
            grants.gameObject.SetActive(false);
            eventScreenScript.choice2.gameObject.SetActive(false);
        }
    }

    public void UpdateUI()
    {
        peopleText.text = people.ToString();
        moneyText.text = money.ToString();
        energyText.text = energy.ToString();
        foodText.text = food.ToString();
        happinessText.text = happiness.ToString();
        pollutionText.text = pollution.ToString();
    }
    
    
    /// <summary>
    /// Rolls once per quarter: j == 1 gives a 1 in 10 chance, and random events need at least one
    /// house.
    /// </summary>
    public void IsEvent()
    {
        int j = Random.Range(0, 10);
        if (j == 1 && houses > 0 && !endGame)
        {
            // Range(0, 8) gives 0..7. Flood has two of those values, so it is twice as likely as
            // the others.
            int x = Random.Range(0, 8);
            // Blocks further turns while an event is shown; each x from 0 to 7 calls an event
            // here.
            canChangeTime = false;
            if (x == 0)
            {
                events.Flood();
            }

            if (x == 1)
            {
                events.Fire();
            }

            if (x == 2)
            {
                events.Earthquake();
            }

            if (x == 3)
            {
                events.Tornado();
            }

            if (x == 4)
            {
                events.Flood();
            }

            if (x == 5)
            {
                events.Investor();
            }

            if (x == 6)
            {
                events.MediaPublicity();
            }

            if (x == 7)
            {
                events.Elections();
            }
        }
        else if (happiness < -50 && endGame)
        {
            // In the end phase, low happiness takes priority over the random roll every quarter.
            // The +50 lets happiness recover partway, so -60 becomes -10.
            canChangeTime = false;
            events.PeopleMovingAway();
            happiness += 50;
        }
        else if (j == 1 && houses > 0 && endGame) {
            // In end-phase events, a bankruptcy is picked only if a farm or a power plant exists;
            // otherwise no event runs and the last branch reopens turns.
            int x = Random.Range(0, 4);
            canChangeTime = false;

            if (x == 0)
            {
                events.Drought();
            }

            else if (x == 1 && farms > 0)
            {
                events.FarmBankrupt();
            }

            else if (x == 2)
            {
                events.PeopleMovingAway();
            }
            else if (x == 3 && powerPlants > 0)
            {
                events.PowerPlantBankrupt();
            }
            else canChangeTime = true;


        }
    }
}
