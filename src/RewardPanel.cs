/*
 * Drives three skill buttons, each with a cooldown. The elapsed cooldown times live in PlayerData,
 * and each button is enabled once its time passes the limit. A click restarts the cooldown, starts
 * the skill and saves. Skill 1 speeds up the ZzUp and ZzDown animations for a while, skill 2
 * spawns chests, and skill 3 repeatedly damages every chest and ore. Start scales durations and
 * counts by player level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardPanel : MonoBehaviour
{

	private PlayerData playerData;
	public Animation ZzUp;
	public Animation ZzDown;

	public Button btn1;
	public Button btn2;
	public Button btn3;


	public Image coolImage1;
	public Image coolImage2;
	public Image coolImage3;

	public Camera mainCamera;

	private float coolTime1 = 60; //冷却时间
	private float coolTime2 = 30; //冷却时间
	private float coolTime3 = 300; //冷却时间
	private bool isCool1 = false;
	private bool isCool2 = false;
	private bool isCool3 = false;

	private bool isFire1 = false;
	private float fire1TimeTotal = 10;//保持技能的时间
	private float fire1TimeUse = 0;//使用了的时间

	private bool isFire2 = false;
	private float fire2TimeTimes = 5; //生成宝箱总数量
	private float fire2TimeTimesUse = 0; //已经使用的数量
	private float fire2TimeTotal = 0.2f;
	private float fire2TimeUse = 0;//使用了的时间的时间

	private bool isFire3 = false;
	private float fire3TimeTimes = 3;
	private float fire3TimeTimesUse = 0; //已经使用的数量
	private float fire3TimeTotal = 0.6f;
	private float fire3TimeUse = 0;//使用了的时间的时间

	private void Start()
	{
		playerData = PlayerData.Instance;
		// The isCool flags start false, so all three cooldowns resume from PlayerData's stored
		// elapsed times and enable these buttons when they run out.
		btn1.enabled = false;
		btn2.enabled = false;
		btn3.enabled = false;

		// Level 3000 and above matches no branch and keeps the field defaults: 10 s, 5 chests and
		// 3 hits.
		if (playerData.level < 10)
		{
			fire1TimeTotal = 10;//保持技能的时间
			fire2TimeTimes = 2; //生成宝箱总数量

			fire3TimeTimes = 2;
		}
		else if (playerData.level < 50)
		{
			fire1TimeTotal = 20;//保持技能的时间
			fire2TimeTimes = 3; //生成宝箱总数量

			fire3TimeTimes = 3;
		}
		else if (playerData.level < 100)
		{
			fire1TimeTotal = 30;//保持技能的时间
			fire2TimeTimes = 4; //生成宝箱总数量

			fire3TimeTimes = 4;
		}
		else if (playerData.level < 300)
		{
			fire1TimeTotal = 40;//保持技能的时间
			fire2TimeTimes = 5; //生成宝箱总数量

			fire3TimeTimes = 5;
		}
		else if (playerData.level < 500)
		{
			fire1TimeTotal = 60;//保持技能的时间
			fire2TimeTimes = 6; //生成宝箱总数量

			fire3TimeTimes = 6;
		}
		else if (playerData.level < 1000)
		{
			fire1TimeTotal = 60;//保持技能的时间
			fire2TimeTimes = 7; //生成宝箱总数量

			fire3TimeTimes = 7;
		}
		else if (playerData.level < 1500)
		{
			fire1TimeTotal = 60;//保持技能的时间
			fire2TimeTimes = 8; //生成宝箱总数量

			fire3TimeTimes = 8;
		}
		else if (playerData.level < 3000)
		{
			fire1TimeTotal = 60;//保持技能的时间
			fire2TimeTimes = 10; //生成宝箱总数量

			fire3TimeTimes = 10;
		}
	}

	void Update()
	{
		if (!isCool1)
		{
			playerData.RewardPanelReadyTime1 = playerData.RewardPanelReadyTime1 + Time.deltaTime;
			// The fill shows the share still to wait: 15 s into the 30 s cooldown gives 0.5.
			coolImage1.fillAmount = 1 - playerData.RewardPanelReadyTime1 / coolTime1;
			if (playerData.RewardPanelReadyTime1 > coolTime1)
			{
				playerData.RewardPanelReadyTime1 = 0;
				isCool1 = true;
				btn1.enabled = true;
			}
		}

		if (!isCool2)
		{
			playerData.RewardPanelReadyTime2 = playerData.RewardPanelReadyTime2 + Time.deltaTime;
			coolImage2.fillAmount = 1 - playerData.RewardPanelReadyTime2 / coolTime2;
			if (playerData.RewardPanelReadyTime2 > coolTime2)
			{
				playerData.RewardPanelReadyTime2 = 0;
				isCool2 = true;
				btn2.enabled = true;
			}
		}

		if (!isCool3)
		{
			playerData.RewardPanelReadyTime3 = playerData.RewardPanelReadyTime3 + Time.deltaTime;
			coolImage3.fillAmount = 1 - playerData.RewardPanelReadyTime3 / coolTime3;
			if (playerData.RewardPanelReadyTime3 > coolTime3)
			{
				playerData.RewardPanelReadyTime3 = 0;
				isCool3 = true;
				btn3.enabled = true;
			}
		}

		if (isFire1)
		{
			fire1TimeUse += Time.deltaTime;
			if (fire1TimeUse > fire1TimeTotal)
			{
				fire1TimeUse = 0;
				isFire1 = false;
				foreach (AnimationState v in ZzUp)
				{
					v.speed = 1;
				}
				foreach (AnimationState v in ZzDown)
				{
					v.speed = 1;
				}
			}
		}

		// Spawning stops only once the count exceeds fire2TimeTimes, so one more chest than that
		// value appears. Below level 10, counts 1, 2 and 3 each spawn, and the third ends the
		// skill.
		if (isFire2)
		{
			fire2TimeUse += Time.deltaTime;
			if (fire2TimeUse > fire2TimeTotal)
			{
				fire2TimeUse = 0;
				fire2TimeTimesUse++;
				playerData.spawn.spawnChest();
			}

			if (fire2TimeTimesUse > fire2TimeTimes)
			{
				fire2TimeTimesUse = 0;
				isFire2 = false;
			}
		}

		// Counted like skill 2 but on top of the uncounted hit from onBtn3Click, so below level 10
		// there are 1 + 3 = 4 hits.
		if (isFire3)
		{
			fire3TimeUse += Time.deltaTime;
			if (fire3TimeUse > fire3TimeTotal)
			{
				fire3TimeUse = 0;
				fire3TimeTimesUse++;
				Fire3Hit();
			}

			if (fire3TimeTimesUse > fire3TimeTimes)
			{
				fire3TimeTimesUse = 0;
				isFire3 = false;
			}
		}
	}

	public void onBtn1Click()
	{
		isCool1 = false;
		btn1.enabled = false;

		isFire1 = true;
		Fire1Hit();

		playerData.Save();
	}

	/// <summary>
	/// Unlike the other two skills, nothing fires on the click itself; Update spawns the first
	/// chest after 0.2 s.
	/// </summary>
	public void onBtn2Click()
	{
		isCool2 = false;
		isFire2 = true;
		btn2.enabled = false;
		mainCamera.transform.DOShakePosition(0.8f, 0.01f);
		playerData.Save();
	}

	public void onBtn3Click()
	{
		isCool3 = false;
		btn3.enabled = false;

		isFire3 = true;
		Fire3Hit();

		playerData.Save();

	}
	/// <summary>
	/// Sets every state of both Animation components to double speed. Update restores speed 1 once
	/// fire1TimeTotal has passed.
	/// </summary>
	public void Fire1Hit()
	{
		
		foreach (AnimationState v in ZzUp)
		{
			v.speed = 2;
		}
		foreach (AnimationState v in ZzDown)
		{
			v.speed = 2;
		}
	}

	/// <summary>
	/// Shakes the camera for 0.8 s and lowers HP by 100 on each chest and raw ore in PlayerData's
	/// lists.
	/// </summary>
	public void Fire3Hit()
	{
		mainCamera.transform.DOShakePosition(0.8f, 0.01f);

		foreach (Chest cc in playerData.ChestCloneList)
		{
			cc.HP = cc.HP - 100;
		}
		foreach (RawOre ro in playerData.RawCloneList)
		{
			ro.HP = ro.HP - 100;
		}
	}

}
