/*
 * Shows one row of the ship shop, whose position among its siblings fixes the ship level it sells.
 * Awake reads that position, shows it 1-based, and finds the UI component on the root object.
 * UpdateView stores the ship type and shows the rounded price. It also turns the buy button on or
 * off and swaps normal or gray sprites. AddShip passes the stored type and the 1-based level to
 * UI.AddShip. UpdateView should run first, or typeShip stays at its default 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemShopShips : MonoBehaviour
{
    [SerializeField]
    private Image iconShip;

    [SerializeField]
    private TextMeshProUGUI txtPrice;
    
    [SerializeField]
    private TextMeshProUGUI txtNumber;

    [Space(8)]
    [SerializeField]
    private Sprite[] iconsGrayRapidFire;

    [SerializeField]
    private Sprite[] iconsGrayLaser;

    [SerializeField]
    private Image btnBuy;

    [SerializeField]
    private Image itemPanel;

    [SerializeField]
    private Sprite itemPanelGray;

    [SerializeField]
    private Sprite itemPanelNormal;

    [SerializeField]
    private Sprite btnGray;
    
    [SerializeField]
    private Sprite btnNormal;

    private int index;

    private int typeShip;

    private UI ui;

    void Awake()
    {
        // The third child gets index 2 and shows "#3".
        index = transform.GetSiblingIndex();
        txtNumber.text = "#" + (index + 1);
        ui = transform.root.GetComponent<UI>();
    }

    public void AddShip()
    {
        ui.AddShip(typeShip, index+1);
    }

    public void UpdateView(float price, bool available, Sprite iconShip, int typeShip)
    {
        this.typeShip = typeShip;
        txtPrice.text = Mathf.Round(price).ToString();

        // The button's interactable state follows availability alone.
        btnBuy.GetComponent<Button>().interactable = available;

        if (available)
        {
            this.iconShip.sprite = iconShip;
            itemPanel.sprite = itemPanelNormal;
            btnBuy.sprite = btnNormal;
        }
        else
        {
            // Type 0 takes the rapid-fire gray icon, and any other type takes the laser one. Both
            // arrays are indexed by row position, so each needs an entry for every row.
            if(typeShip == 0)
            {
                this.iconShip.sprite = iconsGrayRapidFire[index];
            }
            else
            {
                this.iconShip.sprite = iconsGrayLaser[index];
            }

            itemPanel.sprite = itemPanelGray;
            btnBuy.sprite = btnGray;
        }
    }
}
