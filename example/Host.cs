// Example: does the Unity engine's part from a terminal. It builds the scene in code as the editor
// would load it, starts the scripts, and turns each typed command into one frame: a click or a mouse
// move, then Update on every script, then the screen printed as text.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scripts without the editor: the constructor creates the GameManage object and
/// its HUD, inspector, grant, event and end panels as child objects with text labels, wires them
/// into the scripts' fields, and only then sends Start to every object. Frame turns one command
/// into a hover change, a queued mouse click or a button call, then sends Update to every active
/// object in parent-before-child order and clears the click. Print reads back every visible label
/// and each tile's state. The hovered field is shared by Frame and MouseOff, so every OnMouseEnter
/// is matched by one OnMouseExit, and it is dropped once its tile leaves the tile list.
/// </summary>
public class Host
{
    // Building prefabs: peopleCost, jobsCost, moneyCost, timeCost, moneyMonthly, energyMonthly, foodMonthly,
    // pollutionMonthly, happinessMonthly. Costs are negative, as Tile adds them.
    static readonly Dictionary<string, int[]> prefabs = new Dictionary<string, int[]>
    {
        ["house"] = new[] { 4, 0, -20, 3, 4, -1, -2, 0, 1 },
        ["shop"] = new[] { 0, 3, -15, 3, 5, -1, 0, 0, 1 },
        ["farm"] = new[] { 0, 3, -15, 3, 0, -1, 6, -1, 0 },
        ["factory"] = new[] { 0, 8, -40, 6, 12, -3, 0, -4, -2 },
        ["foodSource"] = new[] { 0, 2, -10, 3, 0, 0, 3, 0, 0 },
        ["park"] = new[] { 0, 1, -10, 3, -1, 0, 0, 2, 3 },
        ["powerPlant"] = new[] { 0, 4, -50, 6, 0, 10, 0, -5, -1 },
    };

    /// <summary>
    /// Built from the prefab keys, so adding an entry to prefabs makes it both buildable and listed
    /// in the help.
    /// </summary>
    static readonly string Commands = "Commands: build TYPE (" + string.Join(", ", prefabs.Keys) + "), next, demolish, "
        + "hover N, leave, click, grants, accept, choice1, choice2, quit";

    public GameManage gameManage;
    /// <summary>
    /// The tile that last received OnMouseEnter, or null while the mouse is over no tile.
    /// </summary>
    GameObject hovered;

    /// <summary>Loads a fresh scene, wires the inspector's fields and runs Start on every script.</summary>
    public Host()
    {
        // Every object created below lands in the active scene, which is what Objects and Print
        // walk.
        SceneManager.LoadScene("Game");
        gameManage = new GameObject("GameManage").AddComponent<GameManage>();
        // Set before Start runs; the tests count from this balance, so a house at -20 leaves 80.
        gameManage.money = 100;

        GameObject hud = new GameObject("HUD");
        // Only Time, Weather and Quest get starting text; the other labels stay empty until a
        // script writes them.
        gameManage.timeText = Label(hud, "Time", "0 years 0 months");
        gameManage.peopleText = Label(hud, "People");
        gameManage.moneyText = Label(hud, "Money");
        gameManage.energyText = Label(hud, "Energy");
        gameManage.foodText = Label(hud, "Food");
        gameManage.happinessText = Label(hud, "Happiness");
        gameManage.pollutionText = Label(hud, "Pollution");
        gameManage.weatherText = Label(hud, "Weather", "Weather: ");

        // The chained assignment stores the same Inspector in GameManage and in the local used for
        // wiring.
        Inspector inspector = gameManage.inspector = new GameObject("Inspector").AddComponent<Inspector>();
        inspector.peopleLText = Label(inspector.gameObject, "PeopleLiving");
        inspector.peopleWText = Label(inspector.gameObject, "PeopleWorking");
        inspector.moneyText = Label(inspector.gameObject, "Money");
        inspector.foodText = Label(inspector.gameObject, "Food");
        inspector.energyText = Label(inspector.gameObject, "Energy");
        inspector.pollutionText = Label(inspector.gameObject, "Pollution");
        inspector.happinessText = Label(inspector.gameObject, "Happiness");
        // Hidden until a hover shows it; while it is inactive, Frame skips its Update and Print
        // skips its labels.
        inspector.gameObject.SetActive(false);

        GrantScreen grants = gameManage.grants = new GameObject("Grants").AddComponent<GrantScreen>();
        // The quest label is a child of the HUD, not of Grants, so it is still printed after the
        // Grants object is deactivated.
        grants.grantQuest = Label(hud, "Quest", "Quest: ");
        // GrantScreen keeps its buttons as GameObjects, while EventScreen keeps the Button
        // components, hence .gameObject here only.
        grants.grantButton = MakeButton(grants.gameObject, "GrantButton", "Grants").gameObject;
        // Text and the accept button live under this child, so deactivating it hides them all, and
        // Click then ignores accept.
        grants.grantScreen = Child(grants.gameObject, "GrantScreen");
        grants.grantText = Label(grants.grantScreen, "GrantText");
        grants.grantTime = Label(grants.grantScreen, "GrantTime");
        grants.grantReward = Label(grants.grantScreen, "GrantReward");
        grants.acceptButton = MakeButton(grants.grantScreen, "AcceptButton", "Accept").gameObject;

        gameManage.eventScreen = new GameObject("EventScreen");
        EventScreen eventScreen = gameManage.eventScreenScript = gameManage.eventScreen.AddComponent<EventScreen>();
        gameManage.events = gameManage.eventScreen.AddComponent<Events>();
        eventScreen.eventText = Label(gameManage.eventScreen, "EventText");
        // Choice buttons start with empty labels; the event screen's script fills them.
        eventScreen.choice1 = MakeButton(gameManage.eventScreen, "Choice1", "");
        eventScreen.choice2 = MakeButton(gameManage.eventScreen, "Choice2", "");

        gameManage.endScreen = new GameObject("EndScreen");
        gameManage.endText = Label(gameManage.endScreen, "EndText");
        gameManage.endScreen.SetActive(false);
        // An empty object used only as a switch: Frame builds only while it is active.
        gameManage.builder = new GameObject("Builder");

        // Start is sent only after every field above is wired, so no script's Start finds an
        // unassigned label or panel.
        foreach (GameObject obj in Objects())
        {
            obj.SendMessage("Start");
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Parenting puts the child in the hierarchy that WithChildren walks and makes its
        // activeInHierarchy follow the parent.
        child.transform.SetParent(parent.transform);
        return child;
    }

    static TextMeshProUGUI Label(GameObject parent, string name, string text = "")
    {
        TextMeshProUGUI label = Child(parent, name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Button MakeButton(GameObject parent, string name, string text)
    {
        GameObject button = Child(parent, name);
        // The label is a child of the button, which is how the tests read a button's text with
        // GetComponentInChildren.
        Label(button, name + "Label", text);
        return button.AddComponent<Button>();
    }

    /// <summary>Every object in the scene, parents before their children.</summary>
    static List<GameObject> Objects()
    {
        // ToList takes a snapshot, so tiles created or destroyed during the Update pass do not
        // change the list being walked.
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(WithChildren).ToList();
    }

    /// <summary>
    /// Depth-first pre-order walk: for HUD it yields HUD, then Time, People, and so on, each before
    /// its own children.
    /// </summary>
    static IEnumerable<GameObject> WithChildren(GameObject obj)
    {
        yield return obj;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            foreach (GameObject child in WithChildren(obj.transform.GetChild(i).gameObject)) yield return child;
        }
    }

    /// <summary>Places a building from its prefab and runs its Start, which charges the cost.</summary>
    void Build(string type)
    {
        // Throws for an unknown type; Frame checks ContainsKey before calling.
        int[] values = prefabs[type];
        GameObject obj = new GameObject(type);
        // Print and the demolish test read this renderer's color to see whether the tile is marked
        // red.
        obj.AddComponent<SpriteRenderer>();
        Tile tile = obj.AddComponent<Tile>();
        // Print reports the tile as built exactly when this child is active.
        tile.builtHouse = Child(obj, "builtHouse");
        tile.tileName = type;
        // The indices follow the field order given in the comment on prefabs.
        tile.peopleCost = values[0];
        tile.jobsCost = values[1];
        tile.moneyCost = values[2];
        tile.timeCost = values[3];
        tile.moneyMonthly = values[4];
        tile.energyMonthly = values[5];
        tile.foodMonthly = values[6];
        tile.pollutionMonthly = values[7];
        tile.happinessMonthly = values[8];
        obj.SendMessage("Start");
    }

    /// <summary>A click on a hidden button does nothing.</summary>
    static void Click(GameObject button, Action onClick)
    {
        // activeInHierarchy, not activeSelf, so a button inside a hidden panel, such as accept
        // inside GrantScreen, counts as hidden too.
        if (button.activeInHierarchy) onClick();
    }

    void MouseOff()
    {
        // Sends nothing when no tile is hovered, but still clears the field.
        if (hovered != null) hovered.SendMessage("OnMouseExit");
        hovered = null;
    }

    /// <summary>Runs one command as one frame; an unknown one says so, lists the commands and returns false.</summary>
    public bool Frame(string line)
    {
        // Runs of spaces are ignored; an empty line leaves command empty and falls to the
        // unknown-command branch.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1] : "";
        int number;
        if (command == "build" && prefabs.ContainsKey(argument))
        {
            // While the builder is inactive the command still runs a frame and returns true, but
            // nothing is placed.
            if (gameManage.builder.activeInHierarchy) Build(argument);
        }
        else if (command == "hover" && int.TryParse(argument, out number) && number >= 1 && number <= gameManage.tiles.Count)
        {
            // Numbers are 1-based as Print shows them: with two tiles, "hover 2" picks tiles[1],
            // while "hover 3" falls to the error branch; the old tile gets OnMouseExit before the
            // new one gets OnMouseEnter.
            MouseOff();
            hovered = gameManage.tiles[number - 1];
            hovered.SendMessage("OnMouseEnter");
        }
        else if (command == "next") gameManage.ChangeTime();
        else if (command == "demolish") gameManage.DemolishMode();
        else if (command == "leave") MouseOff();
        else if (command == "click") Input.buttonsDown.Add(0);
        else if (command == "grants") Click(gameManage.grants.grantButton, gameManage.grants.OpenClose);
        else if (command == "accept") Click(gameManage.grants.acceptButton, gameManage.grants.AcceptDismiss);
        else if (command == "choice1") Click(gameManage.eventScreenScript.choice1.gameObject, gameManage.eventScreenScript.Choice1);
        else if (command == "choice2") Click(gameManage.eventScreenScript.choice2.gameObject, gameManage.eventScreenScript.Choice2);
        else
        {
            bool named = command == "build" || command == "hover";
            // For example, "build castle" prints "Unknown building type: castle" and "hover 9"
            // prints "Unknown tile number: 9".
            Console.WriteLine(named ? "Unknown " + (command == "build" ? "building type: " : "tile number: ") + argument
                : "Unknown command: " + line.Trim());
            Console.WriteLine(Commands);
            // Returning before the Update pass means a bad command advances no frame, and Main
            // prints nothing.
            return false;
        }

        foreach (GameObject obj in Objects().Where(o => o.activeInHierarchy))
        {
            obj.SendMessage("Update");
        }
        // Without this, one click would be seen again on every later frame.
        Input.buttonsDown.Clear();
        // If the hovered tile was removed during Update, forgetting it keeps MouseOff from sending
        // OnMouseExit to it later.
        if (!gameManage.tiles.Contains(hovered)) hovered = null;
        return true;
    }

    /// <summary>Every label on a shown panel, a line a panel, then the tiles.</summary>
    public void Print()
    {
        // One line per root object; labels under an inactive parent are skipped, and a root with
        // no visible label prints nothing.
        foreach (GameObject panel in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            string[] labels = WithChildren(panel).Where(o => o.activeInHierarchy && o.GetComponent<TextMeshProUGUI>() != null)
                .Select(o => o.name + ": " + o.GetComponent<TextMeshProUGUI>().text).ToArray();
            if (labels.Length > 0) Console.WriteLine(string.Join(" | ", labels));
        }
        // Numbered from 1 so the printed numbers are the ones "hover" takes.
        for (int i = 0; i < gameManage.tiles.Count; i++)
        {
            Tile tile = gameManage.tiles[i].GetComponent<Tile>();
            Console.WriteLine((i + 1) + ". " + tile.tileName + (tile.builtHouse.activeSelf ? ", built" : ", under construction")
                + (tile.spriteRenderer.color.Equals(Color.red) ? ", red: marked for demolishing" : ""));
        }
    }

    public static void Main()
    {
        Host host = new Host();
        host.Print();
        string line;
        // Stops at end of input, when ReadLine returns null, or at "quit" with any surrounding
        // spaces.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Fed from a file, the command is echoed so that the output reads as a session.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
            if (host.Frame(line)) host.Print();
        }
    }
}
