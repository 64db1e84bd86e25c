/*
 * Pays an offline reward on start, then records the current time every second. The reward takes
 * the damage all Spaceships in the scene would deal over the absence, divides it by one wave's
 * total HP, and pays whole waves at one wave's coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class IdleMode : MonoBehaviour
{
    [SerializeField] UI ui;

    IEnumerator Start()
    {
        // Waiting one second lets other objects' Start run first, including the one that sets
        // ManagerWaves' instance used below.
        yield return new WaitForSeconds(1);

        if (PlayerPrefs.HasKey("date"))
        {
            // Секунды с выхода из игры
            DateTime lastDate = DateTime.Parse( PlayerPrefs.GetString("date") );
            DateTime nowDate = DateTime.Now;

            int totalTime = (int)(nowDate - lastDate).TotalSeconds;

            float damagePerSecond = 0;

            Spaceship[] spaceShips = FindObjectsOfType<Spaceship>();

            for(int i = 0; i < spaceShips.Length; i++)
            {
                damagePerSecond += spaceShips[i].GetAttackPerSecond();
            }

            float totalDamage = damagePerSecond * totalTime;

            // Whole waves only; 100 s at 5 damage per second is 500 damage, and with wave HP 200
            // that is 2 waves.
            int countWaves = (int)(totalDamage / ManagerWaves.GetHpWave());   

            int coins = countWaves * (int)ManagerWaves.GetCoinsWave();

            print(coins + " ////////// ");

            if (coins > 0)
            {
                ui.ShowPanelReward(coins);
            }
        }

        StartCoroutine(Saver());
    }

    IEnumerator Saver()
    {
        while (true)
        {
            PlayerPrefs.SetString("date", DateTime.Now.ToString());
            PlayerPrefs.Save();

            yield return new WaitForSeconds(1);
        }
    }
}
