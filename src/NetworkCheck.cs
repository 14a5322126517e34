/*
 * Tests for internet access by requesting a page synchronously and looking for a marker string in
 * its first characters. GetHtmlFromUri returns at most the first 80 characters of a 2xx response,
 * or an empty string for any other status or any exception. Go returns true only when that text
 * contains "schema.org/WebPage".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Net;
using System;
using System.IO;

public class NetworkCheck : MonoBehaviour
{
    public static NetworkCheck instance;
    public string levelName;

    void Awake()
    {
        instance = this;
    }

    public string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        // A single Read call is made, so fewer than 80 characters may be filled;
                        // any unfilled slots stay '\0' and are still appended.
                        char[] cs = new char[80];
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return html;
    }
    void Start()
    {

    }

    public bool Go()
    {
        // Blocks the calling thread until the request completes or throws.
        string checkConnection = GetHtmlFromUri("http://google.com");
        if (checkConnection == string.Empty)
        {
            Debug.Log("Connection Not Found");
            return false;
        }
        // if html contains google tag then the internet is available
        else
        {
            if (checkConnection.Contains("schema.org/WebPage"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
