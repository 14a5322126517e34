/*
 * Shows the saved coin total. Awake publishes the instance, and ReloadGame writes the
 * SpinTotalMoney int, or 0 if unset, into CurrentCoinsText.
 */
using UnityEngine;
using UnityEngine.UI;

public class FortuneWheelManager : MonoBehaviour
{
    public static FortuneWheelManager Instace;
    public Text CurrentCoinsText;

    void Awake()
    {
        Instace = this;
    }

    public void ReloadGame()
    {
        CurrentCoinsText.text = PlayerPrefs.GetInt("SpinTotalMoney").ToString();
    }
}
