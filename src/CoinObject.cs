/*
 * Flies a coin from where it spawned to the currency icon on the UI. It plays the icon's
 * "AddCoins" animation once as the coin nears, then destroys the coin on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinObject : MonoBehaviour {
    Vector3 target;
    Transform icon;
    private void Start() {
        icon = FindObjectOfType<UI>().transform.Find("Icon Currency");
        target = icon.position;

        // Treats the icon's position as screen coordinates and converts it to world space.
        target = Camera.main.ScreenToWorldPoint(target);
        StartCoroutine(Move(target, 0f));       
    }

    IEnumerator Move(Vector3 position, float delay) {
        yield return new WaitForSeconds(delay);

        Vector3 velocity = Vector3.zero;

        while(Vector2.Distance(transform.position, position) > 0.01f) {
            transform.position = Vector3.SmoothDamp(transform.position, position, ref velocity, 0.3f);
            yield return new WaitForEndOfFrame();

            if(Vector2.Distance(transform.position, position)<0.3f && icon) {
                icon.GetComponent<Animator>().Play("AddCoins");
                // Clearing icon makes the animation play only once per coin.
                icon = null;
            }
        }
        Destroy(gameObject);
    }
}
