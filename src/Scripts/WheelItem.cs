/*
 * Sets up one slot of the lucky wheel from a luckyWheelData row and later hands out its prize.
 * Init chooses an equipment display, with a sprite and name looked up by the row's sequence, or a
 * currency display with a random amount stored in num. ShowItem passes what is displayed to a
 * Reward. GetItem grants the prize to the player data and plays a sound. Init must run before
 * both, because they rely on isItem, spName, thingName and num.
 */
using UnityEngine;

public class WheelItem : MonoBehaviour {
    /// <summary>
    /// Entry 0 is empty, so these arrays are indexed by sequence directly, while the CSV tables use
    /// sequence - 1.
    /// </summary>
    private string[] carSprites ={
        string.Empty, "car01", "car03", "car02", "car05", "car06", "car04", "car07", "car08"};

    private string[] tyreSprites ={
        string.Empty, "luntai01", "luntai03", "luntai02", "luntai05", "luntai06", "luntai04"};

    private string[] rocketSprites ={
        string.Empty, "huojian01", "huojian03", "huojian02", "huojian05", "huojian06", "huojian04"};

    private string[] orSprites ={
        string.Empty, "zhuangshiwu03", "zhuangshiwu02", "zhuangshiwu05", "zhuangshiwu07", "zhuangshiwu10", 
        "zhuangshiwu08", "zhuangshiwu09", "zhuangshiwu04", "zhuangshiwu06", "zhuangshiwu01"};

    private string[] weaponSprites ={
        string.Empty, "wuqi01", "wuqi04", "wuqi07", "wuqi10", "wuqi05", "wuqi02", "wuqi03", "wuqi09", "wuqi06", "wuqi08"};

    private string[] boostSprites ={
        string.Empty, "boost01", "boost02", "boost03", "boost04", "boost05", "boost06"};

    public UILabel
        itemLabel;
    public UISprite
        itemSprite,
        thingSprite;
    public UILabel
        thingNameLabel;
    public UISprite
        thingBg;
    internal UISprite
        boardSprite;
    /// <summary>
    /// Row index into luckyWheelData, kept so that GetItem rereads the same row.
    /// </summary>
    internal int currentIdx;

    /// <summary>
    /// The rolled amount is set in Init only for currency slots, and GetItem grants it.
    /// </summary>
    internal int num;

    private bool isItem;

    string spName;
    string thingName;

    private void Awake() {
        // The slot's own sprite is the board, whose background switches with the light flag.
        boardSprite = GetComponent<UISprite>();
    }

    void adjustSprite(UISprite sp) {
        UISpriteData atlasSp = sp.GetAtlasSprite();

        if (atlasSp == null) {
            Debug.LogError(sp.spriteName);
            return;
        }
        float w = atlasSp.width;
        float h = atlasSp.height;
        if (h > 45) {
            w /= h / 45;
            h = 45;
        }

        sp.SetDimensions((int)w, (int)h);
    }

    public void Init(int idx) {
        currentIdx = idx;
        LuckyWheelData lwd = CSVData.instance.luckyWheelData[idx];

        // A light value of 1 marks a highlighted slot; it changes the board sprite, the label
        // colour and the reward sound.
        bool isLight = lwd.light == 1;
        boardSprite.spriteName = isLight ? "dipan02" : "dipan01";

        isItem = false;
        if (lwd.type == "equip_car") {
            isItem = true;
            spName = carSprites[lwd.sequence];
            thingName = CSVData.instance.carItemData[lwd.sequence - 1].name;
        } else if (lwd.type == "equip_tyre") {
            isItem = true;
            spName = tyreSprites[lwd.sequence];
            thingName = CSVData.instance.tyreData[lwd.sequence - 1].name;
        } else if (lwd.type == "equip_rocket") {
            isItem = true;
            thingName = CSVData.instance.rocketData[lwd.sequence - 1].name;
            spName = rocketSprites[lwd.sequence];
        } else if (lwd.type == "equip_decor") {
            isItem = true;
            thingName = CSVData.instance.decorData[lwd.sequence - 1].name;
            spName = orSprites[lwd.sequence];
        } else if (lwd.type == "weapon") {
            isItem = true;
            thingName = CSVData.instance.weaponData[lwd.sequence - 1].name;
            spName = weaponSprites[lwd.sequence];
        } else if (lwd.type == "boost") {
            isItem = true;
            thingName = CSVData.instance.instrumentData[lwd.sequence - 1].name;
            spName = boostSprites[lwd.sequence];
        } else if (lwd.type == "screws") {
            itemSprite.spriteName = "luoshi";
        } else if (lwd.type == "gems") {
            itemSprite.spriteName = "zhuanshi";
        } else if (lwd.type == "coins") {
            itemSprite.spriteName = "yingbi";
        }

        if (isItem) {
            itemLabel.enabled = false;
            itemSprite.enabled = false;
            thingSprite.enabled = true;
            thingBg.enabled = true;
            thingNameLabel.enabled = true;
            thingSprite.spriteName = spName;
            thingNameLabel.text = thingName;
            GameTools.AdjustSprite(thingSprite, 45);

            if (isLight) {
                thingNameLabel.color = new Color(253 / 255f, 178 / 255f, 90 / 255f, 1);
            } else {
                thingNameLabel.color = new Color(30 / 255f, 164 / 255f, 212 / 255f, 1);
            }
        } else {
            itemLabel.enabled = true;
            itemSprite.enabled = true;
            thingSprite.enabled = false;
            thingBg.enabled = false;
            thingNameLabel.enabled = false;
            // Random.Range with ints excludes the upper bound, hence the +1. For example, min 10
            // and max 20 yield 10 to 20, shown as a label such as "x15".
            num = Random.Range(lwd.min_amount, lwd.max_amount + 1);
            GameTools.AdjustSprite(itemSprite, 45);
            itemLabel.text = "x" + num.ToString();
            if (isLight) {
                itemLabel.color = new Color(253 / 255f, 178 / 255f, 90 / 255f, 1);
            } else {
                itemLabel.color = new Color(30 / 255f, 164 / 255f, 212 / 255f, 1);
            }
        }
    }

    public void ShowItem(Reward reward) {
        if (isItem) {
            reward.ShowReward(true, spName, thingName);
        } else {
            reward.ShowReward(false, itemSprite.spriteName, itemLabel.text);
        }
    }


    /// <summary>
    /// Grants the prize rolled in Init and returns whether the slot was a light one.
    /// </summary>
    public bool GetItem() {
        LuckyWheelData lwd = CSVData.instance.luckyWheelData[currentIdx];
        PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
        if (lwd.type == "equip_car") {
            pd.BoughtCar(lwd.sequence - 1);
        } else if (lwd.type == "equip_tyre") {
            // Tyre, rocket and decor pass sequence unchanged, while car, weapon and boost pass
            // sequence - 1.
            pd.BoughtTyre(lwd.sequence);
        } else if (lwd.type == "equip_rocket") {
            pd.BoughtRocket(lwd.sequence);
        } else if (lwd.type == "equip_decor") {
            pd.BoughtOr(lwd.sequence);
        } else if (lwd.type == "weapon") {
            pd.BoughtWeapon(lwd.sequence - 1);
        } else if (lwd.type == "boost") {
            pd.GetBoost(lwd.sequence - 1);
        } else if (lwd.type == "screws") {
            // Screws go to CoinNum, the same balance WeaponItem spends for unit 0; coins go to
            // wheelCoin instead.
            Singleton<GameDataManager>.Instance.CoinNum += num;
        } else if (lwd.type == "gems") {
            Singleton<GameDataManager>.Instance.GemNum += num;
        } else if (lwd.type == "coins") {
            pd.wheelCoin += num;
        }
        if (lwd.light == 1) {
            Singleton<AudioManager>.Instance.LuckySuper();
        } else {
            Singleton<AudioManager>.Instance.Reward();
        }
        return lwd.light == 1;
    }

}
