/*
 * Holds the scene's panel array and a static instance set in Awake. The internet check defers to
 * NetworkCheck. AccoutUpdate(1) hides panel 2 and shows panel 0, and any other value does nothing.
 */
using UnityEngine;

public class GameManger : MonoBehaviour
{
    public static GameManger Instace;
    public GameObject[] Panels;

    void Awake()
    {
        Instace = this;
    }

    public bool CheckForInternetConnection()
    {
        return NetworkCheck.instance.Go();
    }

    public void AccoutUpdate(int i)
    {
        if (i == 1)
        {
            Panels[2].SetActive(false);
            Panels[0].SetActive(true);
        }
    }
}
