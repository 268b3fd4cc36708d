/*
 * Splits friend avatars into left and right lists and thins each list so that the kept avatars are
 * spaced apart vertically. Callers add avatars, call SortItSir, then read the two lists. Only
 * ClearData empties the lists, so sorting again without it appends the same avatars again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapAvatarSorter : MonoBehaviour
{
    const float PADDING = 145f;

    List<FacebookFriendData> fbAvatars = new List<FacebookFriendData>();
    List<FacebookFriendData> leftSideAvatars = new List<FacebookFriendData>();
    List<FacebookFriendData> rightSideAvatars = new List<FacebookFriendData>();
    List<FacebookFriendData> leftSideAvatarsSorted = new List<FacebookFriendData>();
    List<FacebookFriendData> rightSideAvatarsSorted = new List<FacebookFriendData>();

    public void AddItemToAvatars(FacebookFriendData oData)
    {
        fbAvatars.Add(oData);
    }

    public void SortItSir()
    {
        SortLeftItems();

        SortRightItems();
    }
    
    void SortLeftItems()
    {
        for (int i = 0; i < fbAvatars.Count; i++)
        {
            if (fbAvatars[i].presentedOnLeftSide)
            {
                leftSideAvatars.Add(fbAvatars[i]);
            }
        }

        if (leftSideAvatars.Count > 0)
        {
            leftSideAvatarsSorted.Add(leftSideAvatars[0]);
        }

        if (leftSideAvatars.Count >= 2)
        {
            for (int i = 1; i < leftSideAvatars.Count; i++)
            {
                // Keeps an avatar only if its y is at least PADDING above the last kept one, in
                // input order rather than sorted order: y values 0, 100, 150, 300 keep 0, 150 and
                // 300.
                if (leftSideAvatars[i]._localPosition.y - leftSideAvatarsSorted[leftSideAvatarsSorted.Count - 1]._localPosition.y >= PADDING)
                {
                    leftSideAvatarsSorted.Add(leftSideAvatars[i]);
                }
            }
        }
    }

    void SortRightItems()
    {
        for (int i = 0; i < fbAvatars.Count; i++)
        {
            if (!fbAvatars[i].presentedOnLeftSide)
            {
                rightSideAvatars.Add(fbAvatars[i]);
            }
        }

        if (rightSideAvatars.Count > 0)
        {
            rightSideAvatarsSorted.Add(rightSideAvatars[0]);
        }

        if (rightSideAvatars.Count >= 2)
        {
            for (int i = 1; i < rightSideAvatars.Count; i++)
            {
                // Uses the same spacing rule as the left side, applied to avatars not flagged for
                // the left.
                if (rightSideAvatars[i]._localPosition.y - rightSideAvatarsSorted[rightSideAvatarsSorted.Count - 1]._localPosition.y >= PADDING)
                {
                    rightSideAvatarsSorted.Add(rightSideAvatars[i]);
                }
            }
        }

    }

    bool RNG()
    {
        bool leftPlacement = false;

        int randomChance = Random.Range(0, 100);
        // Random.Range(0, 100) yields 0 to 99, so true comes from 51 to 99, which is 49 of the 100
        // values.
        if (randomChance > 50)
        {
            leftPlacement = true;
        }

        return leftPlacement;
    }

    public List<FacebookFriendData> GetLeftList()
    {
        // Returns the list itself, so a later ClearData also empties what the caller holds.
        return leftSideAvatarsSorted;
    }

    public List<FacebookFriendData> GetRightList()
    {
        return rightSideAvatarsSorted;
    }

    public void ClearData()
    {
        fbAvatars.Clear();
        leftSideAvatars.Clear();
        rightSideAvatars.Clear();
        leftSideAvatarsSorted.Clear();
        rightSideAvatarsSorted.Clear();
    }

}
