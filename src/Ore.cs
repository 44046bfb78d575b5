using UnityEngine;

/// <summary>
/// A gem released by a raw ore. Target pays its money as coins and experience.
/// </summary>
public class Ore : MonoBehaviour
{
    public int money;
}
