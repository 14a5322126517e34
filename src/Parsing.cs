/*
 * Fetches a user's record from a web service and shows the coin total and a history list in the
 * UI. RetriveCoins and RetriveList first check connectivity through GameManger, switch panels, and
 * start GetData or GetHistoryData. Both coroutines request the same URL, keyed by the stored "ID".
 * GetData writes the coin value to PlayerPrefs "SpinTotalMoney" and reloads the wheel.
 * GetHistoryData keeps the raw response in Data for ShowHistory, which rebuilds the rows under
 * Parent. Panels[14] stays visible while a request is running.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using KGFUtils;
using System.Collections.Generic;
using UnityEngine.UI;

public class Parsing : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach this component as Parsing.Instace.
    /// </summary>
    public static Parsing Instace;

    public string path;
    string Data;
    public RectTransform Parent;
    public GameObject Textnifo;
    public Text Txt_TotalSpint;
    public Text Txt_TotalCoins;

    public string[] s;
    public GameObject MoreWindow, HistoryWindow;
   public GameObject Playit;
    public GameObject MyAccount;
    public Text Txt_Email;
    public List<JSONNode> NodderData = new List<JSONNode>();

    void Awake()
    {
        Instace = this;
    }

    /// <summary>
    /// An i of 0 swaps Panels[0] for Panels[2] and 1 opens MyAccount; any other value only starts
    /// the fetch.
    /// </summary>
    public void RetriveCoins(int i)
    {
        if (GameManger.Instace.CheckForInternetConnection())
        {
            if (i == 0)
            {
                print("~~~~~~~");
                GameManger.Instace.Panels[0].SetActive(false);
                GameManger.Instace.Panels[2].SetActive(true);
                Txt_Email.text = PlayerPrefs.GetString("SpinPlayerEmail");
            }

            else if (i == 1)
            {
                print("Intertertertertertertert");
                Playit.SetActive(false);
                MoreWindow.SetActive(false);
                MyAccount.SetActive(true);
            }

            StartCoroutine(GetData());
        }
        else
        {
            GenerateNotifcation.instance.GenerateNotification("Check Your internet Connection..!!", 2f, Color.red, 1);
        }
    }

    /// <summary>
    /// Panels[14] is hidden after every response branch.
    /// </summary>
    IEnumerator GetData()
    {
        GameManger.Instace.Panels[14].SetActive(true);
       
        path = "http://spinner-service.example/spinner/webservice/showuserdata.php?uid=" + PlayerPrefs.GetInt("ID", 0);
        // The coroutine resumes once the request finishes; a non-empty error or the literal body
        // "false" counts as failure.
        WWW www = new WWW(path);
        yield return www;


        if (!string.IsNullOrEmpty(www.error))
        {
            GenerateNotifcation.instance.GenerateNotification("Connection Error!", 2f, Color.red, 1);
            GameManger.Instace.AccoutUpdate(1);
        }
        else if (www.text == "false")
        {
            GenerateNotifcation.instance.GenerateNotification("Something Went Wrong..!!", 2f, Color.red, 1);
            GameManger.Instace.AccoutUpdate(1);
        }
        else
        {
            Data = www.text;
            JSONNode dict = JSON.Parse(Data);
            // Counts the top-level entries of the parsed JSON; with three records, Txt_TotalSpint
            // shows 3.
            int Counter = 0;
            foreach (var record in dict)
            {
                Counter++;
            }

            Txt_TotalSpint.text = "" + Counter;

            // The coin total comes from the second field of the first record; quote marks become
            // spaces and are trimmed, so a quoted 120 yields the text 120.
            string str = dict[0][1].ToString().Replace('"', ' ').Trim();
            print(str);
            if (str == "null")
            {
                print("its null");
            }
            print(string.IsNullOrEmpty(str));
            // A JSON null or empty field resets the stored total to 0; any other text goes to
            // int.Parse, which throws if it is not numeric.
            if (str=="null" || str == string.Empty)
            {
                Txt_TotalCoins.text = "" + 0;
                PlayerPrefs.SetInt("SpinTotalMoney", 0);
                FortuneWheelManager.Instace.ReloadGame();
            }
            else
            {
                PlayerPrefs.SetInt("SpinTotalMoney", int.Parse(str));
                Txt_TotalCoins.text = str;
                FortuneWheelManager.Instace.ReloadGame();
            }
            Txt_Email.text = PlayerPrefs.GetString("SpinPlayerEmail");
       
           
        }

        GameManger.Instace.Panels[14].SetActive(false);



    }

    /// <summary>
    /// Refreshes the labels from PlayerPrefs without making a network request.
    /// </summary>
    public void ReloadGame()
    {
        Txt_TotalCoins.text = PlayerPrefs.GetInt("SpinTotalMoney").ToString();
        Txt_Email.text = PlayerPrefs.GetString("SpinPlayerEmail");


    }




    public void RetriveList()
    {
        if (GameManger.Instace.CheckForInternetConnection())
        {
            
            MoreWindow.SetActive(false);
            Playit.SetActive(false);
            HistoryWindow.SetActive(true);
            StartCoroutine(GetHistoryData());
        }
        else
        {
            GenerateNotifcation.instance.GenerateNotification("Check Your internet Connection..!!", 2f, Color.red, 1);
        }
    }

    IEnumerator GetHistoryData()
    {
        GameManger.Instace.Panels[14].SetActive(true);

        path = "http://spinner-service.example/spinner/webservice/showuserdata.php?uid=" + PlayerPrefs.GetInt("ID", 0);
        WWW www = new WWW(path);
        yield return www;


        if (!string.IsNullOrEmpty(www.error))
        {
            GenerateNotifcation.instance.GenerateNotification("Connection Error!", 2f, Color.red, 1);
            GameManger.Instace.Panels[14].SetActive(false);
        }
        else if (www.text == "false")
        {
            GenerateNotifcation.instance.GenerateNotification("Invalid Password..!!", 2f, Color.red, 1);
            GameManger.Instace.Panels[14].SetActive(false);
        }
        else
        {
            
            Data = www.text;
            JSONNode dict = JSON.Parse(Data);
            int Counter = 0;
            foreach (var record in dict)
            {
                Counter++;
            }
            // ShowHistory parses Data again, which this branch has just set.
            ShowHistory();
        }

    }

    void ShowHistory()
    {
        JSONNode dict = JSON.Parse(Data); int Counter = 0;
        foreach (var record in dict)
        {
            Counter++;
        }

        Txt_TotalSpint.text = "" + Counter;

        // Clears the previous rows; Destroy takes effect at the end of the frame, so childCount
        // does not change while this loop runs.
        for (int i = 0; i < Parent.childCount; i++)
        {
            Destroy(Parent.GetChild(i).gameObject);
        }

        s = new string[Counter];

        string[] coins = new string[Counter];

        for (int i = 0; i < Counter; i++)
        {
            // The first field of each record fills s and the second fills coins, with quotes
            // removed the same way as the coin total.
            s[i] = dict[i][0].ToString().Replace('"', ' ').Trim();

            coins[i] = dict[i][1].ToString().Replace('"', ' ').Trim();
           
        }

       
        

        for (int i = 0; i < Counter; i++)
        {
            GameObject row = Instantiate(Textnifo, new Vector3(Textnifo.transform.position.x,-35, Textnifo.transform.position.z), Quaternion.identity);
            row.transform.SetParent(Parent, false);
            // Rows at even indexes (first, third, and so on) get a fully transparent background,
            // so the list shows alternating stripes.
            if (i % 2 == 0)
            {
                Color Col = row.GetComponent<Image>().color;
                Col.a = 0;
                row.GetComponent<Image>().color = Col;

            }
            // Child 0 shows the first field, child 1 shows the coins, and child 2 shows the
            // 1-based position in yellow.
            row.transform.GetChild(0).GetComponent<Text>().text = s[i];
            row.transform.GetChild(1).GetComponent<Text>().text = coins[i];
            row.transform.GetChild(2).GetComponent<Text>().color = new Color32(255, 237, 0, 255);
            row.transform.GetChild(2).GetComponent<Text>().text = "" + (i + 1);
        }
        GameManger.Instace.Panels[14].SetActive(false);
    }

}
