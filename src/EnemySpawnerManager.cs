/*
 * Switches on a number of enemy spawners that grows with the round, minus the enemies already
 * under _Enemies, and can switch all of them off again.
 */
using UnityEngine;

public class EnemySpawnerManager : MonoBehaviour
{
    [SerializeField] private GameObject[] spawners;
    [SerializeField] private int roundMultiplier = 5;
    private int round;
    private int spawnerCount;
    private int spawnersToActivate;

    public void SpawnEnemies()
    {
        if (spawners.Length > 0)
        {
            spawnerCount = spawners.Length;

            round = GameObject.Find("_GameManager").GetComponent<PersistantValues>().CurrentPlayRound;
            // Round 3 with a multiplier of 5, four live enemies and 20 spawners gives 15 - 4 = 11,
            // and the clamp keeps the result from going below roundMultiplier.
            spawnersToActivate = (Mathf.Clamp((round * roundMultiplier) - GameObject.Find("_Enemies").transform.childCount, roundMultiplier, spawners.Length)); // 5 is min spawners, to clamp.
            // This is needed when there are fewer spawners than roundMultiplier, because the
            // clamp's minimum then exceeds its maximum.
            if (spawnersToActivate > spawnerCount)
            {
                spawnersToActivate = spawnerCount;
            }
            if (spawnersToActivate >= spawnerCount)
            {
                foreach (GameObject spawner in spawners)
                {
                    spawner.SetActive(true);
                }
            }
            else
            {
                int foundSpawners = 0;
                // Random picks retry until that many previously inactive spawners have been
                // switched on.
                while (foundSpawners < spawnersToActivate)
                {
                    int randomSpawner = Random.Range(0, spawnerCount);
                    if (!spawners[randomSpawner].activeSelf)
                    {
                        spawners[randomSpawner].SetActive(true);
                        foundSpawners++;
                    }
                }
            }
        }
    }

    public void DisableSpawners()
    {
        foreach (GameObject spawner in spawners)
        {
            spawner.SetActive(false);
        }
    }
}
