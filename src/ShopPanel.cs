/*
 * Runs a slide-in upgrade shop. Start records the hidden and shown positions, builds one UpPanel
 * row per item and sets up ads. The price for level L is upMoney[L-1], and a level past the
 * array's length shows MAX. Upgrades are bought with coins in UpButtonClick, or earned through a
 * rewarded ad that ends in giveAdReward. Both paths save and refresh the buy buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;

public class ShopPanel : MonoBehaviour {
	private bool shopVisible = false;
	private Vector3 pos1;//隐藏位置
	private Vector3 pos2;//显示位置

	private RectTransform rect;

	private ScrollRect scrollRect;

	private PlayerData playerData;

	public CanvasScaler canvasScaler;

	private List<UpPanel> upPanelList = new List<UpPanel>();

	private GameObject upPanelPrefab;

	private float time = 0f;

	/// <summary>
	/// Carries the item name from ShowRewardedAd to giveAdReward, since the ad result callback
	/// receives only the result.
	/// </summary>
	private string currAdName = "";

	private void Start () {
		pos1 = transform.position;
		rect = GetComponent<RectTransform>();
		scrollRect = GetComponent<ScrollRect>();

		Vector3 scale = rect.lossyScale;
		// The shown position is 93% of the panel's world width to the left: a 400-wide panel at
		// scale 1 moves 372 units.
		pos2 = new Vector3(pos1.x - rect.rect.width * scale.x * 0.93f, pos1.y, pos1.z);

		playerData = PlayerData.Instance;

		// Must load before initShop, since initNewPanel instantiates this prefab for each row.
		upPanelPrefab = Resources.Load(ResourceKeys.UpPanel) as GameObject;
		initShop();
		refreshButton();

		Advertisement.Initialize(playerData.gameId, playerData.testMode);
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;

		if (shopVisible)
		{
			if (Input.GetMouseButtonUp(0))
			{
				float mousePos = Input.mousePosition.x;
				float currScreenWidth = Screen.width;
				Rect shopRect = rect.rect;

				// A mouse release left of the panel's width in screen pixels, measured from the right
				// screen edge, slides the shop closed.
				if (mousePos < currScreenWidth - shopRect.width * rect.lossyScale.x)
				{
					if (shopVisible)
					{
						shopVisible = false;
						transform.DOMove(pos1, 0.6f);
					}
				}
			}

			//升级按钮刷新
			if (Advertisement.IsReady(playerData.myPlacementId))
			{
				// Checked every frame while the shop is open, so the ad buttons follow the
				// placement's readiness. Rows at MAX keep theirs off.
				foreach(UpPanel up in upPanelList)
				{
					up.UpButton2.interactable = up.UpButton1Text.text != "MAX";
				}
			}
			else
			{
				foreach (UpPanel up in upPanelList)
				{
					up.UpButton2.interactable = false;
				}
			}
		}

		// Buy buttons are refreshed once a second as well, so they follow coin changes made by
		// other scripts.
		if (time > 1.0f)
		{
			time = 0;

			refreshButton();
		}
	}

	/// <summary>
	/// Toggles between the two stored positions with a 0.6 s move.
	/// </summary>
	public void SwitchShop(){

		if (shopVisible)
		{
			shopVisible = false;
			transform.DOMove(pos1, 0.6f);
		}
		else
		{
			shopVisible = true;
			transform.DOMove(pos2, 0.6f);
		}
	}

	/// <summary>
	/// Rows appear in call order, so lapis (sprite8) comes before gold (sprite7).
	/// </summary>
	private void initShop()
	{
		Sprite sprite1 = Resources.Load(ResourceKeys.imageChest1, typeof(Sprite)) as Sprite;
		Sprite sprite2 = Resources.Load(ResourceKeys.imageChest2, typeof(Sprite)) as Sprite;
		Sprite sprite3 = Resources.Load(ResourceKeys.imageChest3, typeof(Sprite)) as Sprite;
		Sprite sprite4 = Resources.Load(ResourceKeys.imageChest4, typeof(Sprite)) as Sprite;
		Sprite sprite5 = Resources.Load(ResourceKeys.imageCoal, typeof(Sprite)) as Sprite;
		Sprite sprite6 = Resources.Load(ResourceKeys.imageIron, typeof(Sprite)) as Sprite;
		Sprite sprite7 = Resources.Load(ResourceKeys.imageGold, typeof(Sprite)) as Sprite;
		Sprite sprite8 = Resources.Load(ResourceKeys.imageLapis, typeof(Sprite)) as Sprite;
		Sprite sprite9 = Resources.Load(ResourceKeys.imageDiam, typeof(Sprite)) as Sprite;

		initNewPanel("chest1", sprite1);
		initNewPanel("chest2", sprite2);
		initNewPanel("chest3", sprite3);
		initNewPanel("chest4", sprite4);
		initNewPanel("rawCoal", sprite5);
		initNewPanel("rawIron", sprite6);
		initNewPanel("rawLapis", sprite8);
		initNewPanel("rawGold", sprite7);
		initNewPanel("rawJewel", sprite9);
	}

	/// <summary>
	/// Creates one row and registers it in ShopUpPanelDict under the item name. With levelVal 1 and
	/// five prices, the row shows upMoney[0]; levelVal 6 shows MAX, and no click listeners are
	/// added. The ad button starts disabled, and Update turns it on when an ad is ready. The
	/// lambdas capture name, so each row upgrades its own item.
	/// </summary>
	public void initNewPanel(string name, Sprite sprite)
	{
		int levelVal = playerData.LevelDict[name];
		int[] upMoney = playerData.LevelPayDict[name];

		GameObject UpPanelObject = Instantiate(upPanelPrefab, scrollRect.content.transform);
		UpPanel up = UpPanelObject.GetComponent<UpPanel>();
		upPanelList.Add(up);
		playerData.ShopUpPanelDict[name] = up;
		up.ItemImage.sprite = sprite;
		up.LevelText.text = "" + levelVal;
		if (levelVal > upMoney.Length)
		{
			up.UpButton1Text.text = "MAX";
			up.UpButton1.interactable = false;
			up.UpButton2.interactable = false;
		}
		else
		{
			up.UpButton1Text.text = "" + upMoney[levelVal - 1];
			up.UpButton1.onClick.AddListener(() => { UpButtonClick(name); });
			up.UpButton2.interactable = false;
			up.UpButton2.onClick.AddListener(() => { ShowRewardedAd(name); });
		}
		playerData.FixLanguage(up.LevelLabel);
		playerData.FixLanguage(up.watchVideoLabel);
	}

	/// <summary>
	/// When coins fall short, nothing changes. Otherwise it deducts the current price and raises
	/// the level. It then shows the next price or MAX, saves, and refreshes all buy buttons.
	/// </summary>
	public void UpButtonClick(string name)
	{
		int levelVal = playerData.LevelDict[name];
		int[] upMoney = playerData.LevelPayDict[name];
		if (playerData.money < upMoney[levelVal - 1])
		{
			Debug.Log("金币不足！" + playerData.money + "," + upMoney[levelVal - 1]);
			return;
		}

		playerData.money = playerData.money - upMoney[levelVal - 1];

		levelVal++;
		playerData.LevelDict[name] = levelVal;
		UpPanel up = playerData.ShopUpPanelDict[name].GetComponent<UpPanel>();
		up.LevelText.text = "" + levelVal;
		if (levelVal > upMoney.Length)
		{
			up.UpButton1Text.text = "MAX";

			up.UpButton1.interactable = false;
			up.UpButton2.interactable = false;
		}
		else
		{
			up.UpButton1Text.text = "" + upMoney[levelVal - 1];
		}

		playerData.Save();

		refreshButton();
	}

	public void refreshButton()
	{
		foreach (UpPanel up in upPanelList)
		{
			if (up.UpButton1Text.text != "MAX")
			{
				// The price is parsed back from the label, so the label must hold only the number
				// written by initNewPanel, UpButtonClick or giveAdReward.
				int money = int.Parse(up.UpButton1Text.text);
				// Enabled when coins reach the price.
				if (playerData.money >= money)
				{
					up.UpButton1.interactable = true;
				}
				else
				{
					up.UpButton1.interactable = false;
				}
			}
		}
	}

	/// <summary>
	/// currAdName is set even when no ad is ready, in which case nothing else happens.
	/// </summary>
	public void ShowRewardedAd(string name)
	{
		currAdName = name;

		if (Advertisement.IsReady(playerData.myPlacementId))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show(playerData.myPlacementId, options);
		}
	}

	/// <summary>
	/// Only a finished ad grants the upgrade; skipped or failed ads just log.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				giveAdReward();
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
	}

	/// <summary>
	/// Same level bump as UpButtonClick but without a cost, applied to the item stored in
	/// currAdName.
	/// </summary>
	public void giveAdReward()
	{
		string name = currAdName;
		int levelVal = playerData.LevelDict[name];
		int[] upMoney = playerData.LevelPayDict[name];

		levelVal++;
		playerData.LevelDict[name] = levelVal;
		UpPanel up = playerData.ShopUpPanelDict[name].GetComponent<UpPanel>();
		up.LevelText.text = "" + levelVal;
		if (levelVal > upMoney.Length)
		{
			up.UpButton1Text.text = "MAX";

			up.UpButton1.interactable = false;
			up.UpButton2.interactable = false;
		}
		else
		{
			up.UpButton1Text.text = "" + upMoney[levelVal - 1];
		}

		playerData.Save();

		refreshButton();
	}
}
