using System;
using PlaySession.Socials;
using UnityEngine;


/// <summary>
/// This is the main entrance point for entire game programming
/// </summary>
public class Game : MonoBehaviour
{
	private const string MAILCHIMP_API    = "YOUR_MAILCHIMP_API_KEY";
	private const string MAILCHIMP_LIST   = "YOUR_MAILCHIMP_LIST_ID";
	private const string MAILCHIMP_DATACENTER = "us8";
	private const string MAILCHIMP_URL    = "https://<dc>.api.mailchimp.com/2.0/";

	private WWW mailChimpRequest;

	/// <summary>
	/// Global references are set up in Awake so that other objects' Start methods can use them.
	/// </summary>
	void Awake()
	{
		GlobalReference.Init(this);
	}

	/// <summary>
	/// Drops the finished request. The response is not read.
	/// </summary>
	void Update()
	{
		if (mailChimpRequest != null && mailChimpRequest.isDone)
		{
			mailChimpRequest = null;
		}
	}

    /// <summary>
    /// Lodas the specified scene <br />
    /// The scene is prepared by a <see cref="GlobalDialog_Loading"/> dialog before loading.
    /// </summary>
    /// <param name="pScene">The scene to load as a ID name as used in Unity method Application.LoadLevel(ID)</param>
    public void Load(string pScene)
    {
        var dialog = GlobalReference.dialogs.Open("LOADING") as GlobalDialog_Loading;
        dialog.Set(pScene);
    }

	/// <summary>
	/// Posts a subscribe form. First and last names are sent only when not null. The URL is built
	/// by replacing &lt;dc&gt; with the datacenter.
	/// </summary>
	public void MailChimp_Subscribe(string pFirstName, string pLastName, string pEmail)
	{
		WWWForm data = new WWWForm();
		data.AddField("apikey"             , MAILCHIMP_API);
		data.AddField("id"                 , MAILCHIMP_LIST);
		data.AddField("email[email]"       , pEmail);
		if (pFirstName != null) data.AddField("merge_vars[FNAME]"     , pFirstName);
		if (pLastName != null) data.AddField("merge_vars[LNAME]"     , pLastName);
		data.AddField("double_optin"       , "false");
		mailChimpRequest = new WWW (MAILCHIMP_URL.Replace ("<dc>", MAILCHIMP_DATACENTER) + "lists/subscribe.json", data);
	}
}
