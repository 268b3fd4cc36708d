/*
 * Builds and paces the coin formations for a bonus run. Start loads one prefab per formation
 * entry. Set draws a coin budget and keeps picking random formations until the budget is spent,
 * starting a coroutine per pick that creates the formation hidden at a random height. While the
 * level is in the BonusRun state, Update reveals the hidden formations one at a time at
 * formationSpawnRate, in the order the coroutines added them. KillAll destroys whatever has been
 * created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusRunRewardManager : MonoBehaviour
{
    const string PATH = "RewardFormations/";
    const float BASE_SPAWN_RATE = 2;

    public DataFormationsBonus dataFormations;

    int formationIndex;

    float bonusLevelTime;
    int bonusLevelCoins;

    float formationSpawnRate;
    float timer;

    bool startSpawning;
    bool firstSpawned = false;

    List<BonusRunRewardFormation> collectebleFormations = new List<BonusRunRewardFormation>();
    List<DataFormationBonus> dataFormationsPool = new List<DataFormationBonus>();

    GameObject[] oFormations;

    Vector3 _formationPosition = Vector3.zero;

    void Start()
    {
        // oFormations is indexed in step with dataFormations.dataFormationBonus, so one random
        // index selects both a formation's data and its prefab.
        oFormations = new GameObject[dataFormations.dataFormationBonus.Count];
        for (int i = 0; i < oFormations.Length; i++)
        {
            oFormations[i] = Resources.Load(PATH + dataFormations.dataFormationBonus[i].resource) as GameObject;
        }
    }
	
	void Update ()
    {
        if (PlayGlobal.level.currentGameState == PlayLevel.GameState.BonusRun)
        {
            HandleSpawning();
        }
	}

    void OnDestroy()
    {
    
    }

    public void Set(float pBonusLevelTime, Range pRewardCoinRange)
    {
        bonusLevelTime = pBonusLevelTime;
        // With the int overload the max is exclusive, so a range of 100 to 200 yields 100 to 199
        // coins.
        bonusLevelCoins = Random.Range((int)pRewardCoinRange.min, (int)pRewardCoinRange.max);
        formationIndex = 0;
        firstSpawned = false;

        dataFormationsPool.Clear();

        CreateObjectPool();

        // Spreads the run across the picked formations: 30 seconds over 10 formations gives 3
        // seconds between them, while 10 seconds over 10 would give 1 and is raised to the
        // 2-second floor.
        float rate = bonusLevelTime / dataFormationsPool.Count;
        if (rate < BASE_SPAWN_RATE) rate = BASE_SPAWN_RATE;
        formationSpawnRate = rate;

        startSpawning = true;

        PlayGlobal.dialogs.Close("MAP");
		PlayGlobal.bonusLevelManager.StartSound();
    }

    void CreateObjectPool()
    {
        // Picks continue while the coin budget stays above zero, so the last one may overshoot: a
        // budget of 50 with 20-coin formations picks three and ends at -10.
        for (int i = 0; i < 999; i++) //prevents crash not to have "VALID confuition in while loop
        {
            if (bonusLevelCoins <= 0)
            {
                break;
            }

            //pick random formation in the list of formations with indexing
            int randomIndex = Random.Range(0, dataFormations.dataFormationBonus.Count);

            if (randomIndex > dataFormations.dataFormationBonus.Count - 1) 
                randomIndex = dataFormations.dataFormationBonus.Count - 1;

            DataFormationBonus randomDataFormation = dataFormations.dataFormationBonus[randomIndex];
            GameObject formation = oFormations[randomIndex];

            dataFormationsPool.Add(randomDataFormation);

            // The instance is created at end of frame, so collectebleFormations fills after Set
            // returns; until an entry exists at formationIndex, EnableFormations does nothing.
            StartCoroutine(SpawnCoinFormation(formation));

            bonusLevelCoins -= randomDataFormation.totalCoins;
            
        }
    }
     
    public void KillAll()
    {
        for (int i = 0; i < collectebleFormations.Count; i++) //clear FORMATIONS ****not levels
        {
            Destroy(collectebleFormations[i].gameObject);
        }

        collectebleFormations.Clear();
    }


    void HandleSpawning()
    {
        // Formations are revealed only while more than three seconds of the bonus run remain; the
        // first such frame reveals one at once and restarts the timer.
        if (startSpawning && PlayGlobal.bonusLevelManager.BonusLevelTimeLeft() > 3)
        {
            if (!firstSpawned) {
                firstSpawned = true;
                timer = 0;
                EnableFormations();
            }
            timer += Time.deltaTime;

            if (timer >= formationSpawnRate)
            {
                timer = 0;
                EnableFormations();
            }
        }
    }

    void EnableFormations()
    {
        if (formationIndex < collectebleFormations.Count)
        {
            collectebleFormations[formationIndex].gameObject.SetActive(true);

            formationIndex++;
        }
    }

    IEnumerator SpawnCoinFormation(GameObject pFormation)
    {
        yield return new WaitForEndOfFrame();

        BonusRunRewardFormation oCoinFormation = Instantiate(pFormation).GetComponent<BonusRunRewardFormation>();

        // Only y is randomised, as an int from -150 to 149; x and z stay zero in the shared
        // _formationPosition.
        _formationPosition.y = Random.Range(-150, 150);

        oCoinFormation.transform.position = _formationPosition;
        oCoinFormation.gameObject.SetActive(false);

        collectebleFormations.Add(oCoinFormation);
    }
}
