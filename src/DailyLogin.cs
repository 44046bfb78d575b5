/*
 * Builds and runs the daily-login reward panel. On a new day, Start creates seven day cards from
 * the DayTh prefab, sets each one's look from PlayerData.loginTimes, and then translates the
 * title; on any other day the panel destroys itself. Update slides the panel to the centre of the
 * screen once, moving PlayerData.DailyLoginPanelShowStatus from 0 to 1, and OnDestroy sets it to
 * 2. Clicking the one claimable card adds the reward, calls SaveDayLogin to count the login, then
 * flies the panel off the top of the screen and destroys it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyLogin : MonoBehaviour
{

    public HorizontalLayoutGroup layoutGroup1;
    public HorizontalLayoutGroup layoutGroup2;

    public Text titleLabel;




    private PlayerData playerData;
    private GameObject dayThGameObject;

    private void Start()
    {
        playerData = PlayerData.Instance;

        if (playerData.isNewDay)
        {
            dayThGameObject = Resources.Load(ResourceKeys.DayTh) as GameObject;

            // Day numbers and their coin rewards: day 1 gives 100 and day 7 gives 6666. genDayTh
            // sends days 1 to 4 to the first row and days 5 to 7 to the second.
            genDayTh(1, 100);
            genDayTh(2, 200);
            genDayTh(3, 300);
            genDayTh(4, 500);
            genDayTh(5, 888);
            genDayTh(6, 2333);
            genDayTh(7, 6666);
        }
        else
        {
            Destroy(gameObject);
        }

        playerData.FixLanguage(titleLabel);
    }

    private void Update()
    {
        if (playerData.DailyLoginPanelShowStatus == 0)
        {
            playerData.DailyLoginPanelShowStatus = 1;

            // Targets the screen centre in pixels and keeps the panel's own z. Integer division
            // drops the half pixel on odd sizes.
            Vector3 pos = new Vector3(Screen.width / 2, Screen.height / 2, transform.position.z);
            // Waits 1 s, then moves over 1 s with an elastic ease.
            transform.DOMove(pos, 1).SetDelay(1).SetEase(Ease.InOutElastic);
        }
    }


    /// <summary>
    /// Each card gets one of three states from loginTimes. For example, with loginTimes 2 on a new
    /// day, days 1 and 2 are shown claimed, day 3 is claimable and days 4 to 7 show a question
    /// mark.
    /// </summary>
    private void genDayTh(int th, int money)
    {
        GameObject ob = null;
        if (th < 5)
        {
            ob = Instantiate(dayThGameObject, layoutGroup1.transform);
        }
        else
        {
            ob = Instantiate(dayThGameObject, layoutGroup2.transform);
        }

        DayTh dayTh = ob.GetComponent<DayTh>();
        // Language 0 adds the English suffix. Any other value adds the Chinese character for day.
        if (playerData.language == 0)
        {
            dayTh.daythText.text = th + "th";
        }
        else
        {
            dayTh.daythText.text = th + "天";
        }

        dayTh.moneyText.text = "X" + money;


        // On the first login ever, only day 1 can be claimed.
        if (playerData.loginTimes == 0)
        {
            if (th == 1)
            {
                setKeD(dayTh, money);
            }
            else
            {
                setWenH(dayTh);
            }
        }
        else
        {
            // Days already counted show as claimed. When loginTimes is 7 or more, every card takes
            // this branch and none gets a click handler.
            if (th <= playerData.loginTimes)
            {
                setYiD(dayTh);
            }
            else
            {
                if (th == playerData.loginTimes + 1)
                {
                    if (playerData.isNewDay)
                    {
                        setKeD(dayTh, money);
                    }
                    else
                    {
                        setYiD(dayTh);
                    }

                }
                else
                {
                    setWenH(dayTh);
                }
            }

        }


    }

    /// <summary>
    /// Claimable state: shows the coins and hides the check and the question mark. The exit
    /// position is computed now: the panel's current x, and twice the screen height so it ends
    /// above the top edge.
    /// </summary>
    public void setKeD(DayTh dayTh, int money)
    {
        dayTh.moneyImage.enabled = true;
        dayTh.moneyText.enabled = true;
        dayTh.gouImage.enabled = false;
        dayTh.wenHaoImage.enabled = false;
        Button btn = dayTh.GetComponent<Button>();
        Vector3 pos1 = new Vector3(transform.position.x, Screen.height * 2, transform.position.z);
        btn.onClick.AddListener(delegate
        {
            // Disabling the button first keeps a second click from paying the reward again.
            btn.interactable = false;
            dayTh.gouImage.enabled = true;

            playerData.money += money;
            // Adds one to loginTimes and stamps today's date, so the next start's calaIsNewDay
            // sees no new day.
            playerData.SaveDayLogin();

            transform.DOMove(pos1, 1).SetDelay(0.5f).SetEase(Ease.InOutElastic).OnComplete(() =>
            {
                // Destroying the panel triggers OnDestroy, which marks it as closed.
                Destroy(gameObject);
            });
        });


    }

    /// <summary>
    /// Claimed state: coins and check both visible.
    /// </summary>
    public void setYiD(DayTh dayTh)
    {
        dayTh.moneyImage.enabled = true;
        dayTh.moneyText.enabled = true;
        dayTh.gouImage.enabled = true;
        dayTh.wenHaoImage.enabled = false;
    }

    /// <summary>
    /// Future day: only the question mark is shown.
    /// </summary>
    public void setWenH(DayTh dayTh)
    {
        dayTh.moneyImage.enabled = false;
        dayTh.moneyText.enabled = false;
        dayTh.gouImage.enabled = false;
        dayTh.wenHaoImage.enabled = true;
    }



    private void OnDestroy()
    {
        playerData.DailyLoginPanelShowStatus = 2;
    }

}
