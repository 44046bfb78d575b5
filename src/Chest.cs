using UnityEngine;

/// <summary>
/// A chest on the belt. Broken, it releases raw ores.
/// </summary>
public class Chest : Breakable
{
    protected override void Leave()
    {
        playerData.ChestCloneList.Remove(this);
    }

    protected override void Keep(GameObject released)
    {
        playerData.RawCloneList.Add(released.GetComponent<RawOre>());
    }
}
