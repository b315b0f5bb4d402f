using UnityEngine;

/// <summary>
/// One entry of a shop's items list. Its itemName is also the PlayerPrefs key that marks it owned.
/// </summary>
[System.Serializable]
public class Item
{
    public string itemName;
    public int itemPrice;
    public GameObject prefab;       //the model shown on the rotating platform (3D)
    public Sprite sprite;           //the picture shown in image2D (2D)
    public float imageWidth;
    public float imageHeight;
    public bool doNotUnlockWithCoins;       //the item can't be bought and is unlocked another way, such as UnlockItem
    public bool hasDescription;
    public string description;
    public string loadScene;        //the name of the scene that play() loads
}
