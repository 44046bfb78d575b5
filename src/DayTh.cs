/*
 * Holds the image and text references that DailyLogin shows, hides and fills for one day card.
 */
using UnityEngine;
using UnityEngine.UI;
public class DayTh : MonoBehaviour
{
    public Image moneyImage;
    public Text moneyText;
    public Image gouImage;
    public Image wenHaoImage;
    public Text daythText;
}
