using UnityEngine;

/// <summary>
/// Flies up and damages the first enemy it meets; gone on the hit or above the screen.
/// </summary>
public class Projectile : MonoBehaviour
{
    public static float attackUpgrade = 1, attackBooster = 1;

    public float damage;

    [SerializeField] float speed = 10f;

    void Update()
    {
        float step = speed * Time.deltaTime;

        // The projectile starts inside its ship's collider, so every collider on this frame's step
        // is looked at for the first enemy.
        foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, Vector2.up, step))
        {
            if (hit.transform.CompareTag("ENEMY"))
            {
                float dmg = damage * attackUpgrade * attackBooster;

                EnemyShip enemy = hit.transform.GetComponent<EnemyShip>();
                if (enemy)
                {
                    enemy.Damage(dmg);
                }
                else
                {
                    hit.transform.GetComponent<Boss>().Damage(dmg);
                }

                Destroy(gameObject);
                return;
            }
        }

        transform.position += Vector3.up * step;

        if (transform.position.y > Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y)
        {
            Destroy(gameObject);
        }
    }
}
