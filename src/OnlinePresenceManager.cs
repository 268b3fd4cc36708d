/*
 * Keeps a shared internet-availability flag current. It requests a web page when the object starts
 * and again whenever more than 60 seconds have built up in the timer. The flag is set from whether
 * the finished request reported an error.
 */
using UnityEngine;
using System.Collections;

public class OnlinePresenceManager : MonoBehaviour
{
    private float slowUpdateTimer;
    private const float TIME_TOTAL = 60;

    private void Awake()
    {
        GlobalReference.onlinePresence = this;
    }

    void Start()
    {
        CheckInternetAccess();
    }

    void Update()
    {
        slowUpdateTimer += Time.deltaTime;

        if (slowUpdateTimer > TIME_TOTAL)
            SlowUpdate();
    }

    private void SlowUpdate()
    {
        CheckInternetAccess();
    }

    public void CheckInternetAccess()
    {
        // Clearing the timer here means a manual call also pushes the next periodic check a full
        // minute away.
        slowUpdateTimer = 0;
        StartCoroutine(CheckInternetConnection());
    }

    IEnumerator CheckInternetConnection()
    {
        WWW www = new WWW("http://www.google.com");
        yield return www;
        if (www != null)
        {
            if (www.error != null)
                GlobalReference._internetAvailable = false;
            else
                GlobalReference._internetAvailable = true;
        }
    }
}
