/*
 * Holds the player's level, exp, money and earnings. Every setter saves the value through
 * PlayerSave and updates its HUD text. Setting Exp can raise the level several times in a row;
 * each level-up adds a place below level 41 and notifies achievements and the shop. DoFlyExp
 * delays adding exp until a fly animation has reached the HUD.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家等級、經驗、金錢、收益: 每次設定都寫入存檔並更新 HUD。
/// </summary>
public class GameInfo : SingletonMono<GameInfo>
{
    [SerializeField] Text TextLevel;
    [SerializeField] Text TextExp;
    [SerializeField] Text TextMoney;
    [SerializeField] Text TextMoneyEarn;
    [SerializeField] RectTransform RectTransformFlyExp;

    LevelData[] LevelTable;

    int level;
    public int Level
    {
        get { return level; }
        set
        {
            level = value;
            // The Level setter also refreshes the exp text, because the exp needed depends on the
            // level.
            PlayerSave.SetLevel(1, level);
            TextLevel.text = level.ToString();
            ShowExp();
        }
    }

    int exp;
    public int Exp
    {
        get { return exp; }
        set
        {
            exp = value;
            // 經驗滿了就升級，多的留到下一級
            while (exp >= NeedExp())
            {
                exp -= NeedExp();
                Level = level + 1;
                // New places are only added for levels up to 40; later levels still notify
                // achievements and the shop.
                if (level <= 40) SingletonMono<BuildingGroup>.Instance.LevelUpAddPlace(level);
                PopupAchievement.AddReachLevel();
                PopupShop.Instance.UnLockBuildingBuy(level);
            }
            PlayerSave.SetExp(1, exp);
            ShowExp();
        }
    }

    float money;
    public float Money
    {
        get { return money; }
        set
        {
            money = value;
            PlayerSave.SetMoney(1, money);
            TextMoney.text = GameSystem.ToUnitString(money);
        }
    }

    float moneyEarn;
    public float MoneyEarn
    {
        get { return moneyEarn; }
        set
        {
            moneyEarn = value;
            PlayerSave.SetMoneyEarn(1, moneyEarn);
            TextMoneyEarn.text = GameSystem.ToUnitString(moneyEarn);
        }
    }

    // 這一級升級所需經驗 (超過表格的等級用最後一級)
    int NeedExp()
    {
        // The level table is loaded once, on first use.
        if (LevelTable == null) LevelTable = JsonUtility.FromJson<AllLevelData>(Resources.Load<TextAsset>("LevelData").text).LevelData;
        // The level is clamped to the table's size, so with 50 rows, level 60 uses the last row. A
        // level of 0 gives index -1 and throws.
        return LevelTable[(level > LevelTable.Length ? LevelTable.Length : level) - 1].Exp;
    }

    void ShowExp()
    {
        TextExp.text = exp + "/" + NeedExp();
    }

    // 經驗圖示從世界座標飛到 HUD，到了才加經驗
    public void DoFlyExp(int exp, Vector3 worldPosition)
    {
        StartCoroutine(FlyExp(exp, worldPosition));
    }

    IEnumerator FlyExp(int addExp, Vector3 worldPosition)
    {
        // The icon starts at the world point converted to canvas coordinates.
        RectTransformFlyExp.anchoredPosition = UIPosition.WorldToUI(SingletonMono<GameSystem>.Instance.CanvasRectTransform, worldPosition);
        RectTransformFlyExp.DOMove(TextExp.transform.position, 0.4f);
        // The tween takes 0.4 s and the wait is 0.5 s, so the icon arrives before the exp is
        // added; it is then moved off screen to x 10000.
        yield return new WaitForSeconds(0.5f);
        Exp += addExp;
        RectTransformFlyExp.anchoredPosition = Vector2.right * 10000f;
    }
}
