using UnityEngine;

/// <summary>
/// A raw ore released by a chest. Broken, it releases ores.
/// </summary>
public class RawOre : Breakable
{
    protected override void Leave()
    {
        playerData.RawCloneList.Remove(this);
    }

    protected override void Keep(GameObject released)
    {
        playerData.OreCloneList.Add(released.GetComponent<Ore>());
    }
}
