/*
 * Runs Start as a coroutine and destroys its object one second after spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectDestroy : MonoBehaviour {
    IEnumerator Start() {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

}
