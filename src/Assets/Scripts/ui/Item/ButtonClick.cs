/*
 * Plays a click sound picked by bt when NGUI sends OnClick to the button; None stays silent.
 */
using UnityEngine;


/// <summary>
/// click UI Button with sfx
/// </summary>
public class ButtonClick : MonoBehaviour {
    /// <summary>
    /// Set per button in the inspector; Normal, the default, plays the standard click sound.
    /// </summary>
    public BT_Type bt = BT_Type.Normal;

    public enum BT_Type
    {
        None, Normal, Garage, Tab, Equip, Reward
    }

    /// <summary>
    /// Each type maps to one AudioManager call; values outside the enum fall to default and play
    /// nothing.
    /// </summary>
    void OnClick()
    {
        switch (bt)
        {
            case BT_Type.None:
                break;
            case BT_Type.Normal:
                Singleton<AudioManager>.Instance.ButtonClick();
                break;
            case BT_Type.Garage:
                Singleton<AudioManager>.Instance.UI_ChangeToGarage();
                break;
            case BT_Type.Tab:
                Singleton<AudioManager>.Instance.UI_Tab();
                break;
            case BT_Type.Equip:
                Singleton<AudioManager>.Instance.Equip();
                break;
            case BT_Type.Reward:
                Singleton<AudioManager>.Instance.Reward();
                break;
            default:
                break;
        }
    }
}
