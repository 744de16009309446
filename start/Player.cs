// The host's part: the player. Typed commands in, one a line, each followed by half a second of
// frames; a text screen out.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Player
{
    public static void Main(string[] args)
    {
        Player player = new Player(args.Length > 0 ? int.Parse(args[0]) : 1);
        Console.WriteLine(player.Show());
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(player.Run(line));
    }

    public Player(int level)
    {
        GameScene.startLevel = level;
        PlayerLoop.scenes["GameScene"] = GameScene.Build;
        PlayerLoop.Boot("GameScene");
        Frames(0.5f);
    }

    /// <summary>
    /// Carries out one command, runs half a second of frames and returns the screen.
    /// </summary>
    public string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string error = null;
        try
        {
            if (verb == "point")
                Point(Number(words[1]), Number(words[2]));
            else if (verb == "mouse")
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
            else if (verb == "left" || verb == "right")
            {
                if (words.Length == 3)
                    Point(Number(words[1]), Number(words[2]));
                Input.mouseButtons[verb == "left" ? 0 : 1] = true;
            }
            else if (verb == "wait")
                Frames(Number(words[1]));
            else if (verb == "music" || verb == "sfx")
                Ui<SetAudioLevels>(null, a => (verb == "music" ? (Action<float>)a.SetMusicLevel : a.SetSfxLevel)(Number(words[1])));
            else if (verb == "level")
                Ui<GameController>("GameController", g => g.LoadLevel((int)Number(words[1])));
            else if (verb == "click")
                Ui<Button>(words[1], b => b.onClick.Invoke());
            else if (verb == "toggle")
                Ui<Toggle>("Available", t => t.isOn = !t.isOn);
            else if (verb == "type")
                Ui<InputField>(words[1], f => f.text = words.Length > 2 ? words[2] : "");
            else
                error = "Commands: point X Z, mouse PX PY, left [X Z], right [X Z], click NAME, toggle, type NAME TEXT, music DB, sfx DB, level N, wait SECONDS";
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
        {
            error = e.Message;
        }
        Frames(0.5f);
        return (error == null ? "" : error + "\n") + Show();
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A mouse button pressed by a command is held for the first frame only.
    /// </summary>
    static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !PlayerLoop.quit; i++)
        {
            PlayerLoop.Frame();
            Array.Clear(Input.mouseButtons);
        }
    }

    /// <summary>
    /// Puts the pointer on the screen pixel over the center of cell X,Z.
    /// </summary>
    static void Point(float x, float z)
    {
        Vector3 cell = Object.FindObjectOfType<GridContainer>().GetCell((int)x, (int)z).transform.position;
        Camera camera = Camera.main;
        float pixelsPerUnit = UnityEngine.Screen.height / (2f * camera.orthographicSize);
        Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2f + (cell.x - camera.transform.position.x) * pixelsPerUnit,
                                          UnityEngine.Screen.height / 2f + (cell.z - camera.transform.position.z) * pixelsPerUnit);
    }

    /// <summary>
    /// Reaches a UI element of an active object, as the event system does, only while the scene
    /// has an active EventSystem; an exception in a listener is logged and the frame goes on.
    /// </summary>
    static void Ui<T>(string name, Action<T> act) where T : Component
    {
        GameObject named = name == null ? null : GameObject.Find(name);
        T target = name == null ? Object.FindObjectOfType<T>() : named == null ? null : named.GetComponent<T>();
        if (target == null)
            throw new InvalidOperationException("No " + typeof(T).Name + " " + name + " is shown.");
        if (Object.FindObjectOfType<EventSystem>() == null)
            throw new InvalidOperationException("Nothing answers: the scene has no EventSystem.");
        try
        {
            act(target);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public string Show()
    {
        StringBuilder s = new StringBuilder();
        GameController game = Object.FindObjectOfType<GameController>();
        s.AppendLine(game == null ? "" : game.currentLevel == 0 ? "== Map editor ==" : "== Level " + game.currentLevel + " ==");
        GridContainer grid = Object.FindObjectOfType<GridContainer>();
        GridConstructor constructor = grid.GetComponent<GridConstructor>();
        for (int z = (int)grid.size.y - 1; z >= 0; z--)
        {
            s.Append(z.ToString().PadLeft(3) + " ");
            for (int x = 0; x < grid.size.x; x++)
                s.Append(Cell(grid.GetCell(x, z).transform, constructor.cityMap.map[x][z].type));
            s.AppendLine();
        }
        s.Append("    ");
        for (int x = 0; x < grid.size.x; x++)
            s.Append(x.ToString().PadRight(4));
        s.AppendLine();
        GameObject toast = GameObject.Find("ToastText");
        if (toast != null)
            s.AppendLine("Toast: " + toast.GetComponent<Text>().text);
        s.AppendLine("Funds spent: " + GameObject.Find("Funds").GetComponent<Text>().text);
        s.Append("Block: " + GameObject.Find("BlockSelector").GetComponent<Text>().text + ", cost " + GameObject.Find("Cost").GetComponent<Text>().text);
        GameObject available = GameObject.Find("Available");
        s.AppendLine(available == null ? "" : available.GetComponent<Toggle>().isOn ? "  [x] available" : "  [ ] available");
        if (GameObject.Find("EditorPanel") != null)
            s.AppendLine("Editor: MapName [" + Text("MapName") + "] SizeX [" + Text("SizeX") + "] SizeY [" + Text("SizeY") + "] Save Load Reset");
        float music, sfx;
        GameScene.mixer.GetFloat("musicVol", out music);
        GameScene.mixer.GetFloat("sfxVol", out sfx);
        s.AppendLine("Camera " + Camera.main.transform.position + "  Mixer: music " + music + " dB, sfx " + sfx + " dB");
        return s.ToString();
    }

    static string Text(string field)
    {
        return GameObject.Find(field).GetComponent<InputField>().text;
    }

    /// <summary>
    /// A block's label initial, * when it is a powered pilon and its facing when it turns; # for a
    /// cell covered by a larger block, . for an empty one.
    /// </summary>
    static string Cell(Transform cell, int type)
    {
        foreach (Transform child in cell)
        {
            BlockProperties block = child.GetComponent<BlockProperties>();
            if (block == null)
                continue;
            PilonController pilon = child.GetComponent<PilonController>();
            string facing = block.rotatable ? "^>v<"[(int)Math.Round(child.eulerAngles.y / 90) % 4].ToString() : " ";
            return block.label.Substring(0, 1) + (pilon != null && pilon.Active ? "*" : " ") + facing + " ";
        }
        return type < 0 ? "#   " : ".   ";
    }
}
