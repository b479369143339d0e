using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scene the program loads, with its own prefs file, and plays it with the program's commands.
public class GameTests : IDisposable {
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own file name and never
    /// loads a game saved by another.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    public void Dispose() {
        File.Delete(prefs);
    }

    string NewGame() {
        // Destroys the root objects left by the previous test and empties the destroy queue before
        // anything new is loaded.
        PlayerLoop.DestroyAll();
        // Set before LoadScene so that loading reads this test's file; the quitting test calls
        // NewGame twice on the same path to load what the first game saved.
        PlayerPrefs.path = prefs;
        // Input is static and keeps its last values, so it is put back to a centred mouse, no
        // touches and zero axes; the camera test shows that a mouse at the screen's edge moves the
        // camera.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.touches = new Touch[0];
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Program.LoadScene();
        // The screen right after loading, before any command; the first test and the quitting test
        // read it.
        return PlayerLoop.Screen();
    }

    // The screen after the last command.
    static string Play(params string[] commands) {
        // Each command returns a screen, but only the last one is kept; with no commands the
        // result is null.
        string screen = null;
        foreach (var command in commands) screen = Program.Command(command);
        return screen;
    }

    // The glyph drawn for the cell x, z.
    static char At(string screen, int x, int z) {
        // Screen labels each row with z padded to three characters plus a space, so for z = 2 the
        // row starts "  2 " and cell x is at index 4 + x. Columns count from the leftmost drawn
        // cell, so this index equals field x only while that cell is 0. First throws if no row has
        // the label.
        return screen.Split('\n').First(l => l.StartsWith(z.ToString().PadLeft(3) + " "))[4 + x];
    }

    static string Row(string screen, int z, int width) {
        // The first width cells of row z, left to right, as one string.
        return string.Concat(Enumerable.Range(0, width).Select(x => At(screen, x, z)));
    }

    static GameField.blockTypes Type(int x, int y) {
        return GameField.inst.GetBlockType(x, y);
    }

    static int Money { get { return GameResources.inst.Money; } }

    static CharController[] Visitors() {
        return UnityEngine.Object.FindObjectsOfType<CharController>();
    }

    [Fact]
    public void NewGameOpensTheFirstBlockWithCashRoadsFoodAndRabbit() {
        string screen = NewGame();
        // Checks the two top rows from x = 0 to 5 and the block types underneath, and that the
        // starting money is 2000.
        Assert.Equal(".....#", Row(screen, 1, 6));
        Assert.Equal("$====#", Row(screen, 2, 6));
        Assert.Equal(GameField.blockTypes.food, Type(4, 0));
        Assert.Equal(GameField.blockTypes.rabbit, Type(4, 3));
        Assert.Equal(GameField.blockTypes.blocked5x5, Type(0, 5));
        Assert.Contains("money: 2000", screen);
    }

    [Fact]
    public void ChoosingATypeShowsItsDescriptionAndMarksWhereItFits() {
        NewGame();
        string screen = Play("press hyens");
        // Each line is a Text or Image printed as object name, colon, then its content, or its
        // sprite name in brackets.
        foreach (var line in new[] { "description: [hyens]", "name: Hyenas", "price: 500", "size: 2X2", "money per 10 s: +20", "food per 10 s: -15" })
            Assert.Contains(line, screen);
        // The '+' cells are where the chosen 2x2 type fits; cells already used keep their own
        // glyph.
        Assert.Equal("++.=r#", Row(screen, 3, 6));
        Assert.Equal("+++.F#", Row(screen, 0, 6));
    }

    [Fact]
    public void CashFitsOnlyOnTheFieldsEdge() {
        NewGame();
        // Two clicks on (1, 1), away from the edge, leave grass. A later click on (0, 1) on the
        // edge builds it, and money drops from 2000 to 1500.
        string screen = Play("press cash", "click 1 1", "click 1 1");
        Assert.Equal("+....#", Row(screen, 1, 6));
        Assert.Equal(GameField.blockTypes.grass, Type(1, 1));
        Play("click 0 1");
        Assert.Equal(GameField.blockTypes.cash, Type(0, 1));
        Assert.Equal(1500, Money);
    }

    [Fact]
    public void BuildingPaysAndFillsTheFootprintWithRoadsRound() {
        NewGame();
        // The wolf takes cells 0..1 in both axes, and road fills column 2 beside it; 2000 - 1550 =
        // 450 is charged.
        string screen = Play("press wolf", "click 0 0", "click 0 0");
        Assert.Contains("money: 1550", screen);
        Assert.Equal("WW=.F", Row(screen, 0, 5));
        Assert.Equal("WW=..", Row(screen, 1, 5));
        Assert.Equal(GameField.blockTypes.wolf, Type(1, 1));
        Assert.Equal(GameField.blockTypes.road, Type(2, 1));
    }

    [Fact]
    public void TheFirstClickAndDragsAreIgnored() {
        NewGame();
        Play("press road", "click 0 0");
        // The clicks are driven straight through GameField with the mouse on the screen point of
        // world origin. A 20-pixel move between start and end is a drag and builds nothing on
        // either cell, while the plain click afterwards builds the road.
        Input.mousePosition = Camera.main.WorldToScreenPoint(Vector3.zero);
        GameField.inst.ClickOnFieldStart();
        Input.mousePosition += new Vector3(20, 0, 0);
        GameField.inst.ClickOnField();
        Assert.Equal(GameField.blockTypes.grass, Type(0, 0));
        Assert.Equal(GameField.blockTypes.grass, Type(1, 0));
        Play("click 0 0");
        Assert.Equal(GameField.blockTypes.road, Type(0, 0));
    }

    [Fact]
    public void WithoutTheMoneyOrTheRoomNothingIsBuilt() {
        NewGame();
        GameResources.inst.Money = 100;
        // 100 money is too little for a fox: nothing is built, nothing is charged and the message
        // goes within a second. The bear case then expects no building and no charge with 2000
        // money.
        string screen = Play("press fox", "click 0 0", "click 0 0");
        Assert.Contains("no money: Not enough money", screen);
        Assert.Equal(GameField.blockTypes.grass, Type(0, 0));
        Assert.Equal(100, Money);
        Assert.DoesNotContain("no money", Play("wait 1"));
        GameResources.inst.Money = 2000;
        Play("press bear", "click 0 0");
        Assert.Equal(GameField.blockTypes.grass, Type(0, 0));
        Assert.Equal(2000, Money);
    }

    [Fact]
    public void ABlockIsBoughtThroughTheBuyPanel() {
        NewGame();
        // Two clicks on a locked cell open the buy panel, and cancel closes it without charge.
        // Buying costs 1000 and opens cells 5..9 in both axes, so (4, 5), which lies in another
        // block, stays locked.
        Assert.Contains("buy panel:", Play("click 7 7", "click 7 7"));
        Assert.DoesNotContain("buy panel:", Play("press cancel"));
        Assert.Equal(GameField.blockTypes.blocked5x5, Type(7, 7));
        Assert.Equal(2000, Money);
        Play("click 7 7", "press buy");
        Assert.Equal(1000, Money);
        Assert.True(Enumerable.Range(5, 5).All(x => Enumerable.Range(5, 5).All(y => Type(x, y) == GameField.blockTypes.grass)));
        Assert.Equal(GameField.blockTypes.blocked5x5, Type(4, 5));
    }

    [Fact]
    public void ABlockNeedsTheMoneyForIt() {
        NewGame();
        // One less than the 1000 the purchase costs in the test above.
        GameResources.inst.Money = 999;
        string screen = Play("click 7 7", "click 7 7");
        Assert.Contains("no money:", screen);
        Assert.DoesNotContain("buy panel:", screen);
    }

    [Fact]
    public void DestroyModeRefundsTheBuildingAndLeavesGrass() {
        NewGame();
        // Two clicks remove the rabbit at (4, 3) and one click removes the road at (1, 2). The
        // refunds add 200 + 10 to the 2000.
        string screen = Play("press destroyMode", "click 4 3", "click 4 3", "click 1 2");
        Assert.Equal(2000 + 200 + 10, Money);
        Assert.Equal("$.===#", Row(screen, 2, 6));
        Assert.Equal("...=.#", Row(screen, 3, 6));
    }

    [Fact]
    public void ANewBuildingCountsDownAndIsDoneAfterItsTime() {
        NewGame();
        Play("press food", "click 0 0", "click 0 0");
        var farm = GameField.inst.cells[0, 0].GetComponent<CellParams>();
        // The timer reads 8 one second after building; ten seconds after building, the farm is
        // complete and the timer is gone.
        Assert.Contains("timer(Clone): 8", Play("wait 1"));
        Assert.False(farm.IsBuildingCompleted());
        Assert.DoesNotContain("timer(Clone)", Play("wait 9"));
        Assert.True(farm.IsBuildingCompleted());
    }

    [Fact]
    public void FarmsAddFoodAndAnimalsEatIt() {
        NewGame();
        // The popups show +100 from the farm and -10 from the animal's meal within the same 10
        // seconds.
        string screen = Play("wait 10");
        Assert.Contains("food: 90", screen);
        Assert.Contains("resource(Clone): +100", screen);
        Assert.Contains("resource(Clone): -10", screen);
    }

    [Fact]
    public void AHungryAnimalLosesItsEnclosure() {
        NewGame();
        // With the farm at (4, 0) destroyed, ten seconds later the rabbit's enclosure at (4, 3)
        // turns to grass and the hunger message shows.
        Play("press destroyMode", "click 4 0", "click 4 0");
        string screen = Play("wait 10");
        Assert.Contains("hungry: Animals are hungry!", screen);
        Assert.Equal(GameField.blockTypes.grass, Type(4, 3));
        Assert.Equal(10, GameResources.inst.Food);
    }

    [Fact]
    public void VisitorsComeUpToTheLoyaltyLimitWalkTheRoadsAndLeave() {
        NewGame();
        // Loyalty 3 is the cap the later counts check: after 65 s there are three visitors.
        Assert.Contains("loyalty: 3", Play("wait 15"));
        var first = Visitors().Single();
        Play("wait 10");
        // Cells are 5 units wide and centred on multiples of 5. Adding 2.5 before dividing and
        // truncating finds the cell, so x = 12 gives 14.5 / 5 = 2.
        Assert.Equal(GameField.blockTypes.road, Type((int)((first.transform.position.x + 2.5f) / 5), (int)((first.transform.position.z + 2.5f) / 5)));
        Play("wait 40");
        Assert.Equal(3, Visitors().Length);
        // After 51 more seconds the first visitor is destroyed and two remain.
        Play("wait 51");
        Assert.True(first == null);
        Assert.Equal(2, Visitors().Length);
    }

    [Fact]
    public void AnEnclosurePaysForEachVisitorNearIt() {
        NewGame();
        // Stopping just before 30 s lets the test move both visitors before the next 0.1 s wait
        // reaches that time.
        Play("wait 29.9");
        var visitors = Visitors();
        Assert.Equal(2, visitors.Length);
        int money = Money;
        // World positions x 32 and 38, z 10, lie in cells (6, 2) and (8, 2) by the rounding Screen
        // uses.
        visitors[0].transform.position = new Vector3(32, 0, 10);
        visitors[1].transform.position = new Vector3(38, 0, 10);
        Assert.Contains("resource(Clone): +10", Play("wait 0.1"));
        Assert.Equal(money + 10, Money);
    }

    [Fact]
    public void TheHudShowsTheResourcesAndAMillionEarnsId1() {
        NewGame();
        string screen = Play("wait 15");
        Assert.Contains("money: 2000", screen);
        Assert.Contains("food: 90", screen);
        Assert.Contains("loyalty: 3", screen);
        GameResources.inst.Money = 999999;
        Assert.Contains("shop panel: gold 999999", Play("press shop"));
        // The shop button toggles the panel, so two presses close and reopen it and it is drawn
        // again with the new money. id1 appears at 1,000,000 but not at 999,999.
        Assert.DoesNotContain("id1", Play("press shop", "press shop"));
        GameResources.inst.Money = 1000000;
        Assert.Contains("shop panel: gold 1000000, id1 1", Play("press shop", "press shop"));
    }

    [Fact]
    public void QuittingSavesTheGameAndTheNextStartLoadsIt() {
        NewGame();
        // The road costs 10, so 1990 is saved; the quit command leads PlayerLoop to destroy
        // everything and save prefs on that frame.
        Play("press road", "click 0 0", "click 0 0", "wait 10", "quit");
        Assert.True(File.Exists(prefs));
        string screen = NewGame();
        Assert.Equal("=...F#", Row(screen, 0, 6));
        Assert.Equal("$====#", Row(screen, 2, 6));
        Assert.Contains("money: 1990", screen);
        Assert.Contains("food: 90", screen);
    }

    [Fact]
    public void TheCameraZoomsBetweenItsHeightsAndPansWithinTheField() {
        NewGame();
        // A scroll of -20 raises the camera above 50, and a further -5 leaves it there, so the
        // height has an upper limit.
        Play("scroll -20");
        float top = Camera.main.transform.position.y;
        Assert.True(top > 50);
        Play("scroll -5");
        Assert.Equal(top, Camera.main.transform.position.y);
        // A one-finger drag of 200 pixels is expected to lower the camera by 20·sin 60° ≈ 17.32,
        // compared to two decimals.
        Play("touch 0 0 100 0", "touch 0 0 300 0", "release");
        Assert.Equal(top - 20 * (float)Math.Sin(Math.PI / 3), Camera.main.transform.position.y, 2);
        // Scrolling the other way reaches a lower limit under 20, and further scrolling keeps it.
        Play("scroll 40");
        float bottom = Camera.main.transform.position.y;
        Assert.True(bottom < 20);
        Play("scroll 5");
        Assert.Equal(bottom, Camera.main.transform.position.y);
        // Five seconds with axes (1, -1) stop exactly at x 120 and z -50, and a mouse at the left
        // edge stops at x -10. Exact equality shows these are limits, not distances travelled.
        Play("axis 1 -1", "wait 5");
        Assert.Equal(120, Camera.main.transform.position.x);
        Assert.Equal(-50, Camera.main.transform.position.z);
        Play("axis 0 0", "mouse 0 300", "wait 5");
        Assert.Equal(-10, Camera.main.transform.position.x);
    }

    [Fact]
    public void TheShopButtonOpensAndClosesTheShop() {
        NewGame();
        Assert.Contains("shop panel: gold 2000", Play("press shop"));
        Assert.DoesNotContain("shop panel", Play("press shop"));
    }

    [Fact]
    public void AdsShowTheBannerRotateInterstitialsRewardOnceAndExitAds() {
        // Ad calls are checked by what they print to the console, so Console.Out is swapped for a
        // StringWriter and restored in finally, even when an assertion fails.
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try {
            NewGame();
            // Six interstitials 2.1 s apart go through five networks in turn, and the sixth is
            // shown by the first network again.
            for (int i = 0; i < 6; i++) {
                AdsManager.Instance.ShowInterstitial();
                Play("wait 2.1");
            }
            int rewards = 0;
            // The reward callback is expected to run once and before ShowRewardedVideo returns.
            AdsManager.Instance.ShowRewardedVideo(() => rewards++);
            Assert.Equal(1, rewards);
            Assert.Equal(new[] { "AdMob: banner Banner at Bottom", "AppLovin: interstitial", "Unity Ads: interstitial", "AdMob: interstitial",
                "StartApp: interstitial", "AdBuddiz: interstitial", "AppLovin: interstitial", "AppLovin: rewarded video" },
                log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
            // With exitAds set, an interstitial ends the game within 0.05 s, so GameField.inst is
            // gone.
            AdsManager.Instance.exitAds = true;
            AdsManager.Instance.ShowInterstitial();
            Play("wait 0.05");
            Assert.True(GameField.inst == null);
            // An ID set in the inspector (before Start) is the one used.
            var configured = new GameObject("ads");
            // The object is inactive while the ID is set, so the value is in place before Start
            // runs; the test expects Start to keep it.
            configured.SetActive(false);
            configured.AddComponent<AdsManager>().AdMobBannerIdANDROID = "configured";
            configured.SetActive(true);
            Play("wait 0.05");
            Assert.Equal("configured", AdsManager.Instance.AdMobBannerIdANDROID);
        } finally {
            Console.SetOut(stdout);
        }
    }
}
