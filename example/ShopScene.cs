using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The shop scene as the engine would load it, and the engine's part in playing it: clicks on the
/// shop's buttons, key presses, touches, mouse drags and frames.
/// </summary>
public class ShopScene
{
    /// <summary>
    /// Public so tests can change the manager's settings between construction and the first frame,
    /// before its Start runs.
    /// </summary>
    public ItemManager manager;
    private readonly bool twoDimensional;
    private Dictionary<string, GameObject> buttons;     //each click and what must be shown to click it
    /// <summary>
    /// Looked up by name for collide and enter; Do also checks Engine.scene, so a pickup that was
    /// destroyed counts as absent.
    /// </summary>
    private Dictionary<string, GameObject> pickups;

    public ShopScene(bool twoDimensional)
    {
        this.twoDimensional = twoDimensional;
        Load();
    }

    // Opens the shop scene anew; PlayerPrefs are kept. Start runs at the next frame.
    private void Load()
    {
        // Without this, objects and waiting coroutines from the previous load would keep getting
        // Update calls and resuming after a restart.
        Engine.Clear();
        // Cleared so the screen does not report a level that was asked for before the restart.
        SceneManager.loadedScene = null;
        // The pickups come first, so the shop's labels show their coins in the same frame.
        pickups = new Dictionary<string, GameObject>();
        // The coin answers only to collide, and the chest only to enter; the tests expect the
        // other mode to pay nothing.
        Coins("coin", 25).OnCollision = true;
        Coins("chest", 40).OnTrigger = true;
        // The wallet pays on the c key and is not used up: two presses of c give 20.
        AddCoins wallet = Coins("wallet", 10);
        wallet.KeyBoard = true;
        wallet.keyboardKey = "c";
        pickups["gate"] = new GameObject("gate");
        // The name must match the Ghost item added below, which cannot be bought with coins.
        pickups["gate"].AddComponent<UnlockItem>().itemName = "Ghost";
        manager = new GameObject("ItemManager").AddComponent<ItemManager>();
        manager.showProgress = true;
        // Must equal the AddTo key given to every pickup in Coins, or the pickups would pay into a
        // key the shop never shows.
        manager.saveCoinsAs = "Coins";
        // The tests expect the warning to still show 1.9 s after it appears and to be gone by 2.1
        // s.
        manager.warningDuration = 2;
        manager.twoDimensional = twoDimensional;
        manager.leftButton = new GameObject("leftButton");
        manager.rightButton = new GameObject("rightButton");
        manager.itemName = Label("itemName");
        manager.itemLock = new GameObject("itemLock");
        manager.itemPrice = Label("itemPrice");
        manager.coinsLabel = Label("coinsLabel");
        manager.progressLabel = Label("progressLabel");
        manager.lockedLabel = new GameObject("lockedLabel");
        manager.loading = new GameObject("loading");
        manager.warning = new GameObject("warning");
        // Screen reads the warning's text through GetChild(0), so this label has to remain the
        // warning's first child.
        Label("warningText").transform.parent = manager.warning.transform;
        manager.image2D = new GameObject("image2D");
        // Screen reads the Image's overrideSprite and the RectTransform's sizeDelta, so both
        // components must be present.
        manager.image2D.AddComponent<Image>();
        manager.image2D.AddComponent<RectTransform>();
        manager.descriptionPanel = new GameObject("descriptionPanel");
        manager.description = Label("description");
        manager.descriptionButton = new GameObject("descriptionButton");
        manager.buyWarning = new GameObject("buyWarning");
        manager.buyText = Label("buyText");
        manager.rotatingPlatform = new GameObject("rotatingPlatform");
        manager.rotatingPlatform.AddComponent<ViewItem>().sensitivity = 0.5f;
        // All three sources live on the manager's object; Screen lists each one whose played flag
        // is set.
        manager.buttonSound = manager.gameObject.AddComponent<AudioSource>();
        manager.windowSound = manager.gameObject.AddComponent<AudioSource>();
        manager.popUpSound = manager.gameObject.AddComponent<AudioSource>();

        // List order is browse order. Runner and Ghost cost 0, and the tests expect Runner to be
        // owned on opening, which gives 1 of 4, or 25%.
        AddItem("Runner", 0, "Level1", "Runs fast.", 100, 100);
        // A null description sets hasDescription to false in AddItem.
        AddItem("Jumper", 30, "Level2", null, 120, 80);
        AddItem("Flyer", 100, "Level3", "Flies high.", 160, 90);
        AddItem("Ghost", 0, "Level4", null, 80, 120).doNotUnlockWithCoins = true;

        // The buy button sits on the padlock, the confirmation's buttons in its dialog.
        buttons = new Dictionary<string, GameObject>
        {
            { "right", manager.rightButton }, { "left", manager.leftButton }, { "buyItem", manager.itemLock },
            { "doBuy", manager.buyWarning }, { "dontBuy", manager.buyWarning },
            { "showDescription", manager.descriptionButton }, { "hideDescription", manager.descriptionPanel },
            { "play", null }, { "updateVersion", null }, { "DeletePlayerPrefs", null },
        };

        manager.updateVersion();
    }

    private static GameObject Label(string name)
    {
        // Without a Text component, Text would get null from GetComponent and throw.
        GameObject label = new GameObject(name);
        label.AddComponent<Text>();
        return label;
    }

    private Item AddItem(string itemName, int itemPrice, string loadScene, string description, float imageWidth, float imageHeight)
    {
        Item item = new Item
        {
            itemName = itemName, itemPrice = itemPrice, loadScene = loadScene, prefab = new GameObject(itemName),
            sprite = new Sprite { name = itemName }, imageWidth = imageWidth, imageHeight = imageHeight,
            hasDescription = description != null, description = description,
        };
        manager.items.Add(item);
        return item;
    }

    private AddCoins Coins(string name, float amount)
    {
        pickups[name] = new GameObject(name);
        AddCoins coins = pickups[name].AddComponent<AddCoins>();
        coins.AddTo = "Coins";
        coins.amount = amount;
        return coins;
    }

    /// <summary>
    /// Plays one of the player's actions and the frames it takes, then tells what the screen shows.
    /// </summary>
    public string Do(string action)
    {
        // Extra spaces produce no empty words: "drag  10 5" becomes three words. An empty action
        // leaves verb as "", which ends up as an unknown action.
        string[] words = action.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string said = null;
        float dx = 0, dy = 0, seconds = 0;
        // Only a single word names a button click. A null entry has no object to check and can
        // always be clicked.
        if (words.Length == 1 && buttons.TryGetValue(verb, out GameObject button))
        {
            // A hidden button sends nothing, but the frame below still runs, just as a real click
            // on a hidden button would let time pass.
            if (button != null && !button.activeSelf)
            {
                said = "The button for " + verb + " is not shown";
            }
            else
            {
                // SendMessage looks up the verb as a method name on each behaviour of the
                // manager's object, public or private, so every key in buttons must be such a
                // method.
                manager.gameObject.SendMessage(verb);
            }
            Engine.Frame();
        }
        else if (words.Length == 1 && verb == "restart")
        {
            // A new manager and new objects replace the old ones; PlayerPrefs stay, so the shop
            // reopens on the saved item.
            Load();
            Engine.Frame();
        }
        else if (words.Length == 2 && verb == "key")
        {
            // Frame sets keyDown back to null at its end, so the key counts for one frame only.
            Input.keyDown = words[1];
            Engine.Frame();
        }
        else if (words.Length == 2 && (verb == "collide" || verb == "enter"))
        {
            // Destroy takes an object out of Engine.scene, so a second touch on a used-up coin
            // reports that it is not here.
            if (pickups.TryGetValue(words[1], out GameObject pickup) && Engine.scene.Contains(pickup))
            {
                pickup.SendMessage(verb == "collide" ? "OnCollisionEnter" : "OnTriggerEnter");
            }
            else
            {
                said = "There is no " + words[1] + " here";
            }
            Engine.Frame();
        }
        else if (words.Length == 3 && verb == "drag" && float.TryParse(words[1], out dx) && float.TryParse(words[2], out dy))
        {
            // Pressed in one frame, moved in the next, then let go.
            Input.mouseDown = Input.mouseHeld = true;
            // Frame clears mouseDown after this first frame, while mouseHeld stays true into the
            // second frame, where the pointer has moved.
            Engine.Frame();
            // The position is never reset, so drags accumulate: "drag 10 5" after "drag 3 0"
            // leaves the pointer at (13, 5, 0).
            Input.mousePosition = Input.mousePosition + new Vector3(dx, dy, 0);
            Engine.Frame();
            // No frame follows the release; the next action's frame is the first to see the button
            // up.
            Input.mouseHeld = false;
        }
        else if (words.Length == 2 && verb == "wait" && float.TryParse(words[1], out seconds))
        {
            // The frame count is seconds / 0.02, rounded: "wait 1.9" runs 95 frames and "wait
            // 0.02" runs one. A zero or negative wait runs none.
            for (int frame = 0; frame < Math.Round(seconds / Engine.frameTime); frame++)
            {
                Engine.Frame();
            }
        }
        else
        {
            said = "Unknown action: " + action;
        }
        // A message for the player, if there is one, goes on its own line above the screen.
        return (said == null ? "" : said + "\n") + Screen();
    }

    /// <summary>
    /// What the shop shows now, and the sounds that played since it was last shown.
    /// </summary>
    public string Screen()
    {
        List<string> lines = new List<string>();
        GameObject[] labels = { manager.coinsLabel, manager.progressLabel, manager.itemName };
        // Only active labels are shown, separated by three spaces, for example "Coins: 0.0
        // Progress: 25%   Runner".
        lines.Add(string.Join("   ", labels.Where(l => l.activeSelf).Select(Text)));
        (string, GameObject, GameObject)[] parts =
        {
            ("left button", manager.leftButton, null), ("right button", manager.rightButton, null),
            ("padlock and price", manager.itemLock, manager.itemPrice), ("locked label", manager.lockedLabel, null),
            ("description button", manager.descriptionButton, null), ("description", manager.descriptionPanel, manager.description),
            ("confirmation", manager.buyWarning, manager.buyText),
            ("warning", manager.warning, manager.warning.transform.GetChild(0).gameObject), ("loading", manager.loading, null),
        };
        // A part is listed when its object is active. If it has a label, that label's text follows
        // in quotes, as in padlock and price "30".
        lines.Add("shown: " + string.Join(", ", parts.Where(p => p.Item2.activeSelf).Select(p => p.Item3 == null ? p.Item1 : p.Item1 + " \"" + Text(p.Item3) + "\"")));
        Transform platform = manager.rotatingPlatform.transform;
        if (manager.rotatingPlatform.activeSelf)
        {
            // The name is that of the platform's first child, such as Runner(Clone), and the z
            // angle carries over from item to item.
            lines.Add("platform: " + (platform.childCount > 0 ? platform.GetChild(0).gameObject.name : "empty") + ", turned " + platform.rotation.eulerAngles.z);
        }
        if (manager.image2D.activeSelf)
        {
            Vector2 size = manager.image2D.GetComponent<RectTransform>().sizeDelta;
            Sprite sprite = manager.image2D.GetComponent<Image>().overrideSprite;
            // An example line is "image: Jumper 120x80", from the sprite's name and sizeDelta.
            lines.Add("image: " + (sprite != null ? sprite.name : "none") + " " + size.x + "x" + size.y);
        }
        if (SceneManager.loadedScene != null)
        {
            lines.Add("scene loaded: " + SceneManager.loadedScene);
        }
        (string, AudioSource)[] sounds = { ("button", manager.buttonSound), ("pop-up", manager.popUpSound), ("window", manager.windowSound) };
        // Nothing is printed when no source has played, so a quiet action adds no sounds line.
        if (sounds.Any(s => s.Item2.played))
        {
            lines.Add("sounds: " + string.Join(", ", sounds.Where(s => s.Item2.played).Select(s => s.Item1)));
        }
        // Clearing every flag after each render means a sound shows up only on the screen that
        // follows it.
        foreach ((string, AudioSource) sound in sounds)
        {
            sound.Item2.played = false;
        }
        return string.Join("\n", lines);
    }

    private static string Text(GameObject label)
    {
        return label.GetComponent<Text>().text;
    }
}
