/*
 * Represents one placed building on the map. Start registers it with GameManage, charges its
 * moneyCost and records the month it was placed. Each GameManage.ChangeTime then calls
 * NextQuarter, which finishes construction once timeCost months have passed and enough jobs are
 * free, and adds the building's monthly values to GameManage's accumulators every quarter after
 * that. Hovering shows its stats in the inspector or, in demolish mode, marks it red so a click
 * removes it through Close.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour
{
    public GameManage gameManage;

    public string tileName;
    /// <summary>
    /// Residents a finished building adds. For houses it is also the number of workers to place and
    /// the free jobs needed to finish.
    /// </summary>
    public int peopleCost;
    public int jobsCost;
    public int moneyCost;
    public int timeCost;
    /// <summary>
    /// Workers placed here by finishing houses; Close uses it to remove only the unfilled slots
    /// from jobs.
    /// </summary>
    public int peopleWorking;
    public int moneyMonthly;
    public int energyMonthly;
    public int foodMonthly;
    public int pollutionMonthly;
    public int happinessMonthly;
    public GameObject builtHouse;
    /// <summary>
    /// Set once construction finishes; until then the tile adds nothing per quarter.
    /// </summary>
    [SerializeField] bool isBuilt;
    [SerializeField] int monthBuiltIn;
    public Sprite image;
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Armed by OnMouseEnter in demolish mode and cleared on exit, so only the hovered tile reacts
    /// to a click.
    /// </summary>
    public bool couldDemolish;

    // Start is called before the first frame update

    private void Start()
    {
        gameManage = GameObject.Find("GameManage").GetComponent<GameManage>();
        gameManage.tiles.Add(gameObject);
        builtHouse.SetActive(false);
        monthBuiltIn = gameManage.months;
        // moneyCost is added as given, so a negative value charges the player when the tile is
        // placed.
        gameManage.money += moneyCost;
        gameManage.UpdateUI();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Every tile runs this each frame. A click demolishes only the armed tile, costs 2 money
        // and leaves demolish mode.
        if (gameManage.demolishMode && couldDemolish)
        {
            if (Input.GetMouseButtonDown(0))
            {
                gameManage.money += -2;
                gameManage.UpdateUI();
                gameManage.demolishMode = false;
                Close();
            }
        }
        
    }

    /// <summary>
    /// Removes the tile, when demolished or closed by an event. A built tile takes its free jobs
    /// with it, so a house finishing later does not look for jobs that are gone.
    /// </summary>
    public void Close()
    {
        if (isBuilt)
        {
            // Example: jobsCost 4 with 3 workers removes 1 free job. Removing the tile from tiles
            // before Destroy keeps ChangeTime from calling NextQuarter on it.
            gameManage.jobs -= jobsCost - peopleWorking;
        }
        gameManage.tiles.Remove(gameObject);
        Destroy(gameObject);
    }
    
    private void OnMouseEnter()
    {
        if (!gameManage.demolishMode)
        {
            gameManage.inspector.gameObject.SetActive(true);
            InspectorUpdate();
        }
        else
        {
            spriteRenderer.color = Color.red;
            couldDemolish = true;
        }
    }

    private void OnMouseExit()
    {
        if (!gameManage.demolishMode)
        {
            gameManage.inspector.gameObject.SetActive(false);
        }
        else
        {
            spriteRenderer.color = Color.white;
            couldDemolish = false;
        }
    }

    public void InspectorUpdate()
    {
        gameManage.inspector.peopleLText.text = "People living " + peopleCost.ToString();
        gameManage.inspector.peopleWText.text = "People working " + peopleWorking.ToString();
        gameManage.inspector.moneyText.text = "Money " + moneyMonthly.ToString();
        gameManage.inspector.foodText.text = "Food " + foodMonthly.ToString();
        gameManage.inspector.energyText.text = "Energy " + energyMonthly.ToString();
        gameManage.inspector.pollutionText.text = "Pollution " + pollutionMonthly.ToString();
        gameManage.inspector.happinessText.text = "Happiness " + happinessMonthly.ToString();
    }
    

    public void NextQuarter()
    {
        // A tile placed at months 6 with timeCost 6 is still unbuilt at months 9 and finishes at
        // months 12. A building with residents waits while jobs is below peopleCost.
        if (gameManage.months-monthBuiltIn >= timeCost && !isBuilt )
        {
            if (gameManage.jobs >= peopleCost || peopleCost == 0)
            {
                gameManage.people += peopleCost;
                // The net jobs change is jobsCost - peopleCost. A house of 3 residents with no
                // jobs takes 3 free jobs, and a factory with 4 jobs and no residents adds 4.
                gameManage.jobs += jobsCost;
                gameManage.jobs -= peopleCost;
                if (tileName == "shop")
                {
                    gameManage.shops++;
                }

                if (tileName == "house")
                {
                    gameManage.houses++;
                    // Places each resident on a non-house tile whose worker count equals level j
                    // and still has room, raising j after a full pass finds none, so tiles fill
                    // evenly. Example: with A (2 jobs), B (1 job) and 3 residents, A gets 1, B
                    // gets 1, then j becomes 1 and A gets its second.
                    int j = 0;
                    for (int k = 0; k < peopleCost; k++)
                    {
                        for (int i = 0; i < gameManage.tiles.Count; i++)
                        {
                            if (gameManage.tiles[i].GetComponent<Tile>().peopleWorking == j && gameManage.tiles[i].GetComponent<Tile>().jobsCost > j && gameManage.tiles[i].GetComponent<Tile>().tileName != "house")
                            {
                                gameManage.tiles[i].GetComponent<Tile>().peopleWorking++;
                                break;
                            }

                            if (i == gameManage.tiles.Count-1)
                            {
                                j++;
                                // Set to -1 so the loop's increment restarts the scan at index 0.
                                i = -1;
                            }
                            
                        }
                    }
                }

                if (tileName == "farm")
                {
                    gameManage.farms++;
                }

                if (tileName == "factory")
                {
                    gameManage.factories++;
                }

                if (tileName == "foodSource")
                {
                    gameManage.foodSources++;
                }

                if (tileName == "park")
                {
                    gameManage.parks++;
                }

                if (tileName == "powerPlant")
                {
                    gameManage.powerPlants++;
                }
                
                isBuilt = true;
                builtHouse.SetActive(true);
            }
            else Debug.Log("Not enough jobs");
        }

        // Runs in the same call that finishes construction, so a building contributes in its first
        // finished quarter.
        if (isBuilt)
        {
            if (tileName == "shop")
            {
                // Shops earn only while at least one farm and one house exist.
                if (gameManage.farms > 0 && gameManage.houses > 0)
                { 
                 gameManage.moneyAdd += moneyMonthly;   
                } 
                
            }
            else gameManage.moneyAdd += moneyMonthly;

            gameManage.energyAdd += energyMonthly;

            // Houses always add their food value; other buildings add theirs only once a shop
            // exists.
            if (tileName == "house")
            {
                gameManage.foodAdd += foodMonthly;
            }
            else if (gameManage.shops > 0)
            {
                gameManage.foodAdd += foodMonthly;
            }
            
            gameManage.pollutionAdd += pollutionMonthly;
            gameManage.happinessAdd += happinessMonthly;
            
            
        }
        

    }
}
