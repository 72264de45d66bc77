/*
 * Fills one row of the weapon shop for a weapon index: its description, its icon and one of three
 * buttons for buy, equip or equipped. Buy spends coins or gems from GameDataManager according to
 * the weapon's unit, then owns and equips the weapon. Equip only changes weaponID. Both then ask
 * the SelectWeaponWin window to refresh through ChildChange.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour {
    public GameObject
        buyBt,
        equipBt,
        ownBt;
    public UILabel
        buyNumLabel;
    public UISprite
        costUnit;
    public UILabel
        contentLabel;
    public UISprite
        propSprite;
    int
        currentIdx;
    /// <summary>
    /// Indexed by weapon index, so only indices 0 to 9 have an icon.
    /// </summary>
    string[] propsSpriteName = {
        "huojian_anniu",
        "hudun_anniu",
        "chongjibo_anniu",
        "dingci_anniu",
        "bingdong_anniu",
        "dilei_anniu",
        "gouzhua_anniu",
        "genzhonghuojian_anniu",
        "tiemen_anniu",
        "shijian_anniu"
	};

    public void Init(int idx) {
        currentIdx = idx;
        PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
        WeaponData wd = CSVData.instance.weaponData[idx];
        SetContent(wd.describe);
        SetPropSprite(idx);
        // 0 means not bought, 1 means bought but not equipped, and 2 means bought and equipped.
        // For example, a bought weapon 3 with weaponID 3 gives 2.
        int st = 0;
        if (pd.hasBoughtWeapon[idx]) {
            if (pd.weaponID == idx) {
                st = 2;
            } else {
                st = 1;
            }
        }
        SetBt(st, wd.unit, wd.cost);
    }

    public void SetContent(string str) {
        contentLabel.text = str;
    }

    public void SetPropSprite(int idx) {
        propSprite.spriteName = propsSpriteName[idx];
        GameTools.AdjustSprite(propSprite, 90);
    }

    /// <summary>
    /// Shows exactly one of the three buttons; any st other than 0 or 1 shows the equipped button,
    /// which gets no click handler.
    /// </summary>
    public void SetBt(int st, int unit, int value) {
        if (st == 0) {
            buyBt.SetActiveRecursively(true);
            ownBt.SetActiveRecursively(false);
            equipBt.SetActiveRecursively(false);
            // Unit 0 is paid from CoinNum and shows "luoshi"; any other unit is paid from GemNum.
            costUnit.spriteName = unit == 0 ? "luoshi" : "zhuanshi";
            buyNumLabel.text = value.ToString();
            GameTools.AdjustSprite(costUnit, 40);
            UIEventListener ec = buyBt.GetComponent<UIEventListener>();
            // The listener is added only when it is missing, so calling Init again on the same row
            // does not subscribe Buy twice.
            if (ec == null) {
                ec = buyBt.AddComponent<UIEventListener>();
                ec.onClick += Buy;
            }

        } else if (st == 1) {
            buyBt.SetActiveRecursively(false);
            ownBt.SetActiveRecursively(true);
            equipBt.SetActiveRecursively(false);
            UIEventListener e = ownBt.GetComponent<UIEventListener>();
            if (e == null) {
                e = ownBt.AddComponent<UIEventListener>();
                e.onClick += Equip;
            }

        } else {
            buyBt.SetActiveRecursively(false);
            ownBt.SetActiveRecursively(false);
            equipBt.SetActiveRecursively(true);
        }
    }

    public void Equip(GameObject go) {
        Singleton<GameDataManager>.Instance.playerData.weaponID = currentIdx;
        NotifyParent();
    }

    void NotifyParent() {
        // The cast assumes the window returned for SelectWeapon is a SelectWeaponWin.
        SelectWeaponWin parent = (SelectWeaponWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.SelectWeapon);
        parent.ChildChange();
    }

    public void Buy(GameObject go) {
        bool canBuy = false;
        bool isCoinBt = true;
        WeaponData weaponD = CSVData.instance.weaponData[currentIdx];
        if (weaponD.unit == 0) {
            // Example: a cost of 300 with a CoinNum of 250 fails, nothing is deducted, and the
            // shop opens on the coin tab.
            if (Singleton<GameDataManager>.Instance.CoinNum >= weaponD.cost) {
                Singleton<GameDataManager>.Instance.CoinNum -= weaponD.cost;
                canBuy = true;
            }
        } else {
            isCoinBt = false;
            if (Singleton<GameDataManager>.Instance.GemNum >= weaponD.cost) {
                Singleton<GameDataManager>.Instance.GemNum -= weaponD.cost;

                canBuy = true;
            }
        }
        if (canBuy) {
            // A successful purchase also equips the weapon right away.
            Singleton<GameDataManager>.Instance.playerData.BoughtWeapon(currentIdx);
            Singleton<GameDataManager>.Instance.playerData.weaponID = currentIdx;
            NotifyParent();
        } else {
            if (isCoinBt) {
                ShopWin.SetCoinTab();
            } else {
                ShopWin.SetGemTab();
            }
            Singleton<UIManager>.Instance.ShowPopWin(WindowName.ShopWin, false);

        }
    }
}
