using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The event panel. Events opens it with a text and the outcome of each choice. A click on a choice
/// applies that outcome, closes the panel and lets time run again.
/// </summary>
public class EventScreen : MonoBehaviour
{
    public GameManage gameManage;
    public TextMeshProUGUI eventText;
    public Button choice1;
    public Button choice2;
    private Action outcome1;
    private Action outcome2;

    // Start is called before the first frame update
    void Start()
    {
        gameManage = GameObject.Find("GameManage").GetComponent<GameManage>();
        gameManage.eventScreen.SetActive(false);
    }

    /// <summary>
    /// The end phase hides choice2, so its events pass only the first choice.
    /// </summary>
    public void Open(string text, string choice1Text, Action choice1Outcome, string choice2Text = "", Action choice2Outcome = null)
    {
        eventText.text = text;
        choice1.GetComponentInChildren<TextMeshProUGUI>().text = choice1Text;
        choice2.GetComponentInChildren<TextMeshProUGUI>().text = choice2Text;
        outcome1 = choice1Outcome;
        outcome2 = choice2Outcome;
        gameManage.eventScreen.SetActive(true);
    }

    public void Choice1()
    {
        Choose(outcome1);
    }

    public void Choice2()
    {
        Choose(outcome2);
    }

    private void Choose(Action outcome)
    {
        gameManage.eventScreen.SetActive(false);
        // Time runs again before the outcome, so an outcome that ends the game can stop it for good.
        gameManage.canChangeTime = true;
        outcome();
        gameManage.UpdateUI();
    }
}
