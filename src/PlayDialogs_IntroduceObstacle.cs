using UnityEngine;

/// <summary>
/// Shows a message prefab loaded by name from Resources, placed under messageTransform.
/// </summary>
public class PlayDialogs_IntroduceObstacle : Dialog
{
	/* CONST */
	
	private const string PATH = "Messages/";
	
	/* UNSERIALIZED */
	
	public GameUIButtonScaleDown buttonClose;
	public Transform messageTransform;
	
	/* PRIVATE */
	
	private string prefabName;
	private bool closing;
	
	/* UNITY */
	
	private void Update()
	{
		// Update keeps running while the dialog closes. Without the closing flag, Close would be
		// called every frame after game over.
		if (PlayGlobal.level.currentGameState == PlayLevel.GameState.GameOver && !closing)
		{
			Close();
		}
	}
	
	/* DIALOG */
	
	public override void Open()
	{
		base.Open();
		
		GlobalReference.audio.PlayClip("DIALOG GENERIC IN", "SFX");
	}
	
	public override void Opened()
	{
		base.Opened();
	}
	
	public override void Close()
	{
		base.Close();

		// This is set after base.Close has run. From then on Update no longer calls Close.
		closing = true;
		
		GlobalReference.audio.PlayClip("DIALOG GENERIC OUT", "SFX");
	}
	
	/// <summary>
	/// Each call instantiates another message under messageTransform. Nothing in this class removes
	/// earlier ones.
	/// </summary>
	public void Set(string pName)
	{
		prefabName = pName;
		
		LoadContent();
	}
	
	private void LoadContent()
	{
		//LOAD USES A STRING PATH AND EXPECTS THE FILE TO BE WITHIN RESOURCES FOLDER
		GameObject l_prefab = Resources.Load(PATH + prefabName + "Message") as GameObject;
		
		//USUNG A REFERENCE CREATE A NEW INSTANCE OF THE GAMEOBJECT OF WITHIN MEMORY
		GameObject l_go = GameObject.Instantiate(l_prefab);
		
		l_go.transform.parent = messageTransform;
		// This position is local to messageTransform.
		l_go.transform.localPosition = new Vector3(0, 5, -5);
	}
	
	/* EVENT */
	
	protected override void Events_Set()
	{
		base.Events_Set();
		
		buttonClose.__released += Event_Button_Close;
	}
	
	protected override void Events_Clear()
	{
		base.Events_Clear();
		
		buttonClose.__released -= Event_Button_Close;
	}
	
	void Event_Button_Close(GameObject pCaller)
	{
		Close();
	}
}
