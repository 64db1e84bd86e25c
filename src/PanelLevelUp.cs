/*
 * Fills and animates a level-up panel. The animation replays each time it is enabled, and
 * ShowLevelUp writes the hangar level and the reward. It also toggles the ship and slot items,
 * which sit at fixed child indices 0, 1 and 2 of items.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PanelLevelUp : MonoBehaviour
{
    [SerializeField]
    private Transform items;

    [SerializeField]
    private TextMeshProUGUI txtLevel;
    private void OnEnable()
    {
        GetComponent<Animator>().Play("PanelLevelUp");
    }
    public void ShowLevelUp(int reward,Sprite ship,bool slot)
    {
        txtLevel.text = "LEVEL " + Hangar.levelHangar;

        items.GetChild(0).GetComponentInChildren<TextMeshProUGUI>().text = reward.ToString();

        // Unity's object test treats a null sprite as false, which hides the ship item.
        if (ship)
        {
            items.GetChild(1).GetComponent<Image>().sprite = ship;

            items.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            items.GetChild(1).gameObject.SetActive(false);
        }

        // The slot item's active state simply mirrors the slot flag.
        if (!slot)
        {
            items.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            items.GetChild(2).gameObject.SetActive(true);
        }
    }
}
