/*
 * Shows a notification banner with title and description text, and destroys its own game object
 * bannerLifeSpan seconds after Start runs.
 */
using UnityEngine;
using PlaySession.PlayGame;
using DG.Tweening;
using TMPro;

public class EventBanner : MonoBehaviour {

    public TextMeshPro titleText;

    public TextMeshPro descriptionText;

    public float bannerLifeSpan = 4f;

    private void Start()
    {
        Destroy(gameObject, bannerLifeSpan);
    }

    private void Update()
    {
    }

    public void SetNotificaitonText(string pNotificationTitle = "", string pDetailText = "")
    {
        titleText.text = pNotificationTitle;
        descriptionText.text = pDetailText;
    }
}
