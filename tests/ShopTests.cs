using UnityEngine;
using Xunit;

// The engine stand-in's state (PlayerPrefs, Input, the scene) is shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the shop on the example's scene with the player's actions and reads the screen.
/// </summary>
public class ShopTests
{
    private ShopScene shop;

    public ShopTests()
    {
        PlayerPrefs.DeleteAll();
    }

    // Loads the example's scene; settings may be changed before Open runs its first frame.
    private ItemManager Load(bool twoDimensional = false)
    {
        shop = new ShopScene(twoDimensional);
        return shop.manager;
    }

    private string Open()
    {
        Engine.Frame();
        return shop.Screen();
    }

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
        Assert.Equal("Coins: 0.0   Progress: 25%   Runner\nshown: right button, description button\nplatform: Runner(Clone), turned 0.5", Open());
    }
}
