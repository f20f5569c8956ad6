/*
 * Makes level buttons among this object's children interactable from index 0 through levelUnclock;
 * a value of 2 enables the first three.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUnlock : MonoBehaviour {

    int LevelToUnclock;
    Button ToUnclock;

    void Start()
    {
        LevelToUnclock = PlayerPrefs.GetInt("levelUnclock");
        for (int i = 0; i <=LevelToUnclock; i++)
        {
            ToUnclock = transform.GetChild(i).GetComponent<Button>();
            ToUnclock.interactable = true;
            
        }
    }
}
