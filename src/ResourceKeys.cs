/*
 * Holds the names used with Resources.Load: the chest, raw-ore and ore prefabs, the chest and ore
 * textures under image/, and the UpPanel and DayTh prefabs. Spawn loads the four chest prefabs by
 * these names and DailyLogin loads DayTh. Each value must match an asset path under a Resources
 * folder, because Resources.Load returns null for an unknown path and the cast to GameObject stays
 * null.
 */
using UnityEngine;

/**
 * 
 *  BOM表
 */
public class ResourceKeys : MonoBehaviour
{

    //箱子prefab
    public const string chest1 = "箱子破旧";
    /// <summary>
    /// Spawn loads chest1 to chest4 into chests[0] to chests[3], in the same order as the columns
    /// of levelDropMap.
    /// </summary>
    public const string chest2 = "箱子普通";
    public const string chest3 = "箱子完好";
    public const string chest4 = "箱子顶级";
    //原矿prefab
    public const string rawCoal = "原矿-煤矿";
    public const string rawIron = "原矿-铁矿";
    public const string rawLapis = "原矿-青金石";
    public const string rawGold = "原矿-金矿";
    public const string rawJewel = "原矿-宝石";


    //宝石prefab

    public const string oreRock = "oreRock";
    public const string oreCoal = "oreCoal";
    public const string oreIron = "oreIron";
    public const string oreLapis = "oreLapis";
    public const string oreGold = "oreGold";
    public const string oreGalena = "oreGalena";

    public const string oreDiamond1 = "oreDiamond1";
    public const string oreDiamond2 = "oreDiamond2";
    public const string oreDiamond3 = "oreDiamond3";
    public const string oreDiamond4 = "oreDiamond4";

    public const string oreEmerald1 = "oreEmerald1";
    public const string oreEmerald2 = "oreEmerald2";
    public const string oreRuby1 = "oreRuby1";
    public const string oreRuby2 = "oreRuby2";
    /// <summary>
    /// 贴图资源
    /// </summary>
    public const string imageChest1 = "image/chest1";
    public const string imageChest2 = "image/chest2";
    public const string imageChest3 = "image/chest3";
    public const string imageChest4 = "image/chest4";

    public const string imageCoal = "image/coal";
    public const string imageDiam = "image/diam";
    public const string imageGold = "image/gold";
    public const string imageIron = "image/iron";
    public const string imageLapis = "image/lapis";

    public const string UpPanel = "UpPanel";
    /// <summary>
    /// Loaded once in DailyLogin.Start and instantiated for every day card.
    /// </summary>
    public const string DayTh = "DayTh";



}
