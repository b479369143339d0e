/*
 * Builds a game scene in code and plays it from standard input. The scene has prefabs for grass,
 * road, blocked land, cash, food and animal cells, plus a camera, UI texts and buttons. LoadScene
 * sets every reference before the field object is switched on. Main prints the first screen and
 * passes each input line to Command. Command checks the word and its argument count against the
 * arguments table, sets the stubbed input state or fires a button, plays frames through PlayerLoop
 * and returns the screen text. Mouse position, touches and axes keep the values a command gave
 * them until another command changes them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// The start: builds the scene that Unity held (objects, prefabs, field values, button wiring),
// then plays it from typed commands, one per line, printing the screen after each.
public class Program {

    /// <summary>
    /// The keys are the only command words accepted, and each value is how many arguments that word
    /// takes. So "touch 1 2 3" is refused because touch needs four, and "release" must stand alone.
    /// </summary>
    static readonly Dictionary<string, int> arguments = new Dictionary<string, int> {
        { "press", 1 }, { "click", 2 }, { "wait", 1 }, { "mouse", 2 }, { "scroll", 1 },
        { "touch", 4 }, { "release", 0 }, { "axis", 2 }, { "quit", 0 }
    };

    static void Main() {
        LoadScene();
        System.Console.WriteLine(PlayerLoop.Screen());
        string line;
        // ReadLine gives null at the end of input, which ends the loop.
        while ((line = System.Console.ReadLine()) != null) {
            System.Console.WriteLine(Command(line));
            // A typed quit has already played its frame inside Command, so the loop returns
            // instead of reading on.
            if (line.Trim() == "quit") return;
        }
        // If input ran out without a quit, one is sent here so the quit flag is set and a last
        // frame is played, as a typed quit would do; the returned screen is dropped.
        Command("quit");
    }

    static GameObject Make(string name, Transform parent = null) {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        return obj;
    }

    static Text MakeText(string name, string text, Transform parent = null, bool active = true) {
        var obj = Make(name, parent);
        // Texts made inactive here (buy panel, warnings, shop panel) start hidden, and press
        // cannot find buttons under them while they stay hidden.
        obj.SetActive(active);
        var txt = obj.AddComponent<Text>();
        txt.text = text;
        return txt;
    }

    static Button MakeButton(string name, Transform parent = null) {
        return Make(name, parent).AddComponent<Button>();
    }

    static void AddMesh(GameObject obj, IEnumerable<Vector3> vertices) {
        obj.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices.ToArray() };
    }

    // A cell prefab: its mesh has one vertex per footprint cell at y 0, from the cell `first` cells before its position.
    static Transform Cell(Transform prefabs, string name, GameField.blockTypes type, int size, int price, float buildTime, bool includeRoad = false, int first = 0) {
        var obj = Make(name, prefabs);
        // Worked example: size 5 with first -2 runs i and j over -2..2, giving 25 vertices from
        // (-10, 0, -10) to (10, 0, 10), 5 units apart and centred on the object. Size 1 with first
        // 0 gives one vertex at the object's origin.
        AddMesh(obj, from i in Enumerable.Range(first, size) from j in Enumerable.Range(first, size) select new Vector3(i * 5, 0, j * 5));
        var cell = obj.AddComponent<CellParams>();
        cell.type = type;
        cell.sizeX = cell.sizeY = size;
        cell.price = price;
        cell.timeForBuilding = buildTime;
        cell.includeRoad = includeRoad;
        return obj.transform;
    }

    static Transform Animal(Transform prefabs, string name, GameField.blockTypes type, int size, int price, int food, int money) {
        // Every animal takes 10 seconds to build and is made with includeRoad set; its food and
        // money rates go on the two extra components.
        var cell = Cell(prefabs, name, type, size, price, 10, true);
        cell.gameObject.AddComponent<RemoveFoodBlock>().foodPer10Sec = food;
        cell.gameObject.AddComponent<AddMoneyBlock>().moneyPer10Sec = money;
        return cell;
    }

    // Every object of the scene and its prefabs; the field is activated last, so its fields are set before its Awake.
    public static void LoadScene() {
        var prefabs = Make("prefabs").transform;
        // The prefab root is inactive, so no prefab wakes and FindObjectsOfType, GameObject.Find
        // and press never see them. A clone from Instantiate has no parent and copies its own
        // activeSelf, so it comes out active.
        prefabs.gameObject.SetActive(false);

        var mark = Make("+ mark", prefabs);
        AddMesh(mark, new[] { new Vector3(0, 0.5f, 0) });
        var visitor = Make("@ visitor", prefabs);
        AddMesh(visitor, new[] { new Vector3(0, 1, 0) });
        visitor.AddComponent<Animator>();
        visitor.AddComponent<CharController>();
        var timer = MakeText("timer", string.Empty, prefabs);
        timer.gameObject.AddComponent<ShowBuildingProcess>();
        var resource = MakeText("resource", string.Empty, prefabs);
        resource.gameObject.AddComponent<ShowAddResources>();

        var camera = Make("Main Camera");
        // Worked example: turned 60° about x, the camera looks along (0, -0.87, 0.5). From height
        // 40 its ray meets the ground after about 46.2 units, so the screen centre (400, 300)
        // shows the ground point near (60, 0, 60.1).
        camera.transform.position = new Vector3(60, 40, 37);
        camera.transform.rotation = Quaternion.Euler(60, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<AdsManager>();

        var icons = Make("icons").AddComponent<ShowIconsManager>();
        icons.buildingText = timer.transform;
        icons.addResText = resource.transform;

        var field = Make("field");
        field.SetActive(false);
        var resources = field.AddComponent<GameResources>();
        resources.moneyTxt = MakeText("money", string.Empty);
        resources.foodTxt = MakeText("food", string.Empty);
        resources.loyalnostTxt = MakeText("loyalty", string.Empty);

        var panel = Make("description");
        panel.AddComponent<Image>();
        var description = panel.AddComponent<DescriptionActiveAction>();
        description.description = MakeText("name", string.Empty, panel.transform);
        description.price = MakeText("price", string.Empty, panel.transform);
        description.size = MakeText("size", string.Empty, panel.transform);
        description.money = MakeText("money per 10 s", string.Empty, panel.transform);
        description.food = MakeText("food per 10 s", string.Empty, panel.transform);
        var types = new[] {
            GameField.blockTypes.bear, GameField.blockTypes.cash, GameField.blockTypes.destroyMode, GameField.blockTypes.elk,
            GameField.blockTypes.food, GameField.blockTypes.fox, GameField.blockTypes.hyens, GameField.blockTypes.none,
            GameField.blockTypes.rabbit, GameField.blockTypes.rhino, GameField.blockTypes.road, GameField.blockTypes.tiger,
            GameField.blockTypes.wildHog, GameField.blockTypes.wolf
        };
        // One empty Sprite per type, named after the enum value and in the order of types, so
        // sprites[i] matches types[i].
        description.sprites = types.Select(t => new Sprite { name = t.ToString() }).ToArray();

        var buyPanel = MakeText("buy panel", "Buy this land for 1000?", null, false);
        var buy = buyPanel.gameObject.AddComponent<PanelBuyObject>();
        // The buy and cancel buttons are children of the inactive buy panel, so press finds them
        // only while the panel is shown.
        MakeButton("buy", buyPanel.transform).onClick.AddListener(buy.Buy);
        MakeButton("cancel", buyPanel.transform).onClick.AddListener(buy.Cancel);
        // Each type gets a root button named after its enum value, so "press wolf" or "press
        // destroyMode" picks that type.
        foreach (var t in types) {
            var button = MakeButton(t.ToString());
            button.gameObject.AddComponent<BtnSetCurBlockType>().blT = t;
        }
        MakeButton("shop").gameObject.AddComponent<PokupkiBtn>();
        Make("achievements").AddComponent<AchievementsUI>().shopPanel = MakeText("shop panel", string.Empty, null, false);

        var game = field.AddComponent<GameField>();
        game.cellGrass = Cell(prefabs, ". grass", GameField.blockTypes.grass, 1, 0, 0);
        // The blocked land spans 5 × 5 cells with first -2, so its vertices are centred on its
        // position; its price matches the 1000 asked by the buy panel text.
        game.cellBloc5x5 = Cell(prefabs, "# blocked", GameField.blockTypes.blocked5x5, 5, 1000, 0, false, -2);
        game.cellRoad = Cell(prefabs, "= road", GameField.blockTypes.road, 1, 10, 0);
        game.cellRoad.gameObject.AddComponent<MeshCollider>();
        game.cellCash = Cell(prefabs, "$ cash", GameField.blockTypes.cash, 1, 500, 10);
        game.cellCash.gameObject.AddComponent<GenerateChars>().charsPrefs = new[] { visitor.transform };
        game.cellFood = Cell(prefabs, "F food", GameField.blockTypes.food, 1, 300, 10);
        game.cellFood.gameObject.AddComponent<AddFoodBlock>().vol = 100;
        game.cellRabbit = Animal(prefabs, "r rabbit", GameField.blockTypes.rabbit, 1, 200, 10, 10);
        game.cellFox = Animal(prefabs, "X fox", GameField.blockTypes.fox, 2, 400, 10, 15);
        game.cellWolf = Animal(prefabs, "W wolf", GameField.blockTypes.wolf, 2, 450, 12, 18);
        game.cellHyens = Animal(prefabs, "H hyens", GameField.blockTypes.hyens, 2, 500, 15, 20);
        game.cellWildHog = Animal(prefabs, "G wildHog", GameField.blockTypes.wildHog, 2, 600, 18, 22);
        game.cellElk = Animal(prefabs, "E elk", GameField.blockTypes.elk, 2, 700, 20, 25);
        game.cellBear = Animal(prefabs, "B bear", GameField.blockTypes.bear, 3, 1000, 30, 40);
        game.cellTiger = Animal(prefabs, "T tiger", GameField.blockTypes.tiger, 3, 1200, 35, 50);
        game.cellRhino = Animal(prefabs, "N rhino", GameField.blockTypes.rhino, 3, 1500, 40, 60);
        game.markOpacityCube = mark.transform;
        game.hungre = MakeText("hungry", "Animals are hungry!", null, false).transform;
        game.noMoney = MakeText("no money", "Not enough money", null, false).transform;
        game.byObjectPanel = buyPanel.transform;
        field.SetActive(true);
        // A frame of zero seconds is played, so the first screen Main prints comes after one frame
        // has run.
        PlayerLoop.Frame(0);
    }

    // Runs one typed command and returns the screen, or one line saying why nothing was done. Holding the mouse,
    // the fingers or the axes takes no time; the other commands play one frame, or as many as they wait.
    public static string Command(string line) {
        // Splitting on null separators splits on any white space and drops empty entries, so "
        // wait   2 " gives ["wait", "2"].
        string[] words = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !arguments.ContainsKey(words[0]))
            return "unknown command: " + line.Trim();
        if (words.Length != arguments[words[0]] + 1)
            return words[0] + " takes " + arguments[words[0]] + " argument(s)";
        // n[i] holds argument i, and n[0] stays 0. Press is skipped because its argument is a
        // button name. Parsing uses the invariant culture, so "0.5" parses and "0,5" does not.
        float[] n = new float[words.Length];
        for (int i = 1; i < words.Length; i++)
            if (words[0] != "press" && !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
                return "not a number: " + words[i];

        switch (words[0]) {
            case "press":
                // Only an enabled Button on an active object counts, and the first one with that
                // name wins; its listeners run at once, before the frame at the end.
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && b.enabled);
                if (button == null) return "no button on screen: " + words[1];
                button.onClick.Invoke();
                break;
            case "click":
                // In Unity an event trigger on the field did this.
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(n[1] * GameField.sizeCell, 0, n[2] * GameField.sizeCell));
                // The start and end of the click are one frame apart, and the shared frame at the
                // end plays one more.
                GameField.inst.ClickOnFieldStart();
                PlayerLoop.Frame(0.05f);
                GameField.inst.ClickOnField();
                break;
            case "wait":
                // Seconds are rounded to a count of 0.05 s frames, at least one. So wait 1 plays
                // 20 frames, and wait 0.07, wait 0 or a negative number plays 1. This returns
                // here, so no extra frame is added.
                for (int i = 0; i < Mathf.Clamp((int)System.Math.Round(n[1] / 0.05f), 1, int.MaxValue); i++) PlayerLoop.Frame(0.05f);
                return PlayerLoop.Screen();
            case "mouse":
                // Sets the pointer in screen pixels and plays no frame; the position is kept for
                // later frames.
                Input.mousePosition = new Vector3(n[1], n[2], 0);
                return PlayerLoop.Screen();
            case "scroll":
                // The scroll delta lasts one frame and is then cleared, so later frames do not
                // apply it again.
                Input.mouseScrollDelta = new Vector2(0, n[1]);
                PlayerLoop.Frame(0.05f);
                Input.mouseScrollDelta = new Vector2(0, 0);
                return PlayerLoop.Screen();
            case "touch":
                // Two fingers stay down at these pixel positions until release, and this command
                // then plays the shared frame below.
                Input.touches = new[] { new Touch { position = new Vector2(n[1], n[2]) }, new Touch { position = new Vector2(n[3], n[4]) } };
                break;
            case "release":
                // Lifting all fingers plays no frame; the next frame sees no touches.
                Input.touches = new Touch[0];
                return PlayerLoop.Screen();
            case "axis":
                // Both axes keep these values until the next axis command; no frame is played
                // here.
                CrossPlatformInputManager.SetAxis("Horizontal", n[1]);
                CrossPlatformInputManager.SetAxis("Vertical", n[2]);
                return PlayerLoop.Screen();
            case "quit":
                // Quit only sets a flag. The shared frame below is the one at whose end, as
                // Application.Quit describes, every object is destroyed and the prefs are written.
                Application.Quit();
                break;
        }
        // Only press, click, touch and quit reach here, and each plays one 0.05 s frame before the
        // screen is taken.
        PlayerLoop.Frame(0.05f);
        return PlayerLoop.Screen();
    }
}
