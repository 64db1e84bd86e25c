/*
 * Runs a staged tutorial through one Animator, with each stage shown once and remembered under the
 * PlayerPrefs keys tutor1 to tutor5. Start finds the Hangar and waits a second. On a first run it
 * then plays Tutor1. Update polls game state every frame (coins against a ship price, the ship
 * count, the wave number, menu-open counts) to start later stages and highlight buttons. Opening
 * the upgrade menu at least once destroys the whole tutor object.
 */
using UnityEngine;

using System;

using System.Collections;



public class Tutor : MonoBehaviour
{

    [SerializeField]

    private Animator anim;







    [SerializeField]

    private Animator btnAddShip;
    
    [SerializeField]

    private Animator btnBoosters;

    [SerializeField]

    private Animator btnUpgrades;

    private int countTap;

    [SerializeField]

    private int needTaps = 3;
    private Hangar hangar;

    private Action hideTutor;
    private int boosterMenuOpenSeen;





    IEnumerator Start()

    {
        hangar = FindObjectOfType<Hangar>();
        // Replaces itself with an empty action after the first merge. The Idle trigger and the
        // destruction of child 2 therefore happen only once, though it is called every frame.
        hideTutor = () =>

        {
            if(Spaceship.firstMerge)
            {
                anim.SetTrigger("Idle");
                Destroy(transform.GetChild(2).gameObject);
                hideTutor = () => { };
                
            }
        };

        // Leaving early after the key exists keeps Tutor1 from replaying on later launches.
        yield return new WaitForSeconds(1);
        if (PlayerPrefs.HasKey("tutor1"))

            yield break;

        anim.SetTrigger("Tutor1");
        PlayerPrefs.SetInt("tutor1", 1);
    }

   
    private void Update()

    {
        if(!PlayerPrefs.HasKey("tutor2"))
        {
            // For example, with a price of 50 and 60 coins, one ship and no merge yet, Tutor2
            // fires. The price must be strictly below the coin count.
            if(hangar.GetPriceShip(0, 1) < Hangar.coins && FindObjectsOfType<Spaceship>().Length < 2 && Spaceship.firstMerge==false)
            {
                anim.SetTrigger("Tutor2");
                btnAddShip.SetTrigger("Appear");
                PlayerPrefs.SetInt("tutor2", 1);
            }
        }
        else
        {
            // After the key is saved, "Norm" is set again on every frame.
            btnAddShip.SetTrigger("Norm");
        }

        if (!PlayerPrefs.HasKey("tutor3"))

        {

            if (FindObjectsOfType<Spaceship>().Length > 1 && Spaceship.firstMerge == false)

            {
               
                btnAddShip.SetTrigger("Norm");
                anim.SetTrigger("Tutor3");

                PlayerPrefs.SetInt("tutor3", 1);

            }

        }
        hideTutor();
        if (!PlayerPrefs.HasKey("tutor4"))
        {
            // Fires from wave 11 on, and only if the booster menu was never opened.
            if(ManagerWaves.numberWave>10 && AnalyticsHandler.boosterMenuOpen < 1)
            {
                anim.SetTrigger("Tutor4");
                btnBoosters.SetTrigger("Appear");

                PlayerPrefs.SetInt("tutor4", 1);
            }
        }
        else
        {
            btnBoosters.SetTrigger("Norm");
        }
        // Each opening of the booster menu resets the hint to Idle once.
        if(AnalyticsHandler.boosterMenuOpen>boosterMenuOpenSeen)
        {
            boosterMenuOpenSeen = AnalyticsHandler.boosterMenuOpen;
            btnBoosters.SetTrigger("Norm");
            anim.SetTrigger("Idle");
        }

        
        if (!PlayerPrefs.HasKey("tutor5"))
        {
            if (ManagerWaves.numberWave > 15 && AnalyticsHandler.upgradeMenuOpen < 1)
            {
                anim.SetTrigger("Tutor5");
                btnUpgrades.SetTrigger("Appear");

                PlayerPrefs.SetInt("tutor5", 1);
            }
        }
        else
        {
            btnUpgrades.SetTrigger("Norm");
        }
        // Once the upgrade menu has been opened, the tutor ends for good, even mid-stage.
        if (AnalyticsHandler.upgradeMenuOpen > 0)
        {
            btnUpgrades.SetTrigger("Norm");
            Destroy(gameObject);
        }
    }

    

    public void Detr()

    {

        Destroy(gameObject);

    }



    /// <summary>
    /// Counts taps on the first hint; with needTaps at 3, the third call and each later one set
    /// Idle.
    /// </summary>
    public void Tutor1()

    {
        countTap++;
        if (countTap>=needTaps)
        {
            anim.SetTrigger("Idle");
        }

    }

}
