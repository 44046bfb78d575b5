/*
 * Collects ores in a trigger zone. When a collider tagged "ore" that has an Ore component enters,
 * its money value is added to both money and exp, it leaves OreCloneList and is destroyed, and
 * PlayerData.Save stores the new totals.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    private PlayerData playerData;

    void Awake()
    {
        playerData = PlayerData.Instance;
        
    }
    // Start is called before the first frame update
    void Start()
    {
        

    }
    private void Update()
    {
        
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "ore")
        {
            Ore o = collider.gameObject.GetComponent<Ore>();


            if (o != null)
            {
                playerData.money += o.money;
                playerData.exp += o.money;

                if (playerData.OreCloneList.Contains(o))
                {
                    playerData.OreCloneList.Remove(o);
                }

                Destroy(o.gameObject);
                playerData.Save();
            }


        }
    }
}
