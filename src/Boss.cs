/*
 * Brings a boss in to a fixed point and shows its health bar from the first hit onward. When its
 * health reaches zero, it plays a timed chain of blasts and coins at each child of
 * explossionPoints, then removes itself. Destruction multiplies the reward by
 * EnemyShip.coinsUpgrade and adds the truncated amount to analytics, coins and experience. It then
 * reports the wave as finished to ManagerWaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour {
    [Space(8)]
    public float healthPoint = 10f;
    [SerializeField] private GameObject healthbar;
    [SerializeField] private GameObject effectDestroy;
    [SerializeField] private GameObject blastBoss;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private GameObject coin;
    [SerializeField] Transform explossionPoints;
    public float dropCoins = 8f;
    float smoothTime;
    bool destroyed;
    Healthbar hb;
    Slot slot;
    Coroutine moveCor;
    Collider2D collider;

    private void Start() {
        collider = GetComponent<Collider2D>();
        smoothTime = Random.Range(0.3f, 0.5f);
        StartCoroutine(Move(new Vector3(0, 2.83f, 0)));
        hb = Instantiate(healthbar, transform).GetComponent<Healthbar>();
        // Places the bar 1.9 units below the boss and 0.1 lower on z; it stays hidden until the
        // first Damage call.
        hb.transform.position = transform.position - new Vector3(0f, 1.9f, 0.1f);
        hb.Initialize(healthPoint, -1.5f);
        hb.gameObject.SetActive(false);
    }

    IEnumerator Move(Vector3 position) {
        Vector3 velocity = Vector3.zero;

        // Only x and y are compared, and the loop ends once the boss is within 0.01 units of the
        // target.
        while(Vector2.Distance(transform.position, position)>0.01f) {
            transform.position = Vector3.SmoothDamp(transform.position, position, ref velocity, 0.3f);
            yield return new WaitForEndOfFrame();
        }
    }

    public void Damage(float dmg) {
        hb.gameObject.SetActive(true);
        healthPoint -= dmg;
        hb.UpdateHealthbar(healthPoint);

        // The destroyed flag starts the death sequence once; hits during the sequence still lower
        // health and update the bar.
        if(healthPoint<=0 && !destroyed) {
            StartCoroutine(EffectDestruction());
            GetComponent<Animator>().SetTrigger("Destroy");
            destroyed = true;
        }
    }

    IEnumerator EffectDestruction() {
        // Each point waits 0.07 s first, so five points take 0.35 s, plus 0.7 s before
        // Destruction.
        for(int i = 0; i < explossionPoints.childCount; i++) {
            yield return new WaitForSeconds(0.07f);
            Instantiate(blastBoss, explossionPoints.GetChild(i).position, Quaternion.identity);
            Instantiate(coin, explossionPoints.GetChild(i).position, Quaternion.identity);
        }

        Instantiate(effectDestroy, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.7f);
        Destruction();
    }

    public void Destruction() {
        
        // Destroy takes effect at the end of the frame, so the reward lines below still run.
        Destroy(gameObject);
        // For example, dropCoins 8 with coinsUpgrade 1.5 gives 12; the int casts truncate, so 12.9
        // counts as 12.
        dropCoins *= EnemyShip.coinsUpgrade;
        AnalyticsHandler.moneyEarnedForWave += (int)dropCoins;
        Hangar.coins += (int)dropCoins;
        Hangar.AddExp((int)dropCoins);
        ManagerWaves.WaveDestroyed();
    }
}
