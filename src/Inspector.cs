/*
 * Holds the text fields that Tile.InspectorUpdate fills with the hovered tile's residents, workers
 * and monthly outputs.
 */
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;

public class Inspector : MonoBehaviour
{
    public TextMeshProUGUI peopleLText;
    public TextMeshProUGUI peopleWText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI foodText;
    public TextMeshProUGUI energyText;
    public TextMeshProUGUI pollutionText;
    public TextMeshProUGUI happinessText;
}
