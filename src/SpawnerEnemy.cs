/*
 * Spawns either a wave of enemies one at a time or a single boss, setting each one's health, coin
 * reward and sprite. The static spawnInProcess flag stays raised while spawning runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerEnemy : MonoBehaviour {
    public static bool spawnInProcess;
    [SerializeField] GameObject enemy;
    [SerializeField] Sprite[] spritesEnemy;
    [SerializeField] GameObject boss;
    [SerializeField] Sprite[] spritesBoss;

    public void Spawn(int countEnemies, float hpOneEnemy, int coins) {
        StartCoroutine(RunSpawn(countEnemies, hpOneEnemy, coins));
    }

    IEnumerator RunSpawn(int countEnemies, float hpOneEnemy, int coins) {
        spawnInProcess = true;
        // This first pick is replaced at i = 0 before any enemy appears.
        int indexSpriteEnemy = Random.Range(0, spritesEnemy.Length);
        
        for(int i=0; i<countEnemies; i++) {
            // The wait comes before each spawn, so ten enemies take about 1.8 s.
            yield return new WaitForSeconds(0.18f);
            // Re-picks the sprite at i = 0, 5, 10 and so on, so enemies come in groups of five
            // sharing a look; twelve enemies form groups 0–4, 5–9 and 10–11.
            if(i%5==0) {
                indexSpriteEnemy = Random.Range(0, spritesEnemy.Length);
            }

            GameObject e = Instantiate(enemy, transform.position, Quaternion.identity);
            e.GetComponent<EnemyShip>().healthPoint = hpOneEnemy;
            e.GetComponent<EnemyShip>().dropCoins = coins;
            e.GetComponent<SpriteRenderer>().sprite = spritesEnemy[indexSpriteEnemy];               
        }
        spawnInProcess = false;
    }

    public void SpawnBoss(float hp, int coins) {
        spawnInProcess = true;
        int spriteIndex = Random.Range(0, spritesBoss.Length);
        GameObject b = Instantiate(boss, transform.position, Quaternion.identity);
        b.GetComponent<Boss>().healthPoint = hp;
        b.GetComponent<Boss>().dropCoins = coins;
        b.GetComponent<SpriteRenderer>().sprite = spritesBoss[spriteIndex];
        // The flag drops 0.3 s after the boss appears, not when the boss arrives or dies.
        StartCoroutine(DisableSpawnProcess());
    }

    IEnumerator DisableSpawnProcess() {
        yield return new WaitForSeconds(0.3f);
        spawnInProcess = false;
    }
}
