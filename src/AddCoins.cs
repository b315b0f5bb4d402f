using UnityEngine;

/// <summary>
/// Adds amount to the float coin key AddTo in each enabled mode. AddTo must match a shop's
/// saveCoinsAs to show there.
/// </summary>
public class AddCoins : MonoBehaviour {

    public string AddTo;
    public string keyboardKey;
    [Space(10)]
    public float amount;
    [Space(5)]
    public bool OnCollision;        //adds coins when something collides with this object
    public bool OnTrigger;          //adds coins when something enters this object's trigger
    public bool KeyBoard;           //adds coins when the keyboard key is pressed

    void Update()
    {
        if (KeyBoard)
        {
            if (Input.GetKeyDown(keyboardKey))
            {
                PlayerPrefs.SetFloat(AddTo, PlayerPrefs.GetFloat(AddTo) + amount);
            }
        }
    }

    void OnCollisionEnter()
    {
        if (OnCollision)
        {
            PlayerPrefs.SetFloat(AddTo, PlayerPrefs.GetFloat(AddTo) + amount);
            // Destroyed after paying so a pickup pays once. Keyboard mode never destroys and pays
            // on every press.
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter()
    {
        if (OnTrigger)
        {
            PlayerPrefs.SetFloat(AddTo, PlayerPrefs.GetFloat(AddTo) + amount);
            Destroy(this.gameObject);
        }
    }
}
