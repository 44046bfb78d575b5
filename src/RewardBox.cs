/*
 * Runs an occasional bonus box that flies across the screen and pays coins when tapped. Update
 * checks every hitTime seconds, and PreSpawn may call Spawn, which stores a reward from
 * getMoneyBase and tweens the button along a zigzag under the id rewardBoxPath. A click pauses
 * that tween and pays buttonMoney into PlayerData. Spawn kills any earlier tween with that id
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardBox : MonoBehaviour
{
	private PlayerData playerData;
	public Button button;
	public Text moneyText;
	/// <summary>
	/// Starts equal to hitTime, so the first check comes on the first frame with a nonzero delta
	/// rather than 30 s in.
	/// </summary>
	private float time = 30f;
	private int buttonMoney;
	private float hitTime = 30f;

	private void Start()
	{
		playerData = PlayerData.Instance;
		moneyText.enabled = false;

		button.onClick.AddListener(onButtonClick);
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (time > hitTime)
		{
			time = 0;
			PreSpawn();
		}
	}

	private void PreSpawn()
	{
		// Integer Random.Range excludes its upper bound, so 0..9 is drawn and only 0 or 1 pass, a
		// 20% chance per check.
		if (Random.Range(0, 10) < 2)
		{
			Spawn();
		}
	}

	/// <summary>
	/// Picks a level tier's base and jackpot amounts. Random.Range(1, 20) yields 1..19, so the
	/// jackpot is returned 1 time in 19. Otherwise Random.Range(1, 2) is always 1, and the result
	/// is the base plus 1..level-1; level 20 gives 400 plus 1..19, so 401 to 419.
	/// </summary>
	public int getMoneyBase()
	{
		int moneyBase = 100;
		int moneyRandomBase = 66;
		if (playerData.level < 10)
		{
			moneyBase = 100;
			moneyRandomBase = 666;
		}
		else if (playerData.level < 50)
		{
			moneyBase = 400;
			moneyRandomBase = 666;
		}
		else if (playerData.level < 100)
		{
			moneyBase = 800;
			moneyRandomBase = 8888;
		}
		else if (playerData.level < 300)
		{
			moneyBase = 2000;
			moneyRandomBase = 8888;
		}
		else if (playerData.level < 500)
		{
			moneyBase = 5000;
			moneyRandomBase = 8888;
		}
		else if (playerData.level < 1000)
		{
			moneyBase = 10000;
			moneyRandomBase = 666666;
		}
		else if (playerData.level < 1500)
		{
			moneyBase = 50000;
			moneyRandomBase = 666666;
		}
		else if (playerData.level < 3000)
		{
			moneyBase = 100000;
			moneyRandomBase = 666666;
		}
		else
		{
			moneyBase = 500000;
			moneyRandomBase = 88888888;
		}

		if (Random.Range(1, 20) == 2)
		{
			return moneyRandomBase;
		}

		return moneyBase * Random.Range(1, 2) + Random.Range(1, playerData.level);
	}

	public void Spawn()
	{
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		int yc = Random.Range(screenHeight / 3, screenHeight * 2 / 3);
		Vector3 posStart = new Vector3(-screenWidth / 4, yc, 0);

		int particleNum = Random.Range(5, 8);
		int dx = screenWidth / particleNum;
		int dy = Random.Range(screenHeight / 9, screenHeight * 2 / 9);
		// Points start a quarter width left of the screen and step by dx. With width 1080 and
		// particleNum 6, dx = 180 and num = 1620/180 + 1 = 10, so x runs from -270 to 1350 and y
		// alternates dy above and below yc.
		int num = (screenWidth / 2 + screenWidth) / dx + 1;

		this.buttonMoney = getMoneyBase();

		Vector3[] poss = new Vector3[num];
		for (int i = 0; i < num; i++)
		{
			if (i % 2 == 0)
			{
				poss[i] = new Vector3(posStart.x + i * dx, posStart.y + dy, 0);
			}
			else
			{
				poss[i] = new Vector3(posStart.x + i * dx, posStart.y - dy, 0);
			}
		}
		DOTween.Kill("rewardBoxPath", false);
		moneyText.enabled = false;
		button.interactable = true;
		button.transform.position = poss[1];
		
		button.transform.DOPath(poss, 10, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetId("rewardBoxPath");
	}

	private void onButtonClick()
	{
		// Pausing holds the box still while the amount is shown; CompleteButton jumps it to the
		// path's end 1.2 s later. The button stays off until the next spawn, so a box pays once.
		DOTween.Pause("rewardBoxPath");
		button.interactable = false;
		moneyText.enabled = true;
		moneyText.text = "+" + buttonMoney;
		playerData.money = playerData.money + buttonMoney;
		Invoke("CompleteButton", 1.2f);
	}

	private void CompleteButton()
	{
		DOTween.Complete("rewardBoxPath", false);
	}

	public void addMoney1w()
	{
		playerData.money = playerData.money + 10000;
	}
}
