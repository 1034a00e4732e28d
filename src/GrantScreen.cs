/*
 * Offers a fixed sequence of three grants that the player accepts or dismisses one at a time.
 * grantList, grantTimeList, grantRewardList and conditions are parallel lists indexed by
 * activeGrantNumber. Both this class and GameManage.CalculateCircumstances move that index on and
 * call ShowGrant when a grant ends. Accepting pays half the reward and starts a countdown in
 * GameManage.questTimeM, while dismissing or failing an accepted grant takes the full reward back.
 * Once the index passes the last grant, ShowGrant hides the grant UI.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GrantScreen : MonoBehaviour
{
    public GameManage gameManage;
    public GameObject grantScreen;
    public GameObject grantButton;
    public TextMeshProUGUI grantText;
    public TextMeshProUGUI grantTime;
    public TextMeshProUGUI grantReward;
    public TextMeshProUGUI grantQuest;
    public GameObject acceptButton;

    public string activeGrant;
    public int activeGrantNumber;
    public List<string> grantList = new List<string>()
    {
        "Build 5 houses", "Build 3 parks", "Get your money to 100"
    };

    public List<int> grantTimeList = new List<int>()
    {
        33, 21, 54
    };

    public List<int> grantRewardList = new List<int>
    {
        100, 70, 60
    };

    /// <summary>
    /// Goal checks, added in Start in the same order as grantList; CalculateCircumstances evaluates
    /// the active one each quarter.
    /// </summary>
    public List<Func<bool>> conditions = new List<Func<bool>>();
    /// <summary>
    /// True from accepting a grant until it is completed, failed or dismissed; it also decides what
    /// the accept button does.
    /// </summary>
    public bool grantActive;

    public void Start()
    {
        grantScreen.SetActive(false);
        // Finds the manager by its scene object name, so an object called "GameManage" must exist.
        gameManage = GameObject.Find("GameManage").GetComponent<GameManage>();
        ShowGrant();
        conditions.Add(() => gameManage.houses >= 5);
        conditions.Add(() => gameManage.parks >= 3);
        conditions.Add(() => gameManage.money >= 100);
    }
    
    public void OpenClose()
    {
        if (grantScreen.activeSelf)
        {
            grantScreen.SetActive(false);
        } else grantScreen.SetActive(true);
    }

    /// <summary>
    /// Acts as Accept or Dismiss depending on grantActive, and switches the button label to match.
    /// </summary>
    public void AcceptDismiss()
    {
        if (grantActive)
        {
            Debug.Log(grantRewardList[activeGrantNumber]);
            // Dismissing costs the full reward even though accepting paid only half: a 70 grant
            // gives +35 on accept and -70 on dismissal.
            gameManage.money -= grantRewardList[activeGrantNumber];
            gameManage.UpdateUI();
            grantQuest.text = "Quest: ";
            grantActive = false;
            // Moves on to the next grant.
            activeGrantNumber++;
            ShowGrant();
            acceptButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Accept";
        }
        else
        {
            // Integer division: a reward of 70 pays 35 up front.
            gameManage.money += (grantRewardList[activeGrantNumber] / 2);
            gameManage.questTimeM = grantTimeList[activeGrantNumber];
            gameManage.UpdateUI();
            grantQuest.text = "Quest: " + grantList[activeGrantNumber] + " in " + grantTimeList[activeGrantNumber] + " months";
            grantActive = true;
            acceptButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Dismiss";

        }
        
    }

    /// <summary>
    /// Shows the grant at activeGrantNumber. When no grant is left, the grant button and the grant
    /// screen are hidden, as the end phase hides them.
    /// </summary>
    public void ShowGrant()
    {
        if (activeGrantNumber < grantList.Count)
        {
            grantText.text = grantList[activeGrantNumber];
            grantTime.text = grantTimeList[activeGrantNumber] + " months";
            grantReward.text = grantRewardList[activeGrantNumber] + " M";
        }
        else
        {
            grantButton.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the months left, which GameManage passes in after each quarter's countdown.
    /// </summary>
    public void UpdateQuestTime(int questTimeM)
    {
        grantQuest.text = "Quest: " + grantList[activeGrantNumber] + " in " + questTimeM + " months";
    }
}
