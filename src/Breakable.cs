using UnityEngine;

/// <summary>
/// What a chest and a raw ore share: hammers take HP off it, and once broken it releases as many
/// of its drops as its key's upgrade level, then destroys itself.
/// </summary>
public abstract class Breakable : MonoBehaviour
{
    public int HP = 1;
    /// <summary>
    /// Shop key ("chest1", "rawCoal" ...); its level in LevelDict is how many drops it releases.
    /// </summary>
    public string key;
    /// <summary>
    /// ResourceKeys names of the prefabs it can release, one picked at random for each drop.
    /// </summary>
    public string[] drops;
    protected PlayerData playerData;

    // Start is called before the first frame update
    void Start()
    {
        playerData = PlayerData.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Looked at here, because Fire3Hit changes HP while it walks the lists.
        if (HP <= 0)
        {
            Leave();
            for (int i = 0; i < playerData.LevelDict[key]; i++)
            {
                GameObject obj = Resources.Load(drops[Random.Range(0, drops.Length)]) as GameObject;
                Keep(Instantiate(obj, transform.position, Quaternion.identity));
            }
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "hammer")
        {
            HP -= playerData.Attack;
        }
    }

    /// <summary>
    /// Takes it off its list in PlayerData.
    /// </summary>
    protected abstract void Leave();

    /// <summary>
    /// Puts a released object on its list in PlayerData.
    /// </summary>
    protected abstract void Keep(GameObject released);
}
