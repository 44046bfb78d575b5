/*
 * Holds one shop row's widgets, which ShopPanel fills, labels and wires to its upgrade handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpPanel : MonoBehaviour
{
	public Image ItemImage;
	public Text LevelLabel;
	public Text LevelText;
	public Button UpButton1;
	public Button UpButton2;
	public Text watchVideoLabel;

	public Text UpButton1Text;

	// Use this for initialization
	void Start()
	{
	}

}
