/*
 * A serializable holder for a level's display name, which environment unlock banners show.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelUnlockNotificationData {

    public string name = "Level name";


    private void Start()
    {
    }
}
