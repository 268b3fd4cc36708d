/*
 * Manages a group of child coins that lives for three seconds: Start collects the coins, moves
 * moving formations to local x 1000 and schedules the destruction of the whole group.
 */
using UnityEngine;


[System.Serializable]
public class CollectiblesFormation : MonoBehaviour {

    public bool moving;

    public Collectibles_Coins[] collectiblesList = new Collectibles_Coins[0];

    public void Start() {

        collectiblesList = GetComponentsInChildren<Collectibles_Coins>();

        if (moving) {
            gameObject.transform.localPosition = new Vector3(1000, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        }

        Destroy(gameObject, 3);
    }

    private void Update() {
    }

    public void SetCoinLifeTime(float pLifeTime) {
        // Until Start fills collectiblesList it is empty, so this call does nothing.
        for (int i = 0; i < collectiblesList.Length; i++) {
            collectiblesList[i].destructionType = Collectibles_Coins.DestructionType.LifeTime;
            collectiblesList[i].SetCollectibleProperties(this, pLifeTime);
        }
    }

    public int CheckChildCount() {
        int count = 0;

        for (int i = 0; i < collectiblesList.Length; i++) {
            // Destroyed Unity objects compare equal to null, so the count falls as coins are
            // removed.
            if (collectiblesList[i] != null) {
                count += 1;
            }
        }

        return count;
    }

}
