/*
 * One garage slot for a car part (body, wheel, vent, ornament, fire or weapon), identified by
 * itemType and idx. Clicking it previews the part on the car through UIScene and refreshes the
 * garage window. ShopItemsCollect sets its status through SetStates and its selection through
 * ShowSelected. A selected slot then drives the garage's buy, own or equip buttons. Price and name
 * come from the CSV tables, with the wheel, vent and ornament tables offset by one from idx.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public UISprite boardSprite;
    public GameObject[] state;
    public int idx;
    public CarItemType itemType;

    /// <summary>
    /// Last status given to SetStates; SetButtons reads it.
    /// </summary>
    private CarItemStatus cacheStatus;
    private GameObject selectedSprite;

    /// <summary>
    /// Garage window, looked up the first time it is needed and reused after that.
    /// </summary>
    private GarageWin gw = null;


    /// <summary>
    /// Border sprites indexed by the numeric CarItemStatus value, so statuses must map to 0 to 2.
    /// </summary>
    private string[] boardSpriteNames = new string[] { "biankuang1_hong", "biankuang1", "biankuang1_lan" };

    /// <summary>
    /// Preview only: this changes what UIScene shows, not what is owned or equipped.
    /// </summary>
    public void OnClick()
    {
        Singleton<AudioManager>.Instance.UI_Tab(); 
        if (gw == null)
        {
             WindowBase wb = Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin);
            gw = (GarageWin)wb;
        }

        switch (itemType)
        {
            case CarItemType.CarBody:
                Singleton<UIScene>.Instance.ChangeCar(idx);
                break;
            case CarItemType.Wheel:
                Singleton<UIScene>.Instance.ChangeWheel(idx);
                break;
            case CarItemType.Vent:
                Singleton<UIScene>.Instance.ChangeVent(idx);
                break;
            case CarItemType.Or:
                Singleton<UIScene>.Instance.ChangeOrnament(idx);
                break;
            case CarItemType.Fire:
                Singleton<UIScene>.Instance.ChangeFireID(idx);
                break;
            case CarItemType.Weapon:
                Singleton<UIScene>.Instance.ChangeWeapID(idx);
                gw.ShowWeaponInfo();
                break;
        }
        // Runs for every type, after the preview has changed.
        gw.ShowSelectTabItem();
        gw.ShowSpecialPower();
    }

    //设置购买，拥有，装备按钮状态
    private void SetButtons()
    {
        if (gw == null)
        {
            WindowBase wb = Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin);
            gw = (GarageWin)wb;
        }

        // Picks the garage buttons from the cached status; a status matching none of these three
        // changes nothing.
        if (cacheStatus == CarItemStatus.NotBuy)
        {
            ShowBuy();
        }
        else if (cacheStatus == CarItemStatus.Owned)
        {
            gw.ShowOwn();
        }
        else if (cacheStatus == CarItemStatus.Equiped)
        {
            gw.ShowEquip();
        }
    }

    /// <summary>
    /// Looks up unit and cost in the table for itemType and passes them to the garage; an unmatched
    /// type sends 0 and 0. Expects gw to have been set by an earlier OnClick or SetButtons call.
    /// </summary>
    public void ShowBuy()
    {
        int unit = 0;
        int cost = 0;
        switch (itemType)
        {
            case CarItemType.CarBody:
                CarItemData ccd = CSVData.instance.carItemData[idx];
                unit = ccd.unit;
                cost = ccd.cost;
                break;
            case CarItemType.Wheel:
                // The wheel, vent and ornament tables are indexed by idx-1, so wheel idx 1 reads
                // tyreData[0]. The body, fire and weapon tables use idx directly.
                TyreData td = CSVData.instance.tyreData[idx-1];
                unit = td.unit;
                cost = td.cost;
                break;
            case CarItemType.Vent:
                RocketData rtd = CSVData.instance.rocketData[idx-1];
                unit = rtd.unit;
                cost = rtd.cost;
                break;
            case CarItemType.Or:
                DecorData dd = CSVData.instance.decorData[idx -1];
                unit = dd.unit;
                cost = dd.cost;
                break;
            case CarItemType.Fire:
                FireData fd = CSVData.instance.fireData[idx];
                unit = fd.unit;
                cost = fd.cost;
                break;
            case CarItemType.Weapon:
                WeaponData wd = CSVData.instance.weaponData[idx];
                unit = wd.unit;
                cost = wd.cost;
                break;
        }
        gw.ShowBuy(unit, cost);
    }

    /// <summary>
    /// state[1] must carry a UILabel, which receives the item name.
    /// </summary>
    public void SetStates( CarItemStatus st)
    {
        int stateID = (int)st;
        boardSprite.spriteName = boardSpriteNames[stateID];
        state[1].GetComponent<UILabel>().text = GetItemName();
        // Cached for SetButtons, which runs the next time this slot is shown as selected.
        cacheStatus = st;
    }

    /// <summary>
    /// Uses the same table and offset choice as ShowBuy, and returns null for a type with no case.
    /// </summary>
    public string GetItemName()
    {
        string name = null;
        switch (itemType)
        {
            case CarItemType.CarBody:
                name = CSVData.instance.carItemData[idx].name;
                break;
            case CarItemType.Wheel:
                name = CSVData.instance.tyreData[idx-1].name;
                break;
            case CarItemType.Vent:
                name = CSVData.instance.rocketData[idx-1].name;
                break;
            case CarItemType.Or:
                name = CSVData.instance.decorData[idx-1].name;
                break;
            case CarItemType.Fire:
                name = CSVData.instance.fireData[idx].name;
                break;
            case CarItemType.Weapon:
                name = CSVData.instance.weaponData[idx].name;
                break;
        }
        return name;
    }

    public void ShowSelected(bool visiable)
    {
        if (selectedSprite == null)
        {
            // Found once by child name, spelled as it stands.
            selectedSprite = transform.FindChild("Selectd").gameObject;
        }

        // Writes active only when the value differs.
        if (selectedSprite.active != visiable)
        {
            selectedSprite.active = visiable;
        }
        // Only a selected slot updates the garage buttons, so SetStates must come first to give it
        // a current status.
        if (visiable)
        {
            SetButtons();
        }
    }


}
