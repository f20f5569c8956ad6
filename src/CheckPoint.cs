using UnityEngine;

/// <summary>
/// On each ring tagged "Circle" in a level prefab. Riding through counts the ring once toward
/// GameManager.CheckPoints, hides it and turns the arrow to the next ring left.
/// </summary>
public class CheckPoint : MonoBehaviour {

    void OnTriggerEnter(Collider Player)
    {
        if (Player.tag == "Player")
        {
            GameManager.Instance.CheckPoints++;
            gameObject.SetActive(false);
            GameObject NextRing = GameObject.FindGameObjectWithTag("Circle");
            if (NextRing != null)
            {
                GameManager.Instance.ArrowTarget = NextRing.transform;
            }
        }
    }
}
