/*
 * Sets itself as GlobalReference.data in Awake, then loads the bundled GameData XML from
 * Resources. player.xml and levels.xml in persistentDataPath then overlay the player, abilities,
 * run distances and levels when those files exist. Save writes the same sections back. After
 * loading, Awake calls the player's ReturnInsentives_Calculate and Event_Launch; pausing calls
 * ReturnInsentives_Set and resuming recalculates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class DataManager : MonoBehaviour
{
	public enum GameCurrency { Coins, Premium }

	public const string RESOURCE_DATA = "GameData";
	public const string FILE_PLAYER = "player.xml";
	public const string FILE_LEVELS = "levels.xml";

	[System.Serializable]
	public class GameData
	{
		public DataPlayer player;
		public DataStore store;
		public DataCharacters characters;
		public DataAbilities abilities;
		public DataObjectives objectives;
		public List<FishTypes> fishTypes = new List<FishTypes>();
		public DataLevels levels;
		public DataRunDistances runDistances;
		public List<DataReturnInsentive> returnInsentives = new List<DataReturnInsentive>();
	}

	private static XmlSerializer serializerData = Serializer();
	private static XmlSerializer serializerLevels = new XmlSerializer(typeof(DataLevels));

	public DataPlayer player;
	public DataStore store;
	public DataCharacters characters;
	public DataAbilities abilities;
	public DataObjectives objectives;
	public List<FishTypes> fishTypes;
	public DataLevels levels;
	public DataRunDistances runDistances;
	public List<DataReturnInsentive> returnInsentives;

	void Awake()
	{
		GlobalReference.data = this;

		Load();

		player.ReturnInsentives_Calculate();
		player.Event_Launch();
	}

	void OnApplicationPause(bool pPaused)
	{
		if (pPaused) player.ReturnInsentives_Set();
		else player.ReturnInsentives_Calculate();
	}

	private void Load()
	{
		GameData bundled = serializerData.Deserialize(new StringReader((Resources.Load(RESOURCE_DATA) as TextAsset).text)) as GameData;

		store = bundled.store;
		characters = bundled.characters;
		objectives = bundled.objectives;
		fishTypes = bundled.fishTypes;
		returnInsentives = bundled.returnInsentives;
		levels = bundled.levels;
		abilities = bundled.abilities;
		runDistances = bundled.runDistances;

		// A save replaces only these three sections; store, characters, objectives, fish types and
		// incentives come from the bundle. Without a save, the player starts from SetDefaults.
		GameData save = Read(FILE_PLAYER, serializerData) as GameData;
		if (save != null)
		{
			player = save.player;
			abilities = save.abilities;
			runDistances = save.runDistances;
		}
		else
		{
			player = new DataPlayer();
			player.SetDefaults();
		}

		DataLevels savedLevels = Read(FILE_LEVELS, serializerLevels) as DataLevels;
		// levels.xml is read on its own, so it applies whether or not player.xml exists.
		if (savedLevels != null) levels = savedLevels;
	}

	public void Save()
	{
		// Only the three sections Load reads back are set; the rest of GameData keeps its
		// defaults.
		GameData save = new GameData();
		save.player = player;
		save.abilities = abilities;
		save.runDistances = runDistances;

		Write(FILE_PLAYER, serializerData, save);
		Write(FILE_LEVELS, serializerLevels, levels);
	}

	public void SaveLevels(bool pPlayer)
	{
		if (pPlayer) Save();
		else Write(FILE_LEVELS, serializerLevels, levels);
	}

	private static XmlSerializer Serializer()
	{
		XmlAttributeOverrides overrides = new XmlAttributeOverrides();
		Type[] enums = new Type[] { typeof(Fish.Type), typeof(CharacterManager.Type), typeof(DataStore.Type), typeof(DataObjectives.Type), typeof(DataAbility.Type) };
		for (int i = 0; i < enums.Length; i++)
		{
			XmlAttributes attributes = new XmlAttributes();
			// Each of these enums is a nested type named Type, so each takes an XML type name from
			// its declaring class, e.g. Fish.Type becomes FishType, which keeps the names apart.
			attributes.XmlType = new XmlTypeAttribute(enums[i].DeclaringType.Name + "Type");
			overrides.Add(enums[i], attributes);
		}
		// The objective subclasses are passed as extra types so the serializer knows them.
		return new XmlSerializer(typeof(GameData), overrides, new Type[] { typeof(DataPlayerObjective_Coin), typeof(DataPlayerObjective_Run), typeof(DataPlayerObjective_JumpSpecific) }, null, null);
	}

	private object Read(string pFile, XmlSerializer pSerializer)
	{
		string path = Path.Combine(Application.persistentDataPath, pFile);
		// A missing file yields null, and Load keeps the bundled or default data.
		if (!File.Exists(path)) return null;

		using (StreamReader reader = new StreamReader(path))
		{
			return pSerializer.Deserialize(reader);
		}
	}

	private void Write(string pFile, XmlSerializer pSerializer, object pData)
	{
		using (StreamWriter writer = new StreamWriter(Path.Combine(Application.persistentDataPath, pFile)))
		{
			pSerializer.Serialize(writer, pData);
		}
	}
}
