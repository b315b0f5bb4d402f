/*
 * Runs a shop that shows one item at a time, lets the player step through the list, buy items with
 * a coin balance and load an item's scene. All state lives in PlayerPrefs: the key "selectedItem"
 * plus managerIndex holds the shown index, each item name is an int key set to 1 once owned, and
 * the key in saveCoinsAs holds the float balance. Start builds the first view, Update refreshes
 * the arrow buttons, labels and progress every frame, and the public methods are UI handlers.
 * Buying takes two steps: buyItem opens a confirmation, then doBuy or dontBuy closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable] 

public class ItemManager : MonoBehaviour {

	[HideInInspector]
	public List<Item> items = new List<Item>();
    [HideInInspector]
	public string defaultOpenedScene;
    [HideInInspector]
	public bool twoDimensional;     //the mode of this shop (2D: true / 3D: false)
    /// <summary>
    /// Appended to "selectedItem" to form the selection key, so shops with different indexes keep
    /// separate selections, while two shops with the same index share one.
    /// </summary>
    public int managerIndex;
    [Space(10)]
    public bool viewFirstItemOnStart;       //the shop shows the first item if viewFirstItemOnStart is enabled
    /// <summary>
    /// When false, Start hides the progress label and Update skips writing to it.
    /// </summary>
    public bool showProgress;
    [Space(5)]
    public string saveCoinsAs;
    [Space(5)] 
    public float warningDuration;       //how long the "Not enough coins to buy" message is shown
    [Space(5)]
    public GameObject rotatingPlatform;
    [Header("User Interface")]
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject itemName;
    public GameObject itemLock;
    public GameObject itemPrice;
    public GameObject coinsLabel;
    public GameObject progressLabel;
    public GameObject lockedLabel;
    public GameObject loading;
    public GameObject warning;
    public GameObject image2D;
    public GameObject descriptionPanel;
    public GameObject description;
    public GameObject descriptionButton;
    public GameObject buyWarning;
    public GameObject buyText;
    [Header("Audio")]
    public AudioSource buttonSound;
    public AudioSource windowSound;
    public AudioSource popUpSound;
    /// <summary>
    /// The 3D model built from the selected item's prefab; it is destroyed before the next one is
    /// made, so only one sits on the platform.
    /// </summary>
    private GameObject currentItem;
    private IEnumerator warningRoutine;     //the running "Not enough coins" timer, stopped when a new one starts

    void Start()
    {
        loading.SetActive(false);
        warning.SetActive(false);
        buyWarning.SetActive(false);
        // With an empty list every index lookup below has nothing to point at, so the setup is
        // skipped and only a message is logged.
        if (items.Count < 1)
        {
            Debug.Log("No items found -> Use the manager to add items");
        }
        else
        {
            PlayerPrefs.SetInt("" + items[0].itemName, 1); //the first item is always owned

            if (viewFirstItemOnStart)
            {
                // Otherwise the index saved in an earlier session is kept, so the shop reopens on
                // the last item viewed.
                PlayerPrefs.SetInt("selectedItem" + managerIndex, 0);
            }

            if (!showProgress)
            {
                progressLabel.SetActive(false);
            }

            // The price text is set here; the locked branch below writes the same value again.
            itemPrice.GetComponent<Text>().text = "" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice;

            if (!twoDimensional)
            {
                Destroy(currentItem);
                if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab != null)
                {
                    // Spawned at the world origin with the prefab's own rotation; assigning
                    // transform.parent keeps that world pose, and the platform then carries the
                    // model with it.
                    currentItem = Instantiate(items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab, Vector3.zero, items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab.transform.rotation);
                    currentItem.transform.parent = rotatingPlatform.transform;
                }
                else
                {
                    Debug.LogWarning("Item '" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName + "' doesn't have a prefab");
                }
            }
            else
            {
                // Clearing the override first means an item without a sprite does not keep showing
                // the previous item's image.
                image2D.GetComponent<Image>().overrideSprite = null;
                if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].sprite != null)
                {
                    image2D.GetComponent<Image>().overrideSprite = items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].sprite;
                    // Each item sets its own display size in UI units, e.g. imageWidth 200 and
                    // imageHeight 100 give a 200 by 100 image.
                    image2D.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].imageWidth, items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].imageHeight);
                }
                else
                {
                    Debug.LogWarning("Item '" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName + "' doesn't have an sprite");
                }
            }

            itemName.GetComponent<Text>().text = "" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName;

            //hide the padlock if the item is owned
            if (PlayerPrefs.GetInt("" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName) == 0 && items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice != 0 && !items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].doNotUnlockWithCoins)
            {
                itemLock.SetActive(true);
                itemPrice.GetComponent<Text>().text = "" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice;
            }
            else
            {
                itemLock.SetActive(false);
            }

            //unlocks all the default items if they have a price of zero (or below) and doNotUnlockWithCoins is disabled
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].itemPrice <= 0 && !items[i].doNotUnlockWithCoins)
                {
                    PlayerPrefs.SetInt("" + items[i].itemName, 1);
                }
            }


            descriptionPanel.SetActive(false);
            // Only items with a description get the button that opens the description panel; the
            // panel itself starts closed.
            if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].hasDescription)
            {
                descriptionButton.SetActive(true);
            }
            else
            {
                descriptionButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs every frame and reads PlayerPrefs each time, so changes written by other scripts, such
    /// as coins added by AddCoins or items unlocked by UnlockItem, show up without any refresh
    /// call.
    /// </summary>
    void Update()
    {
        //hide left button if we are on the first item
        if (PlayerPrefs.GetInt("selectedItem" + managerIndex) < 1)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }

        //hide right button if we are on the last item in the list
        if (PlayerPrefs.GetInt("selectedItem" + managerIndex) == items.Count - 1)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }

        //shows how many coins the player has ("SaveCoinsAs" means how coins are saved as)
        coinsLabel.GetComponent<Text>().text = saveCoinsAs + ": " + PlayerPrefs.GetFloat(saveCoinsAs).ToString("f1");

        //the progress is calculated in percentages
        float totalItems = 0;
        // Both counters are floats so the ratio below is not cut to zero by integer division.
        float ownedItems = 0;

        for (int i = 0; i < items.Count; i++)
        {
            totalItems++;
            // Only the value 1 counts as owned; every path in these files that grants an item
            // writes exactly 1.
            if (PlayerPrefs.GetInt("" + items[i].itemName) == 1)
            {
                ownedItems++;
            }
        }
        if (showProgress)
        {
            // The percentage is truncated, not rounded: 2 of 3 owned gives 66.67, shown as 66%,
            // and 3 of 4 gives 75%.
            progressLabel.GetComponent<Text>().text = "Progress: " + (int)((ownedItems / totalItems) * 100f) + "%";
        }

        // Shows the locked label for an unowned item that cannot be bought, so it can only be
        // unlocked by code that sets its name key, such as UnlockItem.
        if (items.Count > 0 && PlayerPrefs.GetInt("" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName) == 0 && items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].doNotUnlockWithCoins)
        {
            lockedLabel.SetActive(true);
        }
        else
        {
            lockedLabel.SetActive(false);
        }

    }

    /// <summary>
    /// Advances the selection by one and rebuilds the view in the same order as Start. The index is
    /// not clamped here; Update hides the right button on the last item, which is what keeps it
    /// within the list.
    /// </summary>
    public void right()
    {
        buttonSound.Play();
        // The new index is written first because every lookup below reads it back from
        // PlayerPrefs.
        PlayerPrefs.SetInt("selectedItem" + managerIndex, PlayerPrefs.GetInt("selectedItem" + managerIndex) + 1);


        if (!twoDimensional)
        {
            Destroy(currentItem);
            if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab != null)
            {
                currentItem = Instantiate(items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab, Vector3.zero, items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab.transform.rotation);
                currentItem.transform.parent = rotatingPlatform.transform;
            }
            else
            {
                Debug.LogWarning("Item '" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName + "' doesn't have a prefab");
            }
        }
        else
        {
            image2D.GetComponent<Image>().overrideSprite = null;
            if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].sprite != null)
            {
                image2D.GetComponent<Image>().overrideSprite = items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].sprite;
                image2D.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].imageWidth, items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].imageHeight);
            }
            else
            {
                Debug.LogWarning("Item '" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName + "' doesn't have an sprite");
            }
        }


        //hide the padlock if the item is owned
        if (PlayerPrefs.GetInt("" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName) == 0 && items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice != 0 && !items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].doNotUnlockWithCoins)
        {
            itemLock.SetActive(true);
            itemPrice.GetComponent<Text>().text = "" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice;
        }
        else
        {
            itemLock.SetActive(false);
        }



        itemName.GetComponent<Text>().text = "" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName;


        //if the selected item has a description, show the button else hide the button
        descriptionPanel.SetActive(false);
        if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].hasDescription)
        {
            descriptionButton.SetActive(true);
        }
        else
        {
            descriptionButton.SetActive(false);
        }
    }

    /// <summary>
    /// Mirror of right: moves the selection back by one, relying on Update hiding the left button
    /// at index 0.
    /// </summary>
    public void left()
    {
        buttonSound.Play();
        PlayerPrefs.SetInt("selectedItem" + managerIndex, PlayerPrefs.GetInt("selectedItem" + managerIndex) - 1);


        if (!twoDimensional)
        {
            Destroy(currentItem);
            if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab != null)
            {
                currentItem = Instantiate(items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab, Vector3.zero, items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].prefab.transform.rotation);
                currentItem.transform.parent = rotatingPlatform.transform;
            }
            else
            {
                Debug.LogWarning("Item '" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName + "' doesn't have a prefab");
            }
        }
        else
        {
            image2D.GetComponent<Image>().overrideSprite = null;
            if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].sprite != null)
            {
                image2D.GetComponent<Image>().overrideSprite = items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].sprite;
                image2D.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].imageWidth, items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].imageHeight);
            }
            else
            {
                Debug.LogWarning("Item '" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName + "' doesn't have an sprite");
            }
        }


        //hide the padlock if the item is owned
        if (PlayerPrefs.GetInt("" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName) == 0 && items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice != 0 && !items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].doNotUnlockWithCoins)
        {
           itemLock.SetActive(true);
           itemPrice.GetComponent<Text>().text = "" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice;
        }
        else
        {
            itemLock.SetActive(false);
        }



        itemName.GetComponent<Text>().text = "" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName;


        //if the selected item has a description, show the button else hide the button
        descriptionPanel.SetActive(false);
        if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].hasDescription)
        {
            descriptionButton.SetActive(true);
        }
        else
        {
            descriptionButton.SetActive(false);
        }
    }

    /// <summary>
    /// Compares the price with the stored balance, e.g. price 100 with 150 coins opens the
    /// confirmation, while 80 coins shows the warning instead.
    /// </summary>
    public void buyItem()
    {
        //if we have enough coins then the user is asked if he really wants to buy the selected item
        if (items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice <= PlayerPrefs.GetFloat(saveCoinsAs))
        {
            popUpSound.Play();
            descriptionPanel.SetActive(false);
            // The dialog names the currency by the saveCoinsAs key itself.
            buyText.GetComponent<Text>().text = "Are you sure you want to buy " + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName + " for " + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice + " " + saveCoinsAs + "?";
            buyWarning.SetActive(true);
        }
        //if we don't have enough coins, then the user gets an error in the form of a text
        else
        {
            buttonSound.Play();
            // Stopping the previous timer matters on repeated clicks: with warningDuration 2,
            // clicks at 0 s and 1.5 s would otherwise let the first timer hide the new message at
            // 2 s.
            if (warningRoutine != null)
            {
                StopCoroutine(warningRoutine);
            }
            warningRoutine = notEnoughCoins();
            StartCoroutine(warningRoutine);
        }
    }
   
    /// <summary>
    /// Confirm handler of the dialog opened by buyItem; it relies on that earlier check and
    /// subtracts the price without testing the balance again, e.g. 150 coins minus price 100 leaves
    /// 50.
    /// </summary>
    public void doBuy()
    {
        buttonSound.Play();
        PlayerPrefs.SetFloat(saveCoinsAs, PlayerPrefs.GetFloat(saveCoinsAs) - items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemPrice);
        // Marks the item owned under its name key, so the progress and padlock checks now treat it
        // as bought.
        PlayerPrefs.SetInt("" + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName, 1);
        itemLock.SetActive(false);
        buyWarning.SetActive(false);
    }

    /// <summary>
    /// Closes the dialog without changing coins or ownership.
    /// </summary>
    public void dontBuy()
    {
        buttonSound.Play();
        buyWarning.SetActive(false);
    }

    /// <summary>
    /// Clears every PlayerPrefs key, including the balance, all ownership and the selections of
    /// every shop; the next Start marks the first and free items owned again.
    /// </summary>
    public void DeletePlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Loads the scene named by the selected item's loadScene, activating the loading object just
    /// before the load call.
    /// </summary>
    public void play()
    {
        buttonSound.Play();
        loading.SetActive(true);
        SceneManager.LoadScene(items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].loadScene);
    }

    /// <summary>
    /// Shows either the rotating platform or the 2D image to match twoDimensional, hiding the
    /// other.
    /// </summary>
    public void updateVersion()
    {
        if (twoDimensional)
        {
            rotatingPlatform.SetActive(false);
            image2D.SetActive(true);
        }
        else
        {
            image2D.SetActive(false);
            rotatingPlatform.SetActive(true);
        }
    }

    public void showDescription()
    {
        windowSound.Play();
        // Copies the selected item's text each time it opens, so the panel always matches the
        // current item.
        description.GetComponent<Text>().text = items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].description ;
        descriptionPanel.SetActive(true);
    }

    public void hideDescription()
    {
        windowSound.Play();
        descriptionPanel.SetActive(false);
    }

    //this code is executed when the user tries to buy an item without having enough coins
    private IEnumerator notEnoughCoins()
    {
        // The label is the warning object's first child; the message names the item selected when
        // the coroutine starts.
        warning.transform.GetChild(0).GetComponent<Text>().text = "Not enough coins to buy " + items[PlayerPrefs.GetInt("selectedItem" + managerIndex)].itemName;
        warning.SetActive(true);
        // The warning stays up for warningDuration seconds of scaled time, since WaitForSeconds
        // follows Time.timeScale.
        yield return new WaitForSeconds(warningDuration);
        warning.SetActive(false);
    }
}
