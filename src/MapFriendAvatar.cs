/*
 * Shows one friend on the map: their distance as text on one side of the avatar, and their profile
 * picture downloaded from a URL onto a renderer's material.
 */
using UnityEngine;
using System.Collections;

public class MapFriendAvatar : MonoBehaviour
{
    public GameObject profilePictureContainer;
    public GameObject pictureFrame;
    public TMPro.TextMeshPro scoreLeft;
    public TMPro.TextMeshPro scoreRight;

    private FacebookFriendData data;
    private Texture2D profilePicture;

    private float totalDistanceRan;
    private string url;

    void Awake()
    {
        scoreLeft.text = string.Empty;
        scoreRight.text = string.Empty;
    }

    void OnDestroy()
    {
        profilePicture = null;
    }

    public void Set(FacebookFriendData oData, bool pLeftPlacement)
    {
        data = oData;
        // int.Parse throws on a score that is not a whole number. The custom "0M" format below
        // rounds and appends a literal M, so 1234 shows as "1234M".
        totalDistanceRan = int.Parse(data.friendScore);
        url = data.friendPictureURL;
        StartCoroutine(LoadThumb());

        if (pLeftPlacement == false)
        {
            scoreLeft.text = totalDistanceRan.ToString("0M");
            scoreRight.text = string.Empty;

            // Right-side placement mirrors the frame by flipping its x scale.
            pictureFrame.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            scoreRight.text = totalDistanceRan.ToString("0M");
            scoreLeft.text = string.Empty;
        }
    }

    IEnumerator LoadThumb()
    {
        var www = new WWW(url);
        yield return www;

        profilePictureContainer.GetComponent<Renderer>().material.mainTexture = www.texture;
    }
}
