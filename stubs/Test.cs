// Stand-in for the native share plugin, which opens the device's share sheet: it prints what it would share.
using System;
using UnityEngine;

public class Test : MonoBehaviour
{
    public static Test Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShareScreenshotWithText(string text)
    {
        Console.WriteLine("Share sheet: screenshot with \"" + text + "\"");
    }
}
