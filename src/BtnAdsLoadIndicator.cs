using UnityEngine;
using UnityEngine.UI;

public class BtnAdsLoadIndicator : MonoBehaviour
{
    private Animator anim;
    private Button btn;

    void Start()
    {
        anim = GetComponent<Animator>();
        btn = GetComponent<Button>();
        // Stays disabled while no ad is loaded. "Load" is set on every frame while loaded.
        btn.interactable = false;
    }
    void Update()
    {
        if(Advertising.AdsIsLoad())
        {
            anim.SetTrigger("Load");
            btn.interactable = true;
        }
        else
        {
            btn.interactable = false;
        }
    }
}
