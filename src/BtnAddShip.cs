/*
 * Shows a buy-ship button's level as "#n", its price rounded to a whole number, and the ship's
 * icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class BtnAddShip : MonoBehaviour
{

    [SerializeField]

    private TextMeshProUGUI txtPrice;



    [SerializeField]

    private TextMeshProUGUI txtLevelShip;



    [SerializeField]

    private Image iconShip;

    public void ChangeTextLevel(int level)

    {

        txtLevelShip.text = "#" + level;

    }



    public void ChangeTextPrice(float price)

    {

        // Mathf.Round sends halves to the even integer, so 12.5 shows "12".
        txtPrice.text = Mathf.Round(price).ToString();

    }



    public void ChangeIcon(Sprite sprite)

    {

        iconShip.sprite = sprite;

    }



}
