/*
 * Forwards share text from Shareit to Test.Instance.ShareScreenshotWithText.
 */
using UnityEngine;


public class Sharing : MonoBehaviour
{
    public string Caption;
    
    public string PlayStore_URL, ITUNES_URL;

    void Start()
    {

    }
    

    

    public  void Shareit(string Data)
    {
        Test.Instance.ShareScreenshotWithText(Data);
    }




}
