/*
 * Drops chests from its own position on a randomized timer. Start registers the spawner with
 * PlayerData, maps the player level to a row of levelDropMap, loads the chest prefabs and spawns
 * one at once. Update counts jgTime down in milliseconds and calls spawnChest once it goes below
 * zero. spawnChest resets the timer, picks a chest by weighted chance, and has a 1 in 20 chance of
 * a second pick. Each chest is pushed upward and added to PlayerData.ChestCloneList.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Spawn : MonoBehaviour
{
    //间隔时间
    //在一定时间内生成下一个宝箱

    public int jgTime = 5000;
    public int jgTime0 = 5000;
    public int jgTimeDd0 = 1000;
    public GameObject[] chests;
    public int level;
    PlayerData playerData;
    /// <summary>
    /// 掉宝箱的具体概率， 等级*矿石种类
    /// </summary>
    public int[,] levelDropMap = new int[,] {
        { 80,20,10,0},
        { 70,20,10,0 },
        { 60,30,15,0},
        { 50,40,15,0 },
        { 40,40,15,10 },
        { 30,30,30,10 },
        { 30,30,40,10 },
        { 20,20,30,20 },
        { 10,10,20,40 },
        { 10,10,20,40 },
        { 10,10,20,50 },
        { 10,10,20,50 },
        { 10,10,20,50 },
    };

    // Start is called before the first frame update
    void Start()
    {
        // Stops the screen from dimming while chests keep dropping.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        playerData = PlayerData.Instance;
        playerData.spawn = this;
        // Twenty-five player levels share one row. The map has 13 rows, indexes 0 to 12, which
        // cover player levels 0 to 324.
        level = playerData.level / 25;

        chests = new GameObject[4];
        chests[0] = Resources.Load(ResourceKeys.chest1) as GameObject;
        chests[1] = Resources.Load(ResourceKeys.chest2) as GameObject;
        chests[2] = Resources.Load(ResourceKeys.chest3) as GameObject;
        chests[3] = Resources.Load(ResourceKeys.chest4) as GameObject;


        spawnChest();
    }

    // Update is called once per frame
    void Update()
    {
        jgTime -= (int)(Time.deltaTime * 1000);

        if (jgTime < 0) {
            spawnChest();
        }
    }

    /// <summary>
    /// Picks a chest with chance in proportion to its weight in the row. Row 0 sums to 110, and a
    /// roll of 0 to 79 gives chest 1, 80 to 99 chest 2 and 100 to 109 chest 3. A weight of 0 is
    /// never picked.
    /// </summary>
    public void spawnChest()
    {
        // Resetting the timer here, before spawning, lets Update's countdown start again.
        nextRandomTime();
        int maxM = 0;
        //确定掉落总次数
        for (int i = 0; i < chests.Length; i++) {
            int n = levelDropMap[level, i];
            maxM += n;
        }
        //确定掉落物品
        int tmpM = Random.Range(0, maxM);
        for (int i = 0; i < chests.Length; i++)
        {
            int n = levelDropMap[level, i];
            if (tmpM < n) {
                generateObj(chests[i]);
                break;
            }
            else {
                tmpM -= n;
            }
        }

        //玩家是否开出金箱, 
        tmpM = Random.Range(0, 20);
        if (tmpM == 0)
        {
            tmpM = Random.Range(0, maxM);
            for (int i = 0; i < chests.Length; i++)
            {
                int n = levelDropMap[level, i];
                if (tmpM < n)
                {
                    generateObj(chests[i]);
                    break;
                }
                else
                {
                    tmpM -= n;
                }
            }
        }




    }

    public void generateObj(GameObject obj)
    {
        // The prefab needs a Rigidbody and a Chest component; GetComponent returns null without
        // them.
        GameObject g = Instantiate(obj, transform.position, Quaternion.identity);

        g.GetComponent<Rigidbody>().velocity = new Vector3(0, 2, 0);

        Chest c = g.GetComponent<Chest>();

        playerData.ChestCloneList.Add(c); // 将宝箱加入集合，之后有可能关闭时可以发送效果
    }

    void nextRandomTime() {
        // level here is the row index, 0 to 12, so the base stays just under 20000 ms. The random
        // offset of −1000 to 999 ms gives gaps of about 19 to 21 s.
        jgTime0 = (int)(-0.25 * level + 20000);
        int n = Random.Range(-jgTimeDd0,jgTimeDd0);
        jgTime = jgTime0 + n;
    }


    public void CancelAll()
    {
        // 重新加载场景
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }



}
