/*
 * Marks the named item owned whenever anything enters this trigger.
 */
using UnityEngine;

public class UnlockItem : MonoBehaviour {

    public string itemName;

    private void OnTriggerEnter()
    {
        PlayerPrefs.SetInt(itemName, 1);
    }
}
