using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the resources (blank placeholder art) and the scene that Unity's player
/// would load, loads the scene and runs the player's command loop.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Register();
        SceneManager.LoadScene(0);
        Player.Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Registers the assets the scripts load by path, and the scene builder as build index 0.
    /// </summary>
    public static void Register()
    {
        Resources.Register(ResourceKeys.DayTh, DayThPrefab());
        Resources.Register(ResourceKeys.UpPanel, UpPanelPrefab());
        foreach (string s in new[] { "chest1", "chest2", "chest3", "chest4", "coal", "iron", "gold", "lapis", "diam" })
        {
            Resources.Register("image/" + s, new Sprite { name = s });
        }

        // Chests: HP rising with the tier; the worn one breaks under Attack 1 and the two hammers.
        Breaker<Chest>(ResourceKeys.chest1, 0.5f, "chest1", 2, ResourceKeys.rawCoal, ResourceKeys.rawIron);
        Breaker<Chest>(ResourceKeys.chest2, 0.5f, "chest2", 20, ResourceKeys.rawIron, ResourceKeys.rawLapis);
        Breaker<Chest>(ResourceKeys.chest3, 0.5f, "chest3", 50, ResourceKeys.rawLapis, ResourceKeys.rawGold);
        Breaker<Chest>(ResourceKeys.chest4, 0.5f, "chest4", 100, ResourceKeys.rawGold, ResourceKeys.rawJewel);

        Breaker<RawOre>(ResourceKeys.rawCoal, 0.3f, "rawCoal", 1, ResourceKeys.oreRock, ResourceKeys.oreCoal);
        Breaker<RawOre>(ResourceKeys.rawIron, 0.3f, "rawIron", 5, ResourceKeys.oreIron, ResourceKeys.oreGalena);
        Breaker<RawOre>(ResourceKeys.rawLapis, 0.3f, "rawLapis", 10, ResourceKeys.oreLapis);
        Breaker<RawOre>(ResourceKeys.rawGold, 0.3f, "rawGold", 20, ResourceKeys.oreGold);
        Breaker<RawOre>(ResourceKeys.rawJewel, 0.3f, "rawJewel", 50, ResourceKeys.oreDiamond1, ResourceKeys.oreDiamond2, ResourceKeys.oreDiamond3,
            ResourceKeys.oreDiamond4, ResourceKeys.oreEmerald1, ResourceKeys.oreEmerald2, ResourceKeys.oreRuby1, ResourceKeys.oreRuby2);

        // Ores: money rising with rarity.
        string[] ores = { ResourceKeys.oreRock, ResourceKeys.oreCoal, ResourceKeys.oreIron, ResourceKeys.oreGalena, ResourceKeys.oreLapis,
            ResourceKeys.oreGold, ResourceKeys.oreEmerald1, ResourceKeys.oreEmerald2, ResourceKeys.oreRuby1, ResourceKeys.oreRuby2,
            ResourceKeys.oreDiamond1, ResourceKeys.oreDiamond2, ResourceKeys.oreDiamond3, ResourceKeys.oreDiamond4 };
        int[] money = { 1, 2, 5, 8, 10, 20, 30, 40, 50, 60, 80, 100, 150, 200 };
        for (int i = 0; i < ores.Length; i++)
        {
            Ore ore = Body<Ore>(ores[i], 0.2f);
            ore.money = money[i];
            ore.tag = "ore";
        }

        SceneManager.Register(0, BuildScene);
    }

    static T Body<T>(string path, float size) where T : Component, new()
    {
        GameObject g = new GameObject(path);
        g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>().size = new Vector3(size, size, size);
        Resources.Register(path, g);
        return g.AddComponent<T>();
    }

    static void Breaker<T>(string path, float size, string key, int hp, params string[] drops) where T : Breakable, new()
    {
        T b = Body<T>(path, size);
        b.key = key;
        b.HP = hp;
        b.drops = drops;
    }

    static GameObject DayThPrefab()
    {
        GameObject g = Obj("DayTh", null, 0, 0);
        g.AddComponent<Button>();
        DayTh d = g.AddComponent<DayTh>();
        d.daythText = Label("daythText", g.transform, "");
        d.moneyImage = Img("moneyImage", g.transform);
        d.moneyText = Label("moneyText", g.transform, "");
        d.gouImage = Img("gouImage", g.transform);
        d.wenHaoImage = Img("wenHaoImage", g.transform);
        return g;
    }

    static GameObject UpPanelPrefab()
    {
        GameObject g = Obj("UpPanel", null, 0, 0);
        UpPanel up = g.AddComponent<UpPanel>();
        up.ItemImage = Img("ItemImage", g.transform);
        up.LevelLabel = Label("LevelLabel", g.transform, "LEVEL");
        up.LevelText = Label("LevelText", g.transform, "");
        up.UpButton1 = Btn("UpButton1", g.transform, 0, 0, null);
        up.UpButton1Text = Label("UpButton1Text", up.UpButton1.transform, "");
        up.UpButton2 = Btn("UpButton2", g.transform, 0, 0, null);
        up.watchVideoLabel = Label("watchVideoLabel", up.UpButton2.transform, "watch video");
        return g;
    }

    /// <summary>
    /// The scene: the world with its belt, spawn, hammers and target, and the canvas with every
    /// panel, their fields and buttons wired as the scripts expect.
    /// </summary>
    public static void BuildScene()
    {
        Camera camera = Obj("Main Camera", null, 0, 1).AddComponent<Camera>();

        // The belt runs from right to left; chests drop above its right end.
        GameObject belt = Obj("Belt", null, 0, 0);
        belt.AddComponent<Collider>().size = new Vector3(8, 0.5f, 1);
        belt.AddComponent<Renderer>().size = new Vector3(8, 0.5f, 1);
        belt.AddComponent<Transporter2>();
        Spawn spawn = Obj("Spawn", null, 3, 2).AddComponent<Spawn>();
        Animation zzUp = Hammer("HammerUp", 2.2f);
        Animation zzDown = Hammer("HammerDown", 1.3f);
        GameObject target = Obj("Target", null, 0.5f, 0.5f);
        Collider goal = target.AddComponent<Collider>();
        goal.isTrigger = true;
        goal.size = new Vector3(0.3f, 1, 1);
        target.AddComponent<Target>();

        Transporter tiles = Obj("Tiles", null, 0, -0.5f).AddComponent<Transporter>();
        GameObject tile = Obj("Tile", tiles.transform, -3, -0.5f);
        tile.AddComponent<Renderer>().size = new Vector3(3, 0.2f, 1);
        tile.AddComponent<Rigidbody>().useGravity = false;
        tiles.target = tile;
        tiles.count = 3;

        GameObject canvas = Obj("Canvas", null, 540, 960);
        canvas.AddComponent<MyCanvas>();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();

        // Below the screen until it slides in.
        GameObject daily = Obj("DailyLogin", canvas.transform, 540, -960);
        DailyLogin login = daily.AddComponent<DailyLogin>();
        login.titleLabel = Label("titleLabel", daily.transform, "Daily login");
        login.layoutGroup1 = Obj("Row1", daily.transform, 540, -860).AddComponent<HorizontalLayoutGroup>();
        login.layoutGroup2 = Obj("Row2", daily.transform, 540, -1060).AddComponent<HorizontalLayoutGroup>();

        // Just off the right edge until it slides in.
        GameObject shop = new GameObject("ShopPanel", typeof(RectTransform));
        shop.transform.SetParent(canvas.transform);
        shop.transform.position = new Vector3(1480, 960, 0);
        ((RectTransform)shop.transform).rect = new Rect(0, 0, 800, 1400);
        GameObject content = new GameObject("content", typeof(RectTransform));
        content.transform.SetParent(shop.transform);
        content.transform.position = shop.transform.position;
        shop.AddComponent<ScrollRect>().content = (RectTransform)content.transform;
        ShopPanel shopPanel = shop.AddComponent<ShopPanel>();
        shopPanel.canvasScaler = scaler;
        Btn("ShopButton", canvas.transform, 980, 1700, shopPanel.SwitchShop);

        GameObject score = Obj("Score", canvas.transform, 540, 1850);
        score.AddComponent<Score>().moneyText = Label("moneyText", score.transform, "");

        GameObject rewards = Obj("RewardPanel", canvas.transform, 100, 1200);
        RewardPanel panel = rewards.AddComponent<RewardPanel>();
        panel.btn1 = Btn("btn1", rewards.transform, 100, 1300, panel.onBtn1Click);
        panel.btn2 = Btn("btn2", rewards.transform, 100, 1200, panel.onBtn2Click);
        panel.btn3 = Btn("btn3", rewards.transform, 100, 1100, panel.onBtn3Click);
        panel.coolImage1 = Img("coolImage1", panel.btn1.transform);
        panel.coolImage2 = Img("coolImage2", panel.btn2.transform);
        panel.coolImage3 = Img("coolImage3", panel.btn3.transform);
        panel.mainCamera = camera;
        panel.ZzUp = zzUp;
        panel.ZzDown = zzDown;

        GameObject boxes = Obj("RewardBox", canvas.transform, 540, 960);
        RewardBox box = boxes.AddComponent<RewardBox>();
        box.button = Btn("RewardBoxButton", boxes.transform, -270, 960, null);
        box.moneyText = Label("moneyText", box.button.transform, "");
        Btn("AddMoneyButton", canvas.transform, 100, 1850, box.addMoney1w);

        GameObject right = Obj("RightButtons", canvas.transform, 1000, 1500);
        RightButtons sound = right.AddComponent<RightButtons>();
        Button soundButton = Btn("SoundButton", right.transform, 1000, 1500, sound.onSoundClick);
        sound.sound_on = Img("sound_on", soundButton.transform).gameObject;
        sound.sound_off = Img("sound_off", soundButton.transform).gameObject;

        // The serialized sprite list of the frame animation, as a scene would fill it.
        FrameAnimTest frames = Obj("FrameAnim", canvas.transform, 540, 400).AddComponent<FrameAnimTest>();
        frames.gameObject.AddComponent<Image>();
        List<Sprite> sprites = (List<Sprite>)typeof(FrameAnimTest).GetField("animationSprites", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frames);
        for (int i = 1; i <= 3; i++)
        {
            sprites.Add(new Sprite { name = "frame" + i });
        }

        Btn("RestartButton", canvas.transform, 540, 100, spawn.CancelAll);
    }

    // A smasher over the belt: a trigger tagged "hammer" with its one-clip Animation.
    static Animation Hammer(string name, float x)
    {
        GameObject g = Obj(name, null, x, 0.6f);
        g.tag = "hammer";
        Collider c = g.AddComponent<Collider>();
        c.isTrigger = true;
        c.size = new Vector3(0.3f, 0.6f, 1);
        Animation a = g.AddComponent<Animation>();
        a.AddClip("smash");
        return a;
    }

    static GameObject Obj(string name, Transform parent, float x, float y)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        g.transform.SetParent(parent);
        return g;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Obj(name, parent, parent.position.x, parent.position.y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent)
    {
        return Obj(name, parent, parent.position.x, parent.position.y).AddComponent<Image>();
    }

    static Button Btn(string name, Transform parent, float x, float y, UnityAction click)
    {
        Button b = Obj(name, parent, x, y).AddComponent<Button>();
        if (click != null)
        {
            b.onClick.AddListener(click);
        }
        return b;
    }
}
