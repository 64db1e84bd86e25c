/*
 * Holds a serialized Animator reference; Start and Update are empty.
 */
using UnityEngine;

public class PanelIdleReward : MonoBehaviour
{
    [SerializeField]
    private Animator btnTakeX3;
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
