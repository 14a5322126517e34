/*
 * Queues on-screen text messages and shows them one at a time. GenerateNotification enqueues each
 * message and starts the draining coroutine only if none is running, which the ntf_showing flag
 * tracks. The coroutine shows each message in a prefab copy for its time, then hides and destroys
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GenerateNotifcation : MonoBehaviour
{
    public class NotificationInfo
    {
        public string n_message = string.Empty;
        public float n_time;
        public Color n_color;
        public int tip_id;
        public int type = 1; // default notification
    }

    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static GenerateNotifcation instance;

    bool ntf_showing = false;
    [SerializeField] RectTransform notificationHolder;
    [SerializeField] GameObject notificationPrefab;
    private Queue Not_Queue = new Queue();

    private void Awake()
    {
        instance = this;
    }

    public void GenerateNotification(string message, float time, Color col, int type = 1)
    {
        NotificationInfo nfi = new NotificationInfo();
        nfi.n_message = message;
        nfi.n_color = col;
        nfi.n_time = time;
        nfi.type = type;
        Not_Queue.Enqueue(nfi);

        // Messages added while the coroutine runs are picked up by its loop, so a second coroutine
        // is not started.
        if(!ntf_showing)
        {
            ntf_showing = true;
            StartCoroutine(nfihelper());
        }
    }

    IEnumerator nfihelper()
    {
        while (Not_Queue.Count > 0)
        {
            NotificationInfo nfi = (NotificationInfo)Not_Queue.Dequeue();
            // Type 2 entries are removed from the queue but never shown.
            if (nfi.type == 2)
                continue;
            notificationHolder.gameObject.SetActive(true);
            GameObject ob = Instantiate(notificationPrefab, notificationPrefab.transform.position, Quaternion.identity);
            ob.transform.SetParent(notificationHolder, false);
            ob.GetComponentInChildren<Text>().text = nfi.n_message;
            ob.GetComponentInChildren<Text>().color = nfi.n_color;
            yield return new WaitForSeconds(nfi.n_time);
            // The holder is hidden after each message and shown again for the next.
            notificationHolder.gameObject.SetActive(false);
            Destroy(ob);
        }
        ntf_showing = false;
    }
}
