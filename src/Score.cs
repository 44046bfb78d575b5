/*
 * Copies the player's money into the label every frame, so any change shows at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
	public Text moneyText;
	private PlayerData playerData;

	private void Start()
	{
		playerData = PlayerData.Instance;
	}

	private void Update()
	{
		moneyText.text = "" + playerData.money;
	}
}
