using System.Collections;
using UnityEngine;

/// <summary>
/// A player ship. It takes the first free unlocked slot, fires on its own and on every tap, and two
/// equal ships merge into the next level. level is 0-based.
/// </summary>
public class Spaceship : MonoBehaviour
{
    public static float rateFireUpgrade = 1, rateFireBooster = 1;
    public static bool firstMerge;

    public int level;
    public Sprite[] sprites;

    [SerializeField] GameObject projectile;
    [SerializeField] GameObject effectMerge;
    [SerializeField] float fireInterval = 1f;
    [SerializeField] float damage = 5f;

    Slot slot;
    Coroutine moveCor;
    bool move;
    float smoothTime = 0.18f;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[level];

        // A ship loaded by SaveHandler already holds its saved slot.
        if (slot == null)
        {
            Slot s = SlotPlayer.GetNotEmployed();
            if (s == null)
            {
                s = SlotHangar.GetNotEmployed();
            }
            if (s)
            {
                MoveToSlot(s);
            }
        }

        StartCoroutine(AutoFire());
    }

    IEnumerator AutoFire()
    {
        while (true)
        {
            yield return new WaitForSeconds(fireInterval / (rateFireUpgrade * rateFireBooster));
            Fire();
        }
    }

    public int MaxLevel()
    {
        return sprites.Length;
    }

    /// <summary>
    /// Each level doubles the damage, so a merged ship is worth the two it was made of.
    /// </summary>
    float GetDamage()
    {
        return damage * Mathf.Pow(2, level);
    }

    public void Fire()
    {
        GameObject p = Instantiate(projectile, transform.position, Quaternion.identity);
        p.GetComponent<Projectile>().damage = GetDamage();
    }

    public float GetAttackPerSecond()
    {
        return GetDamage() * Projectile.attackUpgrade * rateFireUpgrade / fireInterval;
    }

    public Slot GetSlot()
    {
        return slot;
    }

    /// <summary>
    /// The old slot is not freed here, so two ships can move into each other's slots.
    /// </summary>
    public void MoveToSlot(Slot s)
    {
        slot = s;
        slot.SetEmployed(true);
        transform.SetParent(s.transform);
        GlideTo(s.transform);

        SaveHandler.SaveShips();
    }

    public void SwapSlot(Slot s)
    {
        slot.SetEmployed(false);
        MoveToSlot(s);
    }

    public bool IsMove()
    {
        return move;
    }

    /// <summary>
    /// Called on the ship that stays, with the dragged one. The merge states of the two Animators
    /// end in LeftMergeTracker and RightMergeTracker.
    /// </summary>
    public void Merge(Spaceship other)
    {
        firstMerge = true;

        other.slot.SetEmployed(false);
        other.slot = null;
        other.GlideTo(transform);

        other.GetComponent<Animator>().SetTrigger("MergeLeft");
        GetComponent<Animator>().SetTrigger("MergeRight");
    }

    public void ChangeShip()
    {
        level++;
        GetComponent<SpriteRenderer>().sprite = sprites[level];

        SaveHandler.SaveShips();
    }

    public void SpawnEffectMerge()
    {
        Instantiate(effectMerge, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// The ship gives up its slot first, as Destroy takes effect only at the end of the frame.
    /// </summary>
    public void Destroy()
    {
        slot = null;
        Destroy(gameObject);

        SaveHandler.SaveShips();
    }

    void GlideTo(Transform target)
    {
        if (moveCor != null)
        {
            StopCoroutine(moveCor);
        }

        moveCor = StartCoroutine(Move(target));
    }

    IEnumerator Move(Transform target)
    {
        move = true;
        Vector2 velocity = Vector2.zero;

        while (Vector2.Distance(transform.position, target.position) > 0.01f)
        {
            transform.position = Vector2.SmoothDamp(transform.position, target.position, ref velocity, smoothTime);

            yield return new WaitForEndOfFrame();
        }

        move = false;
    }
}
