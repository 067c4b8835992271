/*
 * Builds the game's scene in code: managers, the tree with its two prefabs, stones, nine bird
 * prefabs, butterflies and fruits, panels, the merchant and a canvas, then plays the first frame.
 * Do turns a text command into Input.mousePosition changes and SendMessage calls on named objects,
 * then plays one frame, or many for wait. Status reads the managers through their Instance
 * properties into one line. Load must run before Do or Status, since both reach the scene through
 * Singleton instances and GameObject.Find.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The host's part: builds the scene that the Unity editor would hold, plays it frame by frame and
/// runs the typed commands. The tests load this same scene.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Taps with no coordinates land here, and swipes start here.
    /// </summary>
    static readonly Vector3 screenCenter = new Vector3(360, 640);

    /// <summary>
    /// Unloads what is there, builds the scene and plays its first frame, in which the game starts.
    /// </summary>
    public static void Load()
    {
        // Singleton caches its instance. Unload marks the old objects destroyed, so the old
        // instance compares equal to null and Instance looks again among the new objects; it also
        // sets the clock back to zero.
        Host.Unload();
        Input.mousePosition = screenCenter;

        // Awake and OnEnable run inside AddComponent because these objects are active. Start waits
        // for the frame and runs in the order objects are made, so FileManager's Start, which
        // hands out the save, comes before the other scripts' Start.
        Make("filemanager").AddComponent<FileManager>();
        Make("database").AddComponent<DataBase>();
        Make("lang").AddComponent<Lang>();
        Make("screen").AddComponent<ScreenManager>();
        Make("license").AddComponent<license>();
        Make("shop").AddComponent<ItemShop.Shop>();
        Make("cargo").AddComponent<Cargo>();
        Make("cheat").AddComponent<cheatKey>();
        Make("tttt").AddComponent<tttt>();
        Make("eventsystem").AddComponent<EventSystem>();

        GameObject camera = Make("camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<UIDraggableCamera>();

        // Prefabs are out of play: they are not updated and not found. Each label is made as a
        // child, so when a tree is cloned its public label_heigh field is pointed at the clone's
        // own label.
        GameObject tree1 = Prefab("tree1");
        tree1.AddComponent<Tree1>().label_heigh = Label(tree1);
        GameObject tree2 = Prefab("tree2");
        Tree2 branches = tree2.AddComponent<Tree2>();
        branches.label_heigh = Label(tree2);
        // Positions are local to tree2, so center sits 1.6 above the tree's origin and left and
        // right sit 0.7 to either side.
        branches.center = Make("center", tree2.transform, 0, 1.6f).transform;
        branches.left = Make("left", tree2.transform, -0.7f, 1.2f).transform;
        branches.right = Make("right", tree2.transform, 0.7f, 1.2f).transform;
        branches.lefttree = Make("lefttree", tree2.transform);
        branches.righttree = Make("righttree", tree2.transform);
        GameObject tree = Make("tree");
        tree.AddComponent<Tree>();
        TreeVisibleManager visible = tree.AddComponent<TreeVisibleManager>();
        // With no parent, treeBase's local position is its world position, 3 below the origin.
        visible.initPosition = Make("treeBase", null, 0, -3).transform;
        visible.prefab_tree = new[] { tree1, tree2 };
        tree.AddComponent<touchManager>();

        GameObject notice = Make("notice");
        // The label is a TextMesh on the notice object itself, and its text is what Status
        // reports.
        notice.AddComponent<Notice>().label = notice.AddComponent<TextMesh>();
        GameObject popupText = Prefab("popupText");
        popupText.AddComponent<TextMesh>();
        Make("popupTextMaker").AddComponent<popupTextMaker>().prefab_text = popupText;
        GameObject sound = Make("sound");
        sound.AddComponent<AudioSource>();
        // playSound matches clips by name, so only the id given to this single clip plays
        // anything.
        sound.AddComponent<SoundManager>().clips = new[] { new AudioClip("suc") };

        GameObject stones = Make("stones");
        List<stoneState> stoneList = new List<stoneState>();
        // FileManager sets stone2 to me for a merchant past the gem, and Status reports stone2's
        // state.
        foreach (string id in new[] { "stone1", "stone2" })
        {
            stoneState stone = Make(id, stones.transform).AddComponent<stoneState>();
            stone.id = id;
            stoneList.Add(stone);
        }
        stones.AddComponent<StoneState>().stones = stoneList.ToArray();

        List<GameObject> birds = new List<GameObject>();
        // i runs from 0 to 8, giving nine prefabs, bird0 to bird8. Each gets a SpriteRenderer
        // because bird.init fetches it and setLayerOrder writes to it.
        for (int i = 0; i <= 8; i++)
        {
            GameObject bird = Prefab("bird" + i);
            bird.AddComponent<SpriteRenderer>();
            bird.AddComponent<bird>();
            birds.Add(bird);
        }
        Make("birds").AddComponent<birdManager>().prefab_bird = birds.ToArray();

        // Butterfly and fruit prefabs are made in pairs, so index i of both arrays belongs to the
        // same id.
        butterflyManager butterflies = Make("butterflies").AddComponent<butterflyManager>();
        List<GameObject> butterflyPrefabs = new List<GameObject>();
        List<GameObject> fruitPrefabs = new List<GameObject>();
        foreach (string id in new[] { "butterfly1", "butterfly2" })
        {
            GameObject butterfly = Prefab(id);
            butterfly.AddComponent<butterfly_unit>().id = id;
            butterfly.AddComponent<butterflyClick>().id = id;
            butterflyPrefabs.Add(butterfly);
            GameObject fruit = Prefab(id + "_fruit");
            fruit.AddComponent<RevolutionFruit>().id = id + "_fruit";
            fruitPrefabs.Add(fruit);
        }
        butterflies.prefab_butterfly = butterflyPrefabs.ToArray();
        butterflies.prefab_evolutionFruit = fruitPrefabs.ToArray();
        butterflies.prefab_Worm = Prefab("worm");
        butterflies.prefab_Worm.AddComponent<Worm>();
        butterflies.wormPos = Make("wormPos", null, 2, -2).transform;

        PanelManager panels = Make("panel").AddComponent<PanelManager>();
        // Panels start closed, so GameObject.Find cannot reach them until PanelManager opens them.
        panels.shopPanel = Panel("shopPanel");
        panels.butterflyPanel = Panel("butterflyPanel");
        panels.butterflyLabel = Label(panels.butterflyPanel);

        GameObject merchant = Make("merchant", null, 1.5f, 8);
        BussinessMan man = merchant.AddComponent<BussinessMan>();
        man.position = merchant.transform;
        // The lines are Lang keys. Lang returns an unknown key unchanged.
        man.conv_firstMeet = Conversation("conv_firstMeet", "firstMeet1", "firstMeet2", "firstMeet3");
        man.conv_complete = Conversation("conv_complete", "complete1", "complete2");
        man.gem = Make("gem", merchant.transform);
        man.speak_beforeMisstion = Make("speak_beforeMisstion", merchant.transform);
        man.speak_afterMisstion = Make("speak_afterMisstion", merchant.transform);

        // The anchor's rect is the canvas's RectTransform, which exists only because ui is true
        // here.
        GameObject canvas = Make("canvas", null, 0, 0, true);
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        Make("anchor", canvas.transform, 0, 0, true).AddComponent<CanvasAnchor>().rect = (RectTransform)canvas.transform;

        // This first frame runs every script's Start, so the save is loaded before the first
        // Status.
        Host.Frame();
    }

    /// <summary>
    /// With ui set, the object gets a RectTransform. The position is relative to the parent, or is
    /// a world position when the parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        Host.Prefab(go);
        return go;
    }

    /// <summary>
    /// Every label is a child named label, so Find by that name returns only the first active one.
    /// </summary>
    static TextMesh Label(GameObject parent)
    {
        TextMesh label = Make("label", parent.transform).AddComponent<TextMesh>();
        label.color = new Color(0.4f, 0.25f, 0.1f);
        return label;
    }

    /// <summary>
    /// A closed UI panel that covers the screen.
    /// </summary>
    static GameObject Panel(string name)
    {
        // A RectTransform's position is in pixels, so this centres the panel on the screen.
        GameObject panel = Make(name, null, screenCenter.x, screenCenter.y, true);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The conversation starts inactive, so OnEnable, which shows the first line, runs only when
    /// the game activates it.
    /// </summary>
    static conversation Conversation(string name, params string[] lines)
    {
        GameObject go = Make(name);
        go.SetActive(false);
        conversation conv = go.AddComponent<conversation>();
        conv.label = Label(go);
        conv.lines = lines;
        return conv;
    }

    /// <summary>
    /// Runs one command and, but for wait, plays one frame after it. False after quit.
    /// </summary>
    public static bool Do(string line)
    {
        // Words are split on single spaces. swipe and wait need a number, send needs a name and a
        // method, and tap takes coordinates only when both are given.
        string[] words = line.Trim().Split(' ');
        switch (words[0])
        {
            case "tap":
                Input.mousePosition = words.Length > 2 ? new Vector3(float.Parse(words[1]), float.Parse(words[2])) : screenCenter;
                Send("tree", "OnMouseDown");
                Send("tree", "OnMouseUp");
                break;
            case "swipe":
                // The mouse goes down at the centre and moves by dy. The camera receives the same
                // delta as a drag, and the mouse goes up at the moved position.
                float dy = float.Parse(words[1]);
                Input.mousePosition = screenCenter;
                Send("tree", "OnMouseDown");
                Input.mousePosition = screenCenter + new Vector3(0, dy);
                Send("camera", "OnDrag", new Vector2(0, dy));
                Send("tree", "OnMouseUp");
                break;
            case "click":
                // The name is the rest of the trimmed line after the word, so it may hold spaces.
                // Clones carry "(Clone)", as in "click bird3(Clone)".
                Send(line.Trim().Substring("click".Length).Trim(), "OnClick");
                break;
            case "send":
                // The optional argument reaches the method as a string.
                Send(words[1], words[2], words.Length > 3 ? words[3] : null);
                break;
            case "wait":
                // Plays round(seconds / 0.05) frames, so wait 1 plays 20 frames and wait 0.01
                // plays none. It returns before the frame below.
                Host.Play(float.Parse(words[1]));
                return true;
            case "quit":
                // Sends OnApplicationQuit, so FileManager saves before the loop ends.
                Host.Quit();
                return false;
            default:
                Console.WriteLine("commands: tap [x y], swipe dy, click NAME, send NAME METHOD [ARG], wait SECONDS, quit");
                return true;
        }
        // Start, Update, coroutines and pending Destroys take effect only here.
        Host.Frame();
        return true;
    }

    static void Send(string name, string method, object value = null)
    {
        // Only active objects are found, so a closed panel or a prefab gives the message below.
        GameObject go = GameObject.Find(name);
        if (go == null)
            Console.WriteLine("no active object named " + name);
        else
            go.SendMessage(method, value);
    }

    public static string Status()
    {
        Tree tree = Tree.Instance;
        Cargo cargo = Cargo.Instance;
        butterflyManager butterflies = butterflyManager.Instance;
        Vector2 range = TreeVisibleManager.Instance.getVisibleRange();
        int birds = 0;
        // FindObjectsOfType skips prefabs, so only placed clones in the stay state are counted.
        foreach (bird b in UnityEngine.Object.FindObjectsOfType<bird>())
            if (b.state == bird.birdState.stay)
                birds++;
        // Stays empty if no stone has the id stone2.
        string stone2 = string.Empty;
        foreach (stoneState stone in StoneState.Instance.stones)
            if (stone.id == "stone2")
                stone2 = stone.state.ToString();
        string panels = string.Empty;
        foreach (GameObject panel in new[] { PanelManager.Instance.shopPanel, PanelManager.Instance.butterflyPanel })
            if (panel.activeSelf)
                panels += panel.name + " ";
        // FormattableString.Invariant keeps '.' as the decimal point in any culture. The format
        // 0.# shows at most one decimal, so an HP of 12.34 prints 12.3 and 12 prints 12.
        return FormattableString.Invariant(
            $"height {tree.CurHeight} | HP {tree.CurHP:0.#}/{tree.MaxHP:0.#} | level {tree.CurLevel} | money {cargo.Money} | vibranium {cargo.Vibranium}")
            + FormattableString.Invariant(
            $" | cargo {cargo.curTotalLoaded()}/{cargo.MaxCapacity} | camera {Camera.main.transform.position.y:0.00} range {range.x}-{range.y}")
            + FormattableString.Invariant(
            $" | butterflies {butterflies.getcurButterflyCount()} power {butterflies.gettotalButterflyPower():0.#} | fruit {(butterflies.currentFruit == null ? "-" : butterflies.currentFruit.name)}")
            + $" | birds {birds} | merchant {BussinessMan.Instance.curstate} stars {BussinessMan.Instance.curStarNumber} | stone2 {stone2}"
            + $" | panels {(panels == string.Empty ? "-" : panels.Trim())} | notice \"{Notice.Instance.label.text}\"";
    }
}
