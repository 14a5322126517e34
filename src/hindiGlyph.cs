/*
 * Switches the Text on this object between two strings. Chnage(0) sets the Hindi text and
 * LanguageManager's Hindi font; any other value sets the English text and font.
 */
using UnityEngine;
using UnityEngine.UI;

public class hindiGlyph : MonoBehaviour
{
    public string Hindi;
    public string English;

    public void Chnage(int i)
    {
        Text txt = GetComponent<Text>();
        if (i == 0)
        {
            txt.text = Hindi;
            txt.font = LanguageManager.instance.HindiFont;
        }
        else
        {
            txt.text = English;
            txt.font = LanguageManager.instance.EngFont;
        }
    }
}
