/*
 * Acts as a placeholder marker: on Start it spawns a real coin of the chosen denomination at its
 * own x and y under the collectibles manager, then destroys itself. SetCoinProperties reads the
 * three prefab fields that CollectiblesManager fills in its Start, so those must be loaded before
 * any template starts.
 */
using UnityEngine;

public class CoinTemplate : MonoBehaviour
{

    public const string Path_1X_Coin = "Collectibles/Coins/IndividualCoins/Collectible_Coin_1X";
    public const string Path_5X_Coin = "Collectibles/Coins/IndividualCoins/Collectible_Coin_5X";
    public const string Path_10X_Coin = "Collectibles/Coins/IndividualCoins/Collectible_Coin_10X";


    [HideInInspector]
    public Transform _transform;
    string coinName = string.Empty;

    /// <summary>
    /// Each enum value equals the coin's worth, so casting it to int gives both the switch key in
    /// SetCoinProperties and the value stored on the spawned coin.
    /// </summary>
    public enum coinTypes
    {
        coin_1X = 1,
        coin_5X = 5,
        coin_10X = 10,
    }

    public coinTypes Coin_type = coinTypes.coin_1X;


    void Start()
    {
        _transform = gameObject.transform;

        SetCoinProperties((int)Coin_type);

        Destroy(gameObject);
    }

    public void SetCoinProperties(int pCoinType)
    {
        GameObject coin = null;
        GameObject coinPrefab = null;

        switch (pCoinType)
        {
            case 1:
                coinPrefab = PlayGlobal.collectiblesManager.coin_1X;
                coinName = "1Xcoin";
                break;

            case 5:
                coinPrefab = PlayGlobal.collectiblesManager.coin_5X;
                coinName = "5Xcoin";
                break;

            case 10:
                coinPrefab = PlayGlobal.collectiblesManager.coin_10X;
                coinName = "10Xcoin";
                break;
        }

        coin = Instantiate(coinPrefab);
        coin.transform.parent = PlayGlobal.collectiblesManager.transform;
        coin.name = coinName;

        Collectibles_Coins newCoin = coin.GetComponent<Collectibles_Coins>();
        newCoin.value = pCoinType;
        // Only x and y are copied from the template, so the coin's z becomes 0.
        coin.transform.position = new Vector3(_transform.position.x, _transform.position.y);
    }
}
