/*
 * Orbits this camera around the Player-tagged object at Speed degrees per second once GameManager
 * sets CamAnim at race end.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartCamAnimation : MonoBehaviour {

    public int Speed;

	void Start () { 

	}

    void Update()
    {
        if (GameManager.Instance.CamAnim)
        {
            transform.RotateAround(GameObject.FindGameObjectWithTag("Player").transform.position, Vector3.up, Speed * Time.deltaTime);
        }
    }
}
