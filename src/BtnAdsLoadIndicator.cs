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
        // Stays disabled until an ad is loaded. Nothing ever disables it again after that, and
        // "Load" is set on every frame while loaded.
        btn.interactable = false;
    }
    void Update()
    {
        if(Advertising.AdsIsLoad())
        {
            anim.SetTrigger("Load");
            btn.interactable = true;
        }
    }
}
