/*
 * Stores the chosen language in PlayerPrefs under "Lang" and applies it to every hindiGlyph,
 * inactive ones included, through Chnage. Awake sets the key to "English" if it is missing and
 * applies the stored value. SetLanguager switches the language from a UI call. Index 0 is passed
 * for Hindi and 1 for English, and the button for the current language is made non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;
    public Font HindiFont;
    public Font EngFont;
    public Button[] btns;
    public hindiGlyph[] Objects;

    void Awake()
    {
        // This only sizes the array; SetAll replaces it with the objects it finds.
        Objects = new hindiGlyph[Resources.FindObjectsOfTypeAll<hindiGlyph>().Length];
        instance = this;
        if (!PlayerPrefs.HasKey("Lang"))
            PlayerPrefs.SetString("Lang", "English");
        if (PlayerPrefs.GetString("Lang") == "Hindi")
        {
            btns[1].interactable = false;
            btns[0].interactable = true;
            SetAll(0);
        }
        else
        {
            btns[1].interactable = true;
            btns[0].interactable = false;
            SetAll(1);
        }
    }

    void Start()
    {
             
    }
    
    /// <summary>
    /// Any string other than "Hindi" or "English" leaves the state unchanged.
    /// </summary>
    public void SetLanguager(string s)
    {
        if (s == "Hindi")
        {
            btns[1].interactable = false;
            btns[0].interactable = true;
            PlayerPrefs.SetString("Lang",s);
            SetAll(0);
        }
        else if (s == "English")
        {
            btns[0].interactable = false;
            btns[1].interactable = true;
            PlayerPrefs.SetString("Lang", s);
            SetAll(1);
        }
    }

    void SetAll(int i)
    {
        Objects = Resources.FindObjectsOfTypeAll<hindiGlyph>();

        foreach( var Hgly in Objects)
        {
            Hgly.Chnage(i);
        }

    }
}
