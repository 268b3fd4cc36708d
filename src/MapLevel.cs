/*
 * One map section per level. Set stores the level's data, clears its clouds when the level is
 * unlocked and spawns one bonus marker per bonus level. Each marker is placed vertically by where
 * the bonus's active distance falls within the level's run distance range, alternating left and
 * right. Start gathers coin spawn points, and Set_Bonus_Events later subscribes every spawned
 * marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapLevel : MonoBehaviour
{
    const float OFFSET = 3208f;
    const float YFFSET = 300f;
    const float XPOS = 130;

    public GameObject clouds;
    public GameObject artContentLeft;
    public GameObject artContentRigth;

    DataLevel data;
    GameObject bonusSource;
    int dataIndex;

    /// <summary>
    /// The sign flips after each marker; as a field, it keeps alternating across repeated Set
    /// calls.
    /// </summary>
    int xMultiplier = 1;
    Vector3 bonusLevelPosition = Vector3.zero;

    [HideInInspector]
    public Transform[] coinSpawnLocations;
    public GameObject coinSpawnParent;

    List<BonusLevel> bonusLevels = new List<BonusLevel>();

    void Start()
    {
        // GetComponentsInChildren also returns coinSpawnParent's own transform, so that object
        // counts as a spawn point too.
        coinSpawnLocations = coinSpawnParent.GetComponentsInChildren<Transform>();
    }

    void OnDestroy()
    {
    }

    public void Set(DataLevel xData, GameObject oSource, int pDataIndex)
    {

        data = xData;
        bonusSource = oSource;
        dataIndex = pDataIndex;

        // Locked levels leave the clouds in whatever state the scene has them.
        if (data.unlocked)
        {
            clouds.SetActive(!data.unlocked);
        }
        CreateRewardZones();

    }

    void CreateRewardZones()
    {
        for (int i = 0; i < data.bonusLevels.Count; i++)
        {
            if (bonusSource != null)
            {
                // Example: range 0 to 1000 and active distance 500 give 0.5, so y = 0.5 × 3208 −
                // 0.5 × 300 = 1454, with x = 130 and −130 for the next marker. Equal range bounds
                // divide by zero.
                float normalizer = data.runDistanceRange.max - data.runDistanceRange.min;
                float normalizedDistance = data.bonusLevels[i].activeDistance - data.runDistanceRange.min;
                float realNormalizedDistance = normalizedDistance / normalizer;
                bonusLevelPosition.x = XPOS * xMultiplier;
                xMultiplier = -xMultiplier;
                bonusLevelPosition.y = realNormalizedDistance * OFFSET - (realNormalizedDistance * YFFSET);
                bonusLevelPosition.z = -50;

                BonusLevel bonusLevel = GameObject.Instantiate(bonusSource).GetComponent<BonusLevel>();
                bonusLevels.Add(bonusLevel);
                bonusLevel.Set(data.bonusLevels[i], dataIndex, i);
                bonusLevel.transform.parent = transform;
                bonusLevel.transform.localPosition = bonusLevelPosition;
            }
        }
    }

    public void Set_Bonus_Events()
    {
        for (int i = 0; i < bonusLevels.Count; i++)
        {
            bonusLevels[i].Events_Set();
        }
    }
}
