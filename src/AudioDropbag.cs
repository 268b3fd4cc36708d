/*
 * Picks clips from a named set by one of four methods. Process builds an index order, shuffled for
 * RandomizedList and straight otherwise, and Get builds it on first use. Random picks any index,
 * NoRepeatLast avoids the previous one, and the other two methods step through the order
 * cyclically.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudioDropbag
{
  public enum SelectMethod { Random, NoRepeatLast, RandomizedList, Sequence }
  
  public string name;
  public AudioPlayerClip[] clips;
  public SelectMethod method = SelectMethod.RandomizedList;    

  private bool processed = false;
  private int index = 0;
  private int[] indexs;
    
  public void Set(SelectMethod pMethod)
  {
    method = pMethod;
    Process();
  }
  
  public void Process()
  {
    int i;
    
    int pick;
    List<int> order = new List<int>();
    List<int> remaining = new List<int>();
    
    for (i=0; i<clips.Length; i++)
      order.Add(i);
    
    // Get increments before reading, so a fresh cycle starts at the second entry: with 3 clips,
    // Get returns indexs[1], indexs[2], indexs[0].
    index = 0;
    
    if (method == SelectMethod.RandomizedList)
    {
      // Shuffles by drawing one random remaining index per pass without replacement; the order is
      // made once and repeats each cycle until Process or Set runs again.
      remaining = new List<int>(order.ToArray());
      order.Clear();
      while(remaining.Count > 0)
      {
        pick = Random.Range(0, remaining.Count);
        order.Add(remaining[pick]);
        remaining.RemoveAt(pick);
      }
    }
    
    indexs = order.ToArray();
    processed = true;
  }
  
  public AudioPlayerClip Get() 
  {
    int i = 0;
    
    if (!processed)
      Process();
    
    switch(method)
    {
      case SelectMethod.Random:
        index = Random.Range(0, indexs.Length);
        break;
      case SelectMethod.NoRepeatLast:
        if (indexs.Length <= 1)
          index = 0;
        else
        {
          i = Random.Range(0, indexs.Length-1);
          // Draws among Length-1 slots and shifts those at or past the last index up by one: with
          // last index 1 and length 3, i of 0 or 1 maps to 0 or 2.
          index = (i >= index ? i+1 : i);
        }
        break;
      default:
        index++;
        index%=indexs.Length;
        break;
    }
    return clips[indexs[index]];
  }
}
