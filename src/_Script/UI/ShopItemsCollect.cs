/*
 * Refreshes every slot of one car-part tab. For its itemType, it reads the equipped ID from player
 * data, the previewed ID from UIScene and the bought flags. It then gives each ShopItem a status
 * and marks the previewed one as selected. Calling ShowSelected after SetStates lets the selected
 * slot update the garage buttons from its fresh status.
 */
using UnityEngine;

public class ShopItemsCollect : MonoBehaviour
{
    public ShopItem[] carItems;
    public CarItemType itemType;

    private GarageWin gw = null;

    public void ShowItem()
    {
        if (gw == null)
        {
            WindowBase wb = Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin);
            gw = (GarageWin)wb;
        }

        int currentItemIdx = 0;
        int selectItemIdx = 0;
        // Stays null for a type with no case.
        bool[] haveBought = null;
        PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
        switch(itemType)
        {
            case CarItemType.CarBody:
                currentItemIdx = pd.carID;
                selectItemIdx = Singleton<UIScene>.Instance.currentCarID;
                haveBought = pd.hasBoughtCar;
                break;
            case CarItemType.Or:
                currentItemIdx = pd.orID;
                selectItemIdx = Singleton<UIScene>.Instance.currentOrID;
                haveBought = pd.hasBoughtOrnament;
                break;
            case CarItemType.Wheel:
                currentItemIdx = pd.wheelID;
                selectItemIdx = Singleton<UIScene>.Instance.currentWheelID;
                haveBought = pd.hasBoughtWheel;
                break;
            case CarItemType.Vent:
                currentItemIdx = pd.ventID;
                selectItemIdx = Singleton<UIScene>.Instance.currentVentID;
                haveBought = pd.hasBoughtVent;
                break;
            case CarItemType.Fire:
                currentItemIdx = pd.fireID;
                selectItemIdx = Singleton<UIScene>.Instance.currentFireID;
                haveBought = pd.hasBoughtFire;
                break;
            case CarItemType.Weapon:
                currentItemIdx = pd.weaponID;
                selectItemIdx = Singleton<UIScene>.Instance.currentWeaponID;
                haveBought = pd.hasBoughtWeapon;
                break;
        }

        for(int i = 0,length = carItems.Length;i < length;i++)
        {
            int idx = carItems[i].idx;
            // Flags are indexed by the slot's idx, not its position in carItems, so the array must
            // cover every idx.
            if (haveBought[idx] == true)
            {
                // A bought slot is Equiped when it is the player's current part and Owned
                // otherwise; unbought slots are NotBuy. For example, with weaponID 2 and a
                // previewed, bought weapon 3, slot 2 is Equiped and slot 3 is Owned and selected,
                // so the garage gets ShowOwn.
                if (currentItemIdx == idx)
                {
                    carItems[i].SetStates(CarItemStatus.Equiped);
                }
                else
                {
                    carItems[i].SetStates(CarItemStatus.Owned);
                }
            }
            else
            {
                carItems[i].SetStates(CarItemStatus.NotBuy);
            }
            if (idx == selectItemIdx)
            {
                carItems[i].ShowSelected(true);
            }
            else
            {
                carItems[i].ShowSelected(false);
            }
        }

    }
}
