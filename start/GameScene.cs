// The host's part: the scene GameScene and its prefabs (blank boxes), built in code as the scene
// file holds them. Block type = index in pilonPrefabs + 1.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class GameScene
{
    /// <summary>
    /// The scene's GameController.currentLevel: the start's level number.
    /// </summary>
    public static int startLevel = 1;

    /// <summary>
    /// The mixer is an asset, the same for every load of the scene.
    /// </summary>
    public static readonly AudioMixer mixer = new AudioMixer("musicVol", "sfxVol");

    public static void Build()
    {
        GameObject camera = Make("Main Camera", null, new Vector3(2, 10, 2));
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        camera.AddComponent<Camera>().orthographicSize = 4;
        camera.AddComponent<CameraMovement>();

        Make("GameController", null).AddComponent<GameController>().currentLevel = startLevel;

        GameObject canvas = Make("Canvas", null);
        GameObject toast = Make("ToastText", Make("ToastPanel", canvas.transform).transform);
        toast.AddComponent<Text>();
        ToastText toastText = toast.AddComponent<ToastText>();
        Text funds = Make("Funds", canvas.transform).AddComponent<Text>();
        funds.text = "0";

        GameObject levelObj = Make("LevelController", null);
        LevelController level = levelObj.AddComponent<LevelController>();
        level.toastText = toastText;
        level.fundsText = funds;
        LevelProperties props = levelObj.AddComponent<LevelProperties>();
        props.editingMap = false;
        props.availableBlockIDs = new List<int> { 1, 6 };

        Transform prefabs = Make("Prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
        GameObject gridObj = Make("GridContainer", null);
        GridContainer grid = gridObj.AddComponent<GridContainer>();
        grid.size = new Vector2(5, 5);
        grid.cellPrefabs = new GameObject[] { Cell(prefabs) };
        GridConstructor constructor = gridObj.AddComponent<GridConstructor>();
        constructor.cursorTransform = Make("Cursor", null).transform;
        constructor.cursorOffset = new Vector3(0, 0.5f, 0);
        constructor.toastText = toastText;
        constructor.levelController = level;
        constructor.deployDelay = 0.2f;
        constructor.pilonPrefabs = new Transform[] {
            Pilon(Block(prefabs, "Relay pilon", 100, "Pilon"), 1.5f, SphereRange),
            Pilon(Block(prefabs, "Power plant", 500, "Pilon"), 1.5f, SphereRange, true),
            Goal(Block(prefabs, "House", 50, "Goal Target")),
            Obstacle(Block(prefabs, "Office block", 300)),
            Booster(Block(prefabs, "Amplifier", 150, "Modifier")),
            Pilon(Block(prefabs, "Beam pilon", 200, "Pilon"), 2f, BoxRange),
        };

        GameObject selector = Make("BlockSelector", canvas.transform);
        selector.AddComponent<Text>();
        BlockSelector blockSelector = selector.AddComponent<BlockSelector>();
        blockSelector.prevBtnObj = Button("Prev", selector);
        blockSelector.nextBtnObj = Button("Next", selector);
        blockSelector.costLabel = Make("Cost", selector.transform).AddComponent<Text>();
        GameObject available = Make("Available", selector.transform);
        blockSelector.blockToggle = available.AddComponent<Toggle>();
        available.AddComponent<DeactivateInGame>();
        blockSelector.gridContainer = gridObj;

        GameObject editor = Make("EditorPanel", canvas.transform);
        editor.AddComponent<DeactivateInGame>();
        GameObject mapName = Field("MapName", editor);
        SaveButton save = Button("Save", editor).AddComponent<SaveButton>();
        save.mapNameInput = mapName;
        save.gridContainer = gridObj;
        LoadButton load = Button("Load", editor).AddComponent<LoadButton>();
        load.mapNameInput = mapName;
        load.gridContainer = gridObj;
        ResetButton reset = Button("Reset", editor).AddComponent<ResetButton>();
        reset.sizeXinput = Field("SizeX", editor);
        reset.sizeYinput = Field("SizeY", editor);
        reset.gridContainer = gridObj;

        GameObject quit = Button("Quit", canvas);
        quit.GetComponent<Button>().onClick.AddListener(quit.AddComponent<QuitApplication>().Quit);

        GameObject audio = Make("AudioSettings", null);
        audio.AddComponent<SetAudioLevels>().mainMixer = mixer;
        audio.AddComponent<DontDestroy>();
    }

    static GameObject Make(string name, Transform parent, Vector3 position = default(Vector3))
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    static GameObject Button(string name, GameObject parent)
    {
        GameObject button = Make(name, parent.transform);
        button.AddComponent<Button>();
        return button;
    }

    static GameObject Field(string name, GameObject parent)
    {
        GameObject field = Make(name, parent.transform);
        field.AddComponent<InputField>();
        return field;
    }

    static GameObject Cell(Transform prefabs)
    {
        GameObject cell = Make("Cell", prefabs);
        cell.layer = LayerMask.NameToLayer("Ground");
        cell.AddComponent<Renderer>();
        cell.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
        cell.AddComponent<GridProperties>();
        return cell;
    }

    static GameObject Block(Transform prefabs, string label, int cost, string tag = "Untagged")
    {
        GameObject block = Make(label, prefabs);
        block.tag = tag;
        block.AddComponent<Renderer>();
        block.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        BlockProperties props = block.AddComponent<BlockProperties>();
        props.label = label;
        props.cost = cost;
        return block;
    }

    static Collider SphereRange(GameObject aoe)
    {
        return aoe.AddComponent<SphereCollider>();
    }

    /// <summary>
    /// A box along the pilon's facing; the pilon stretches it along the range's own x.
    /// </summary>
    static Collider BoxRange(GameObject aoe)
    {
        aoe.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        aoe.GetComponentInParent<BlockProperties>().rotatable = true;
        BoxCollider box = aoe.AddComponent<BoxCollider>();
        box.size = new Vector3(1, 1, 0.5f);
        return box;
    }

    static Transform Pilon(GameObject block, float power, System.Func<GameObject, Collider> range, bool source = false)
    {
        PilonController pilon = block.AddComponent<PilonController>();
        pilon.basePower = power;
        pilon.isSource = source;
        pilon.AOE = Make("AOE", block.transform);
        pilon.AOE.tag = "Pilon";
        range(pilon.AOE).isTrigger = true;
        pilon.AOE.AddComponent<PowerController>();
        pilon.PointLight = Make("PointLight", block.transform);
        pilon.PointLight.AddComponent<Light>();
        pilon.ParticleSystem = Make("Particles", block.transform);
        ParticleSystem.MainModule main = pilon.ParticleSystem.AddComponent<ParticleSystem>().main;
        main.startSize = power;
        return block.transform;
    }

    static Transform Goal(GameObject block)
    {
        BoxCollider box = block.GetComponent<BoxCollider>();
        box.size = new Vector3(0.8f, 1, 0.8f);
        box.isTrigger = true;
        block.AddComponent<GoalController>();
        return block.transform;
    }

    static Transform Obstacle(GameObject block)
    {
        block.layer = LayerMask.NameToLayer("Obstacles");
        BoxCollider box = block.GetComponent<BoxCollider>();
        box.center = new Vector3(0.5f, 0, 0.5f);
        box.size = new Vector3(1.8f, 1, 1.8f);
        block.GetComponent<BlockProperties>().width = 2;
        block.GetComponent<BlockProperties>().height = 2;
        block.AddComponent<ObsticleScript>().Dampening = 4f;
        return block.transform;
    }

    static Transform Booster(GameObject block)
    {
        block.AddComponent<PowerMod>().Modifier = 1f;
        return block.transform;
    }
}
