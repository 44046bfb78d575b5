/*
 * Shows and toggles the sound setting. A playerData.sound of 1 shows sound_on and any other value
 * shows sound_off. Each click flips the value between 1 and 0, saves it with SaveSound and swaps
 * the two objects.
 */
using UnityEngine;
public class RightButtons : MonoBehaviour
{
	public GameObject sound_on;
	public GameObject sound_off;
	private PlayerData playerData;

	private void Start()
	{
		playerData = PlayerData.Instance;
		initSound();
	}

	private void Update()
	{
		
	}

	public void initSound()
	{
		if (playerData.sound == 1)
		{
			sound_off.SetActive(false);
			sound_on.SetActive(true);
		}else
		{
			sound_off.SetActive(true);
			sound_on.SetActive(false);
		}
	}

	public void onSoundClick()
	{
		if (playerData.sound == 1)
		{
			playerData.sound = 0;
			playerData.SaveSound();
			sound_off.SetActive(true);
			sound_on.SetActive(false);
		}else
		{
			playerData.sound = 1;
			playerData.SaveSound();
			sound_off.SetActive(false);
			sound_on.SetActive(true);
		}
	}
}
