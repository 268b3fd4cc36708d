/*
 * One second after Start, adds the value of every Collectibles_Coins on this object and its
 * children to prefabValue.
 */
using UnityEngine;

public class GetCoinValue : MonoBehaviour
{

    Collectibles_Coins[] coinsarray = new Collectibles_Coins[] { };
    public int prefabValue = 0;

    // Use this for initialization
    void Start()
    {
        Invoke("GetZonePrefabValue", 1.0f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetZonePrefabValue()
    {
        coinsarray = gameObject.GetComponentsInChildren<Collectibles_Coins>();
        for (int i = 0; i < coinsarray.Length; i++)
        {
            // Each coin contributes its public value field, which is 5 unless a spawner such as
            // CoinTemplate set it.
            prefabValue += coinsarray[i].value;
        }
    }
}
