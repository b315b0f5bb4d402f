/*
 * These xUnit tests play the example's shop scene through ShopScene and compare the rendered
 * screen text, or parts of it, against expected strings. Each test wipes PlayerPrefs, loads the
 * scene, runs one opening frame and then sends actions; some also read PlayerPrefs directly.
 * Because PlayerPrefs, Input and the scene are static, the tests run one at a time.
 */
using UnityEngine;
using Xunit;

// The engine stand-in's state (PlayerPrefs, Input, the scene) is shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the shop on the example's scene with the player's actions and reads the screen.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// This field is replaced on every Load, so Do and Screen always act on the most recently
    /// loaded scene.
    /// </summary>
    private ShopScene shop;

    public ShopTests()
    {
        // xUnit creates a new instance for each test, so this runs before every test and keeps
        // coins, ownership and selections from carrying over between tests.
        PlayerPrefs.DeleteAll();
    }

    // Loads the example's scene; settings may be changed before Open runs its first frame.
    private ItemManager Load(bool twoDimensional = false)
    {
        shop = new ShopScene(twoDimensional);
        return shop.manager;
    }

    /// <summary>
    /// One frame runs every behaviour's Start and first Update.
    /// </summary>
    private string Open()
    {
        Engine.Frame();
        return shop.Screen();
    }

    /// <summary>
    /// Returns only the last action's screen, or null when no actions are given.
    /// </summary>
    private string Do(params string[] actions)
    {
        string screen = null;
        foreach (string action in actions)
        {
            screen = shop.Do(action);
        }
        return screen;
    }

    [Fact]
    public void OpenShowsTheFirstItemOwned()
    {
        Load();
        // 25% is 1 of 4 items owned. In these tests the platform turns 0.5 per frame, so one frame
        // gives 0.5.
        Assert.Equal("Coins: 0.0   Progress: 25%   Runner\nshown: right button, description button\nplatform: Runner(Clone), turned 0.5", Open());
    }

    [Fact]
    public void BrowseMovesAndSavesTheSelection()
    {
        Load();
        Open();
        Assert.Equal("Coins: 0.0   Progress: 25%   Jumper\nshown: left button, right button, padlock and price \"30\"\nplatform: Jumper(Clone), turned 1\nsounds: button", Do("right"));
        // Each shop keeps its own saved selection; the last test shows that a shop with
        // managerIndex 1 does not reopen on this one.
        Assert.Equal(1, PlayerPrefs.GetInt("selectedItem0"));
        Assert.Contains("Runner\nshown: right button, description button\nplatform: Runner(Clone)", Do("left"));
        Assert.Equal(0, PlayerPrefs.GetInt("selectedItem0"));
    }

    [Fact]
    public void StatusFollowsPlayerPrefsEveryFrame()
    {
        Load();
        Open();
        PlayerPrefs.SetFloat("Coins", 7);
        PlayerPrefs.SetInt("Jumper", 1);
        // Only a value of 1 counts as owned: with Flyer set to 2, progress is 50%, from Runner and
        // Jumper.
        PlayerPrefs.SetInt("Flyer", 2);
        Assert.StartsWith("Coins: 7.0   Progress: 50%", Do("wait 0.02"));
    }

    [Fact]
    public void BuyAsksFirstAndTakesThePrice()
    {
        Load();
        Open();
        PlayerPrefs.SetFloat("Coins", 30);
        Assert.Contains("confirmation \"Are you sure you want to buy Jumper for 30 Coins?\"", Do("right", "buyItem"));
        Assert.DoesNotContain("confirmation", Do("dontBuy"));
        // With exactly the price in coins the purchase goes through: 30 − 30 leaves 0.0, Jumper
        // becomes owned (50%) and the padlock disappears.
        Assert.StartsWith("Coins: 0.0   Progress: 50%   Jumper\nshown: left button, right button\n", Do("buyItem", "doBuy"));
    }

    [Fact]
    public void TooFewCoinsWarnForWarningDuration()
    {
        Load();
        Open();
        PlayerPrefs.SetFloat("Coins", 29);
        Assert.Contains("warning \"Not enough coins to buy Jumper\"", Do("right", "buyItem"));
        Assert.DoesNotContain("confirmation", shop.Screen());
        Assert.Contains("warning", Do("wait 1.9"));
        Assert.DoesNotContain("warning", Do("wait 0.2"));
    }

    [Fact]
    public void DescriptionShowsTheSelectedItemsText()
    {
        Load();
        Open();
        // The screen reflects four frames so far (open, right, right, showDescription) at 0.5
        // each, so the platform has turned 2.
        Assert.Contains("description \"Flies high.\"\nplatform: Flyer(Clone), turned 2\nsounds: window", Do("right", "right", "showDescription"));
        Assert.DoesNotContain("description \"", Do("hideDescription"));
    }

    [Fact]
    public void PlayLoadsTheSelectedItemsLevel()
    {
        Load();
        Open();
        // Three frames give a turn of 1.5; the loading panel is shown and the level of the
        // selected item, Jumper, is asked for.
        Assert.Contains("loading\nplatform: Jumper(Clone), turned 1.5\nscene loaded: Level2\nsounds: button", Do("right", "play"));
    }

    [Fact]
    public void DisplayModeShowsOneOfImageOrPlatform()
    {
        ItemManager manager = Load(true);
        Assert.EndsWith("shown: right button, description button\nimage: Runner 100x100", Open());
        Assert.EndsWith("image: Jumper 120x80\nsounds: button", Do("right"));
        manager.twoDimensional = false;
        // After switching to 3D, the image line is gone and the platform shows with no model on
        // it.
        Assert.EndsWith("platform: empty, turned 0.5", Do("updateVersion"));
    }

    [Fact]
    public void ResetWipesCoinsOwnershipAndSelection()
    {
        Load();
        Open();
        PlayerPrefs.SetFloat("Coins", 40);
        // Runner's free ownership is wiped as well, so progress drops to 0% while Jumper is still
        // on screen.
        Assert.StartsWith("Coins: 0.0   Progress: 0%   Jumper\nshown: right button,", Do("right", "DeletePlayerPrefs"));
        Assert.Equal(0, PlayerPrefs.GetInt("selectedItem0"));
    }

    [Fact]
    public void PickupsPayOnceInTheirOwnModeAndKeysOnEveryPress()
    {
        Load();
        Open();
        // Each pickup ignores the other mode, so both actions pay nothing.
        Assert.StartsWith("Coins: 0.0", Do("collide chest", "enter coin"));
        Assert.StartsWith("There is no coin here\nCoins: 25.0", Do("collide coin", "collide coin"));
        Assert.StartsWith("There is no chest here\nCoins: 65.0", Do("enter chest", "enter chest"));
        // 65 + 10 + 10 = 85; the x key pays nothing.
        Assert.StartsWith("Coins: 85.0", Do("key c", "key x", "key c"));
    }

    [Fact]
    public void UnlockItemOwnsAnItemNotSoldForCoins()
    {
        Load();
        Open();
        Assert.StartsWith("Coins: 0.0   Progress: 25%   Ghost\nshown: left button, locked label\n", Do("right", "right", "right"));
        Assert.StartsWith("Coins: 0.0   Progress: 50%   Ghost\nshown: left button\n", Do("enter gate"));
    }

    [Fact]
    public void FreeItemsAreOwnedOnOpening()
    {
        ItemManager manager = Load();
        // Changed before Start runs, so Jumper also counts as free and is owned on opening: 2 of 4
        // gives 50%.
        manager.items[1].itemPrice = 0;
        Assert.StartsWith("Coins: 0.0   Progress: 50%", Open());
    }

    [Fact]
    public void DragTurnsTheModelElseItSpins()
    {
        Load();
        Open();
        float turned = shop.manager.rotatingPlatform.transform.rotation.eulerAngles.z;
        // The test expects a drag of 10 by 5 to turn the platform back by 7.5.
        Assert.EndsWith("turned " + (turned - 7.5f), Do("drag 10 5"));
        shop.manager.rotatingPlatform.GetComponent<ViewItem>().counterclockwise = true;
        Assert.EndsWith("turned " + (turned - 8f), Do("wait 0.02"));
    }

    [Fact]
    public void EachShopReopensOnItsOwnSavedItem()
    {
        Load();
        Open();
        Do("right");
        // A shop with managerIndex 1 has nothing saved yet and opens on Runner, even though the
        // first shop saved Jumper.
        Load().managerIndex = 1;
        Assert.Contains("Runner", Open());
        Do("right", "right");
        // Restart builds a new manager without the index of 1 set, and it reopens on Jumper, the
        // selection saved by the first shop.
        Assert.Contains("Jumper", Do("restart"));
        Load().managerIndex = 1;
        Assert.Contains("Flyer", Open());
        // viewFirstItemOnStart opens on Runner and also writes that selection back as 0.
        Load().viewFirstItemOnStart = true;
        Assert.Contains("Runner", Open());
        Assert.Equal(0, PlayerPrefs.GetInt("selectedItem0"));
    }
}
