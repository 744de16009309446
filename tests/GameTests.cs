/*
 * Plays the game through a Player that takes typed commands such as "left x z", "right x z",
 * "click Name", "type Field value", "toggle", "level n", "wait s" and "mouse x y", then checks the
 * screen text it returns and the live scene objects behind it. Start makes a new temporary folder,
 * copies the built levels folder into it, makes that the current directory and only then builds
 * the Player, so relative loads and saves both use that folder. Run shows the screen first and
 * then feeds the commands in order, returning only the last screen. The helpers look objects up in
 * whatever scene is loaded at the moment of the call. Parallel runs are turned off for the
 * assembly, as every test changes the process-wide current directory and some swap the console
 * streams.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the start's own scene with the player's typed commands, in a fresh folder that
/// holds the level files, as the built player runs in its own folder.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Set by the latest Start; a second Start inside one test replaces it, and Run then drives the
    /// new Player.
    /// </summary>
    Player player;

    Player Start(int level, params string[] commands)
    {
        // A new Guid folder per call means a map saved by one test, such as turned.xml or
        // town.xml, is never seen by another.
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "levels")))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        // Must come before new Player, so the Player finds the copied level files and writes its
        // saves here, where File.ReadAllText("turned.xml") later finds them.
        Directory.SetCurrentDirectory(folder);
        player = new Player(level);
        Run(commands);
        return player;
    }

    string Run(params string[] commands)
    {
        string screen = player.Show();
        foreach (string command in commands)
            screen = player.Run(command);
        return screen;
    }

    /// <summary>
    /// GameObject.Find gives null when no active object has that name, so these helpers then throw
    /// a NullReferenceException and fail the test.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static GridConstructor Grid() { return Object.FindObjectOfType<GridConstructor>(); }
    /// <summary>
    /// The map is indexed x first, then z, matching the "left x z" commands.
    /// </summary>
    static CityBlock Cell(int x, int z) { return Grid().cityMap.map[x][z]; }
    static LevelProperties Level() { return GameObject.Find("LevelController").GetComponent<LevelProperties>(); }

    static bool Powered(int x, int z)
    {
        // Enumerating the cell's Transform walks its children; First throws when no child is named
        // "Block", so this is only asked for cells that hold a block.
        Transform block = Object.FindObjectOfType<GridContainer>().GetCell(x, z).transform.Cast<Transform>().First(t => t.name == "Block");
        return block.GetComponent<PilonController>().Active;
    }

    /// <summary>
    /// Editor block types: 1 relay pilon, 2 power plant, 3 house, 4 office block, 5 amplifier,
    /// 6 beam pilon; the editor starts at type 1.
    /// </summary>
    string Place(int type, int x, int z)
    {
        // The forward and back clicks add up to 7, one full cycle of the seven selector entries,
        // so the selector ends on type 1 again; Place(4, 2, 2) sends three Next clicks, the left
        // click, then four more Next clicks.
        string[] forth = Enumerable.Repeat("click Next", type - 1).ToArray(), back = Enumerable.Repeat("click Next", 8 - type).ToArray();
        return Run(forth.Concat(new[] { "left " + x + " " + z }).Concat(back).ToArray());
    }

    [Fact]
    public void BuildingSpendsItsCostAndRefusesUsedCells()
    {
        Start(0, "left 1 1");
        Assert.Equal(1, Cell(1, 1).type);
        // Funds counts what has been spent: 100 after one relay pilon here, and back to 0 once it
        // is removed in the next test.
        Assert.Equal("100", Text("Funds"));
        Assert.Contains("Toast: Can't build on an occupied location.", Run("left 1 1"));
        Assert.Contains("Toast: Block doesn't fit there.", Run("click Next", "click Next", "click Next", "left 0 0"));
        Assert.Equal(0, Cell(0, 0).type);
        Assert.Equal("100", Text("Funds"));
        // Three more Next clicks move from the office block to Empty; standard error is captured
        // so any exception logged while placing Empty fails the test, and a fresh stderr writer is
        // put back afterwards.
        StringWriter log = new StringWriter();
        Console.SetError(log);
        Run("click Next", "click Next", "click Next", "left 2 2");
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Equal(0, Cell(2, 2).type);
    }

    [Fact]
    public void RemovingABlockGivesItsCostBack()
    {
        Start(0, "left 1 1", "right 1 1");
        Assert.Equal(0, Cell(1, 1).type);
        Assert.Equal("0", Text("Funds"));
    }

    [Fact]
    public void ABeamPilonFacesWhereItIsPlacedAndSaveWritesIt()
    {
        // Two Prev clicks from Relay pilon pass Empty and land on Beam pilon; the second click at
        // 3,2, one cell along +x, sets its facing to 90.
        Start(0, "click Prev", "click Prev");
        Assert.Contains("Toast: Rotate the block", Run("left 2 2"));
        Run("left 3 2", "type MapName turned", "click Save");
        Assert.Equal(90f, Cell(2, 2).facing);
        Assert.Contains("<facing>90</facing>", File.ReadAllText("turned.xml"));
    }

    [Fact]
    public void TheSelectorCyclesEveryTypeAndTheToggleOffersIt()
    {
        Start(0);
        string[] labels = Enumerable.Range(0, 7).Select(i => { Run("click Next"); return Text("BlockSelector") + " " + Text("Cost"); }).ToArray();
        Assert.Equal(new[] { "Power plant 500", "House 50", "Office block 300", "Amplifier 150", "Beam pilon 200", "Empty 200", "Relay pilon 100" }, labels);
        // The eighth Next click brings the selector to Power plant, whose id 2 the toggle then
        // adds to and removes from the level's offered blocks.
        Run("click Next", "toggle");
        Assert.Contains(2, Level().availableBlockIDs);
        Run("toggle");
        Assert.DoesNotContain(2, Level().availableBlockIDs);
    }

    [Fact]
    public void ResetShapesTheGridAndABadSizeLeavesIt()
    {
        Start(0, "type SizeX 7", "type SizeY 4", "click Reset");
        Assert.Equal(new Vector2(7, 4), Object.FindObjectOfType<GridContainer>().size);
        // Neither "x" nor an empty SizeY is taken by Reset, and the corner 6,3 of the 7 by 4 grid
        // is still buildable.
        Run("type SizeY x", "click Reset", "type SizeY", "click Reset", "left 6 3");
        Assert.Equal(new Vector2(7, 4), Object.FindObjectOfType<GridContainer>().size);
        Assert.Equal(1, Cell(6, 3).type);
    }

    [Fact]
    public void LoadRebuildsASavedMap()
    {
        Start(0, "left 1 1");
        Place(4, 2, 2);
        Run("type MapName town", "click Save", "type SizeX 3", "type SizeY 3", "click Reset", "click Load");
        Assert.Equal(new Vector2(5, 5), Object.FindObjectOfType<GridContainer>().size);
        Assert.Equal(new[] { 1, 4, -1 }, new[] { Cell(1, 1).type, Cell(2, 2).type, Cell(3, 3).type });
        // A map name with no saved file leaves the loaded town in place, as the relay "R" still
        // shown in row 1 proves.
        Assert.Contains("  1 .   R   .   .   .", Run("type MapName nowhere", "click Load"));
        Assert.Equal(new Vector2(5, 5), Object.FindObjectOfType<GridContainer>().size);
    }

    [Fact]
    public void TheEditorPanelShowsOnlyInTheEditor()
    {
        Assert.DoesNotContain("Editor:", Start(1).Show());
        Assert.Contains("Editor:", Start(0).Show());
    }

    [Fact]
    public void ALevelLoadsItsFileAndTheSelectorFollowsIt()
    {
        string screen = Start(1).Show();
        Assert.Contains("Toast: Level 1", screen);
        Assert.Contains("  2 P*  .   .   .   .   H", screen);
        Assert.Equal("Amplifier", Text("BlockSelector"));
        // Level 1 cycles only Amplifier, Beam pilon and Relay pilon, so three Next clicks come
        // back to Amplifier and one Prev goes to Relay pilon.
        string[] shown = new[] { "click Next", "click Next", "click Next", "click Prev" }.Select(c => { Run(c); return Text("BlockSelector") + " " + Text("Cost"); }).ToArray();
        Assert.Equal(new[] { "Beam pilon 200", "Relay pilon 100", "Amplifier 150", "Relay pilon 100" }, shown);
        // A level that offers one block, saved in the editor, is built and offers that block.
        Start(0, "left 0 0", "click Prev", "click Prev", "toggle", "type MapName level3", "click Save");
        // The second Start made a new folder, which is where level3 was just saved and where
        // "level 3" finds it.
        screen = Run("level 3");
        Assert.Contains("  0 R   .", screen);
        Assert.Contains("Block: Relay pilon", screen);
    }

    [Fact]
    public void PowerFlowsThroughRangesAndStopsWhenALinkGoes()
    {
        Start(0);
        Place(2, 0, 2);
        Run("left 1 2", "left 2 2", "left 4 2");
        Assert.True(Powered(1, 2) && Powered(2, 2));
        Assert.False(Powered(4, 2));
        // With the amplifier at 2,1 beside the chain, the relay at 4,2, two cells past 2,2, is
        // reached; removing it again drops 4,2 while 2,2 stays lit.
        Place(5, 2, 1);
        Assert.True(Powered(4, 2));
        Run("right 2 1");
        Assert.True(Powered(2, 2));
        Assert.False(Powered(4, 2));
        Run("right 1 2");
        Assert.False(Powered(2, 2));
    }

    [Fact]
    public void AnOfficeBetweenPilonsTakesOffItsDampening()
    {
        Start(0);
        Place(2, 0, 2);
        Run("left 1 2");
        Place(5, 1, 1);
        Place(5, 1, 3);
        Run("left 4 2");
        Assert.True(Powered(4, 2));
        Place(4, 2, 2);
        Assert.False(Powered(4, 2));
        // The blocked link lights the office once, however many steps it stays blocked.
        object components = typeof(GameObject).GetField("components", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<ObsticleScript>().gameObject);
        Assert.Single(((System.Collections.IEnumerable)components).OfType<Light>());
    }

    [Fact]
    public void ABeamPilonReachesAlongItsFacing()
    {
        Start(0);
        Place(2, 0, 2);
        // The relays at 4,2 and 2,4 are each two cells from 2,2, but only 4,2 lies along the beam
        // pilon's facing, set by clicking 3,2.
        Run("left 1 2", "left 4 2", "left 2 4");
        Place(6, 2, 2);
        Run("left 3 2");
        Assert.True(Powered(2, 2) && Powered(4, 2));
        Assert.False(Powered(2, 4));
    }

    [Fact]
    public void ARingWithoutAPlantGoesDark()
    {
        Start(0);
        Place(2, 0, 1);
        Run("left 0 2", "left 1 2", "left 2 2");
        Place(5, 3, 2);
        Assert.True(Powered(2, 2));
        // With the plant at 0,1 gone, every relay in the loop goes dark even though each still has
        // neighbours.
        Run("right 0 1");
        Assert.False(Powered(0, 2) || Powered(1, 2) || Powered(2, 2));
    }

    [Fact]
    public void WinningGoesOnToExactlyTheNextLevel()
    {
        // The relays at 3,2 and 3,1 both power the last one, so two win checks pass in one frame.
        Start(1, "click Prev", "left 1 2", "left 2 2", "left 3 2", "left 3 1");
        // Taken before the winning build, so this is the old scene's toast, which keeps the
        // completion message while the new scene shows "Level 2".
        Text toast = Object.FindObjectOfType<LevelController>().toastText.GetComponent<Text>();
        string screen = Run("left 4 2");
        Assert.Equal("Level completed. Credits spend: 500", toast.text);
        Assert.Contains("== Level 2 ==", screen);
        Assert.Contains("Toast: Level 2", screen);
        Assert.Contains("  2 P*  .   O   #   H", screen);
        // Single fails if the level change left two GameControllers active, or none.
        GameController game = GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<GameController>()).Single(g => g != null);
        Assert.Equal(2, game.currentLevel);
        // The controller's references must point at the objects of the newly loaded level, not the
        // ones from level 1.
        Assert.True(game.levelProps == Level() && game.gridContainer == GameObject.Find("GridContainer") && game.toastText == Object.FindObjectOfType<ToastText>());
    }

    [Fact]
    public void TheLevelButtonsOpenTheEditorAndALevel()
    {
        string screen = Start(1, "level 0").Show();
        Assert.Contains("== Map editor ==", screen);
        Assert.Contains("Editor:", screen);
        // Empty is reachable by Prev only in the editor; in level 1 Prev from Amplifier gives
        // Relay pilon.
        Assert.Contains("Empty", Run("click Prev"));
        Assert.Contains("Toast: Level 2", Run("level 2"));
    }

    [Fact]
    public void AToastHidesAfterItsOwnTimeAndANewOneRestartsIt()
    {
        Start(1);
        Assert.Contains("Toast: Level 1", player.Show());
        Assert.DoesNotContain("Toast:", Run("wait 0"));
        Run("click Prev", "left 1 2");
        Assert.Contains("Toast: Can't build", Run("left 1 2", "left 1 2", "wait 0.3"));
        Assert.DoesNotContain("Toast:", Run("wait 0"));
    }

    [Fact]
    public void TheCameraPansNearAnEdge()
    {
        Start(1, "mouse 790 300");
        // The third argument is xUnit's precision, the number of decimal places compared.
        Assert.Equal(4.5f, Camera.main.transform.position.x, 2);
        Run("mouse 10 590");
        Assert.Equal(2f, Camera.main.transform.position.x, 2);
        Assert.Equal(4.5f, Camera.main.transform.position.z, 2);
        Run("mouse 400 300");
        Assert.Equal(4.5f, Camera.main.transform.position.z, 2);
    }

    [Fact]
    public void TheSlidersSetTheMixer()
    {
        Assert.Contains("Mixer: music -20 dB, sfx -5 dB", Start(1, "music -20", "sfx -5").Show());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Start(1);
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader("click Quit\nleft 1 2\n"));
        Console.SetOut(output);
        Player.Main(new string[0]);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.True(PlayerLoop.quit);
        // Splitting on the header gives one more piece than it occurs, so this checks that the
        // header was printed exactly twice.
        Assert.Equal(2, output.ToString().Split("== Level 1 ==").Length - 1);
    }

    [Fact]
    public void EachSceneGetsAnEventSystemAndKeepsTheAudioSettings()
    {
        Start(1);
        GameObject audio = GameObject.Find("AudioSettings");
        Run("level 2");
        // The overloaded == treats a destroyed object as null, so this proves the AudioSettings
        // object found in level 1 survived the load.
        Assert.True(audio != null);
        EventSystem events = Object.FindObjectOfType<EventSystem>();
        Assert.True(events.GetComponent<StandaloneInputModule>().forceModuleActive);
        // Exactly one active object carries an EventSystem after the load, so the scene change
        // does not leave a second one behind.
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.GetComponent<EventSystem>() != null);
        Assert.Contains("Block: Relay pilon", Run("click Next"));
    }
}
