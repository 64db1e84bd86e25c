/*
 * Each enemy joins a shared static list, claims a free enemy slot and glides to it, and shows its
 * health bar on the first hit. On death it frees its slot, credits boosted coins and spawns a
 * coin, then ends the wave if the list is empty. Otherwise it asks each remaining enemy to recheck
 * its column, moving over an occupied player slot that has no enemy above it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShip : MonoBehaviour {
    [Space(8)]
    public float healthPoint = 10f;
    public float dropCoins = 8f;
    /// <summary>
    /// These are static multipliers shared by all enemies; Boss also reads coinsUpgrade.
    /// </summary>
    public static float coinsUpgrade = 1f;
    public static float coinsBooster = 1f;
    [SerializeField] private GameObject healthbar;
    [SerializeField] private GameObject effectDestroy;
    [SerializeField] private GameObject effectDestroy2;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private GameObject coin;
    /// <summary>
    /// Holds the live enemies: added in Start, removed in Destruction and again in OnDestroy, where
    /// a second Remove finds nothing and returns false.
    /// </summary>
    public static List<EnemyShip> enemies = new List<EnemyShip>();
    float smoothTime;
    bool destroyed;
    public int indexSprite;
    Healthbar hb;
    Slot slot;
    Coroutine moveCor;
    Collider2D collider;

    private void Start() {
        enemies.Add(this);
        collider = GetComponent<Collider2D>();
        smoothTime = Random.Range(0.3f, 0.5f);
        // With no free slot, the enemy stays at its spawn point with slot null.
        slot = SlotEnemy.GetNotEmployed();
        if(slot) {
            // The coroutine is kept so that a later retarget can stop it before starting a new
            // move.
            moveCor = StartCoroutine(Move(slot.transform));            
            slot.SetEmployed(true);
        }
        hb = Instantiate(healthbar, transform).GetComponent<Healthbar>();
        hb.transform.position = transform.position - new Vector3(0f, 0.7f, 0.1f);
        hb.Initialize(healthPoint, -0.339f);
        hb.gameObject.SetActive(false);
    }

    public void Damage(float dmg) {
        hb.gameObject.SetActive(true);
        healthPoint -= dmg;
        hb.UpdateHealthbar(healthPoint);

        if(healthPoint<=0 && !destroyed) {
            Destruction();
        }
    }

    IEnumerator Move(Transform target) {
        Vector2 velocity = Vector2.zero;

        // Reads target.position every frame and stops within 0.01 units.
        while(Vector2.Distance(transform.position, target.position)>0.01f) {
            transform.position = Vector2.SmoothDamp(transform.position, target.position, ref velocity, smoothTime);
            yield return new WaitForEndOfFrame();
        }
    }

    void Destruction() {
        destroyed = true;
        Instantiate(effectDestroy, transform.position, Quaternion.identity);
        Instantiate(effectDestroy2, transform.position, Quaternion.identity);
        // Frees the slot and turns the collider off first, so the re-targeting pass below can give
        // the column to another enemy: the object itself stays until the end of the frame.
        if(slot) {
            slot.SetEmployed(false);
        }
        collider.enabled = false;

        Destroy(gameObject);
        enemies.Remove(this);
        // For example, 8 coins × booster 2 × upgrade 1.5 = 24.
        dropCoins *= coinsBooster;
    dropCoins *= coinsUpgrade;
        AnalyticsHandler.moneyEarnedForWave += (int)dropCoins;
        Hangar.coins += (int)dropCoins;
        Hangar.AddExp((int)dropCoins);
        Instantiate(coin, transform.position, Quaternion.identity);
        
        // This enemy is already removed, so a count of zero means it was the last live enemy.
        if(enemies.Count==0) {
            ManagerWaves.WaveDestroyed();
        }

        foreach(EnemyShip enemy in enemies) {
            enemy.CheckPresencePlayerShip();
        }      
    }

    /// <summary>
    /// Keeps the current slot if a downward ray from it, up to 100 units, hits anything tagged
    /// PLAYER_SHIP; otherwise it looks for a better column.
    /// </summary>
    public void CheckPresencePlayerShip() {
       
        if(slot) {
            // RaycastAll returns every hit, so this enemy's own collider at the slot does not hide
            // a player ship below.
            RaycastHit2D[] raycastHits = Physics2D.RaycastAll(slot.transform.position, Vector2.down, 100f);
            foreach (RaycastHit2D hit in raycastHits) {
                if(hit.transform.CompareTag("PLAYER_SHIP")) {
                    return;
                }
            }
        }

        SearchPlayerEmployedSlots();       
        return;
    }

    /// <summary>
    /// For each employed player slot, casts up 100 units; if the first hit is not an ENEMY, the
    /// enemy takes a free enemy slot at the same x, releases its old one and returns after the
    /// first move.
    /// </summary>
    void SearchPlayerEmployedSlots() {
        foreach(Slot s in SlotPlayer.GetSlots()) {
            if(s.employed) {
                RaycastHit2D hit = Physics2D.Raycast(s.transform.position, Vector2.up, 100f);

                if(!hit || !hit.transform.CompareTag("ENEMY")) {
                    foreach(Slot sE in SlotEnemy.GetSlots()) {
                        float playerX = s.transform.position.x;
                        float enemyX = sE.transform.position.x;
                        
                        // Mathf.Approximately requires the two x values to match within float
                        // tolerance, so player and enemy columns must share x positions.
                        if(Mathf.Approximately(playerX, enemyX) && !sE.employed) {
                            if(moveCor != null) {
                                // Stopping the old move prevents two coroutines from steering the
                                // same transform.
                                StopCoroutine(moveCor);
                            }
                            moveCor = StartCoroutine(Move(sE.transform));
                            sE.SetEmployed(true);                            
                            if(slot) {
                                slot.SetEmployed(false);
                            }
                            slot = sE;
                            return;
                        }
                    }
                }               
            }
        }
    }

    /// <summary>
    /// Also covers enemies destroyed without going through Destruction.
    /// </summary>
    private void OnDestroy() {
        enemies.Remove(this);
    }
}
