/*
 * Checks three password fields and, when a player ID is stored and the device reports a
 * connection, sends the old and new passwords to a web service, showing a notification for each
 * outcome. UpdatePassowrd runs the local checks in order and starts the Updateit coroutine only
 * when all of them pass. Updateit shows panel 12 while the request runs and hides it again
 * whatever the reply. On success it stores the new password in PlayerPrefs and closes panel 11.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangePassowrd : MonoBehaviour

{
    /// <summary>
    /// Index 0 is the old password, 1 the new one and 2 the confirmation, so the array needs at
    /// least three fields or the checks throw.
    /// </summary>
    public InputField[] UpdatePasswords;
    // Start is called before the first frame update
    void Start()

    {

    }
    public void UpdatePassowrd()

    {
		print ("0.1f");
        // With an ID of 0, which GetInt also returns when the key is missing, nothing happens and
        // no notification is shown.
        if (PlayerPrefs.GetInt("ID") != 0)
        {
			print ("0.2");
            if (UpdatePasswords[0].text == string.Empty)
            {
                GenerateNotifcation.instance.GenerateNotification("Enter Old Passoword..!!", 1.0f, Color.red, 1);
            }
            else if (UpdatePasswords[1].text == string.Empty)
            {
                GenerateNotifcation.instance.GenerateNotification("Enter New Passoword..!!", 1.0f, Color.red, 1);
            }
            else if (UpdatePasswords[2].text == string.Empty)
            {
                GenerateNotifcation.instance.GenerateNotification("Enter Confirm Passoword..!!", 1.0f, Color.red, 1);
            }
            else if (UpdatePasswords[1].text.Length < 6)
            {
                GenerateNotifcation.instance.GenerateNotification("New Password is to Weak..!!", 1.0f, Color.red, 1);
                UpdatePasswords[0].text = string.Empty;
                UpdatePasswords[1].text = string.Empty;
                UpdatePasswords[2].text = string.Empty;

            }
            else if (UpdatePasswords[1].text != UpdatePasswords[2].text)
            {
                GenerateNotifcation.instance.GenerateNotification("Password Not Match..!!", 1.0f, Color.red, 1);
                UpdatePasswords[0].text = string.Empty;
                UpdatePasswords[1].text = string.Empty;
                UpdatePasswords[2].text = string.Empty;

            }
            else
            if (GameManger.Instace.CheckForInternetConnection())
            {
                StartCoroutine(Updateit());
            }
            else
            {
                GenerateNotifcation.instance.GenerateNotification("Check Your Internet Connection..!!", 1.0f, Color.red, 1);
                UpdatePasswords[0].text = string.Empty;
                UpdatePasswords[1].text = string.Empty;
                UpdatePasswords[2].text = string.Empty;
            }
        }

    }
    public IEnumerator Updateit()
    {
        GameManger.Instace.Panels[12].SetActive(true);

		print ("Intt");
        // Both passwords are URL-escaped so that characters such as '&' or spaces cannot break the
        // query, and the ID is appended as an integer.
        WWW www = new WWW("http://game-backend.example/spinner/webservice/changepwd.php?uid=" + PlayerPrefs.GetInt("ID") + "&pwd=" + WWW.EscapeURL(UpdatePasswords[0].text) + "&newpwd=" + WWW.EscapeURL(UpdatePasswords[1].text));
		yield return www;
		print ("123\t"+www);
        if (!string.IsNullOrEmpty(www.error))
        {
            GenerateNotifcation.instance.GenerateNotification("Connection Error..!!", 2f, Color.red, 1);

        }

        else if (www.text == "false")
        {
            UpdatePasswords[0].text = string.Empty;
            UpdatePasswords[1].text = string.Empty;
            UpdatePasswords[2].text = string.Empty;

            GenerateNotifcation.instance.GenerateNotification("Invalid Password..!!", 2f, Color.red, 1);

        }
        else
        {

            GenerateNotifcation.instance.GenerateNotification("Password Successfully Updated", 2f, Color.green, 1);
            // This runs before any field is cleared, so field 1 still holds the new password.
            PlayerPrefs.SetString("PlayerPassword", UpdatePasswords[1].text);
            GameManger.Instace.Panels[11].SetActive(false);
        }
        GameManger.Instace.Panels[12].SetActive(false);
    }
}
