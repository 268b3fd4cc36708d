/*
 * Manages a fixed pool of audio players as one channel: mute, volume and pitch are kept here, and
 * each player is told to refresh when they change. Init hands this channel to every player. Play
 * gives a clip to the next idle, unbound player after the one used last, and when none is idle
 * takes the lowest-weight unbound player if the new sound's weight is at least that weight. Bind
 * reserves a player for a game object so Play skips it until ClearBindings.
 */
using UnityEngine;

[System.Serializable]
public class AudioChannel
{
	public string name;
	public AudioPlayer[] players;

	/// <summary>
	/// Player handed out last by Play; searches start just after it, so players are used in turn.
	/// </summary>
	private int index = 0;
	private bool _mute = false;
	private float _volume = 1;
	private float _pitch = 1;

	public bool mute 
	{
		set
		{
			_mute = value;
			RefreshVolume();
		}
		get { return _mute; }
	}
	
	public float volume 
	{
		set 
		{
			// Unlike mute, volume and pitch skip the refresh when the value is unchanged.
			if (value != _volume)
			{
				_volume = value;
				RefreshVolume();
			}
		}
		get { return _volume; } 
	}

	public float pitch 
	{
		set 
		{
			if (value != _pitch) 
			{
				_pitch = value;
				int i;
				for (i=0; i<players.Length; i++)
					players[i].RefreshPitch();
			}
		}
		get { return _pitch; } 
	}
	
	public void Init()
	{
		int i;
		for (i=0; i<players.Length; i++)
			players[i].Init(this);
	}
	
	public AudioPlayer Play(AudioClip pClip, bool pLoop, float pVolume, float pPitch, float pPan, byte pWeight, AudioPlayerEvent[] pEvents)
	{
		int i;
		int index = this.index;
		AudioPlayer player = null;
		byte lowestWeight = 255;
		int lowestIndex = -1;

		// Round robin from the slot after the last used one: with 4 players and index 1 it checks
		// 2, 3, 0, 1.
		for (i = 0; i < players.Length; i++)
		{
			index ++;
			index %= players.Length;
			if (!players[index].playing && players[index].boundBy == null)
			{
				player = players[index];
				this.index = index;
				player.Play(pClip, pLoop, pVolume, pPitch, pPan, pWeight, pEvents, 0);
				break;
			}
		}

		if (player == null)
		{
			index = this.index;
			for (i = 0; i < players.Length; i++)
			{
				index ++;
				index %= players.Length;
				// Starting at 255 with <= lets any unbound player qualify, and among equal weights
				// the last one in search order wins.
				if (players[index].boundBy == null && players[index].weight <= lowestWeight)
				{
					lowestWeight = players[index].weight;
					lowestIndex = index;
				}
			}
			// Returns null when every player is bound or the new weight is below the lowest one
			// found, e.g. weight 2 cannot replace players that all hold weight 5.
			if (lowestIndex >= 0 && pWeight >= lowestWeight)
			{
				player = players[lowestIndex];
				this.index = lowestIndex;
				player.Play(pClip, pLoop, pVolume, pPitch, pPan, pWeight, pEvents, 0);
			}
		}

		return player;
	}
	
	public void Dispose()
	{
		players = null;
	}
	
	public void ClearBindings()
	{
		// Of the loops over players, only this one checks for the null array that Dispose leaves.
		if (players != null)
		{
			int i;
			for (i = 0; i < players.Length; i++)
				players[i].boundBy = null;
		}
	}

	/// <summary>
	/// Prefers an idle, unbound player after the one used last, otherwise takes the first unbound
	/// player even if it is playing; the round-robin index is not moved.
	/// </summary>
	public AudioPlayer Bind(GameObject pBinder)
	{
		int i;
		AudioPlayer player = null;
		
		int index = this.index;
		for (i = 0; i < players.Length; i++)
		{
			index ++;
			index %= players.Length;
			if (!players[index].playing && players[index].boundBy == null)
			{
				player = players[index];
				break;
			}
		}
		
		if (player == null)
		{
			for (i = 0; i < players.Length; i++)
			{
				if (players[i].boundBy == null)
				{
					player = players[i];
					break;
				}
			}
		}

		if (player != null)
			player.boundBy = pBinder;
		else
			Debug.Log("NO FREE CHANELS TO BIND!");
		
		return player;
	}

	public void Stop()
	{
		int i;
		for (i=0; i<players.Length; i++)
			players[i].Stop();
	}
	
	public void RefreshVolume()
	{
		int i;
		for (i=0; i<players.Length; i++)
			players[i].RefreshVolume();	
	}	
	
	public void ResetRefresh()
	{
		int i;
		for (i=0; i<players.Length; i++)
			players[i].ResetResume();
	}
}
