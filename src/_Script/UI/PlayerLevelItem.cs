/*
 * Fills one row of the player level list: the level number and, for levels already reached, the
 * ability text plus a color marking the level as reached or current.
 */
using UnityEngine;

public class PlayerLevelItem : MonoBehaviour
{

    public UILabel levelLabel;
    public UILabel abilityLabel;

    private Color reachedColor = new Color(114 / 255.0f, 201 / 255.0f , 105 / 255.0f , 1); //71c969
    private Color currentColor = new Color(103 / 255.0f , 185 / 255.0f , 253 / 255.0f, 1); //67b9fd
    /// <summary>
    /// lv is zero-based and is shown one higher, so lv 0 reads Lv.1. Rows above the player's level
    /// keep their default text and colors.
    /// </summary>
    public void Init(int lv)
    {
        levelLabel.text = "Lv." + (lv + 1).ToString();
        int playerLv = Singleton<GameDataManager>.Instance.playerData.playerLevel;
        if (lv <= playerLv)
        {
            string s = CSVData.instance.GetPlayerLevelData(lv).content;
            abilityLabel.text = s;
            // The current level also swaps the row's sprite.
            if (lv == playerLv)
            {
                levelLabel.color = currentColor;
                abilityLabel.color = currentColor;
                GetComponent<UISprite>().spriteName = "biankuang1_lan";
            }
            else
            {
                levelLabel.color = reachedColor;
                abilityLabel.color = reachedColor;
            }
        }
    }

}
