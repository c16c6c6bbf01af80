/*
 * Shows an in-app purchase page with two upgrades: raising the minimum building level of boxes,
 * and cutting the box spawn time by one. Each buy button calls the purchaser with a product level
 * derived from saved values. A success callback then updates the save, and the matching Check
 * method redraws its row. A row is hidden off-screen once its cap is reached: a displayed level of
 * 10, or a spawn time of 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 升級方塊和給的次數等等
/// </summary>
public class PopupUpgradeBox : Popup
{
    [SerializeField]
    GameObject ButtonBuy1;

    [SerializeField]
    RectTransform RectTransformButtonBuy1;

    [SerializeField]
    GameObject ButtonBuy2;

    [SerializeField]
    RectTransform RectTransformButtonBuy2;

    [SerializeField]
    GameObject ButtonClose;



    [SerializeField]
    Text TextTitle1;

    [SerializeField]
    Text TextFrom1;

    [SerializeField]
    Text TextTo1;

    [SerializeField]
    RectTransform RectTransformArrow1;

    [SerializeField]
    Text TextPrice1;


    [SerializeField]
    Text TextTitle2;

    [SerializeField]
    Text TextFrom2;

    [SerializeField]
    Text TextTo2;

    [SerializeField]
    Text TextPrice2;

    [SerializeField]
    RectTransform RectTransformArrow2;

    void Start()
    {
        EventTriggerListener.Get(ButtonBuy1).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonBuy2).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonClose).onClick += OnClickEvent;
    }

    /// <summary>
    /// 顯示升級方塊頁面
    /// </summary>
    public void ShowUpgradeBox()
    {
        MoveInScreen();
        CheckBoxLevel();
        CheckSpawnTime();
    }

    // 按下按鈕事件
    void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonBuy1))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The product level is min minus prestige plus one. For example, min 6 and prestige 2
            // buy level 5, matching the "box5" price shown by CheckBoxLevel.
            SingletonMono<GameIAP.Purchaser>.Instance.BuyUpgradeBuilding(PlayerSave.GetNowMinBuildingLevel(Page.Private) - PlayerSave.GetPrestige(Page.Private) + 1,
                AfterBuyDo: () =>
                {
                    UpgradeBoxLevel();  // 升級
                });
        }
        else if (gameObjectClick.Equals(ButtonBuy2))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Spawn time 10 buys product 1 and spawn time 2 buys product 9, matching the "speed"
            // price label.
            SingletonMono<GameIAP.Purchaser>.Instance.BuySpawnTime(10 - (int)PlayerSave.GetSpawnBoxTime(Page.Private) + 1,
                AfterBuyDo: () =>
                {
                    UpgreadSpawnTime(); // 升級
                });
        }
        else if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
        }
    }

    // 購買後  升級所有方塊
    void UpgradeBoxLevel()
    {
        // 最低方塊等級 +1
        PlayerSave.SetNowMinBuildingLevel(Page.Private, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 1);
        // 如過最大方塊等級 小於等於 最低方塊等級+1
        if (PlayerSave.GetNowMaxBuildingLevel(Page.Private) <= PlayerSave.GetNowMinBuildingLevel(Page.Private) + 1)
        {
            // 設定最大方塊等級 為  最低方塊等級+1
            PlayerSave.SetNowMaxBuildingLevel(Page.Private, PlayerSave.GetNowMinBuildingLevel(Page.Private) + 1);
            // 依 最大方塊等級  改變是否可解圖
            SingletonMono<PageClick>.Instance.ChangeShopState(PlayerSave.GetNowMaxBuildingLevel(Page.Private) >= 5);
        }

        // 逐一升級地上的 方塊 和 建築物
        for (int i = 0; i < SingletonMono<BuildingGroup>.Instance.GroundList.Count; i++)
        {
            // Each ground slot may hold a building, a box, both or neither; null results are
            // skipped.
            Building tempBuilding = SingletonMono<BuildingGroup>.Instance.GroundList[i].GetComponentInChildren<Building>();
            Box tempBox = SingletonMono<BuildingGroup>.Instance.GroundList[i].GetComponentInChildren<Box>();
            // Compares against the raised minimum, so only pieces below the new floor are
            // upgraded.
            if (tempBuilding != null && tempBuilding.BuildingLevel < PlayerSave.GetNowMinBuildingLevel(Page.Private))
            {
                tempBuilding.IAPUpgradeBuilding();
            }
            if (tempBox != null && tempBox.SpawnLevel < PlayerSave.GetNowMinBuildingLevel(Page.Private))
            {
                tempBox.IAPUpgradeLevel();
            }
        }
        // Redraws the row so the next purchase shows the new from/to levels and price, or hides
        // the row at the cap.
        CheckBoxLevel();
    }

    // 購買後  升級生產方塊的時間
    void UpgreadSpawnTime()
    {
        // One purchase lowers the saved spawn time by exactly 1.
        PlayerSave.SetSpawnBoxTime(Page.Private, PlayerSave.GetSpawnBoxTime(Page.Private) - 1);
        CheckSpawnTime();
    }

    // 檢查 升建方塊等級的頁面
    void CheckBoxLevel()
    {
        // The title number is empty while the saved min is 0; otherwise it shows min minus
        // prestige plus one.
        string strFrom = PlayerSave.GetNowMinBuildingLevel(Page.Private) > 0 ? (PlayerSave.GetNowMinBuildingLevel(Page.Private) - PlayerSave.GetPrestige(Page.Private) + 1).ToString() : string.Empty;
        TextTitle1.text = string.Format(Singleton<LocaliztionManager>.Instance.LocaliztionText(1200016), strFrom);
        // At a displayed level of 10 or more, the buy button and the arrow are parked at x = 10000
        // and the texts are blanked.
        if (PlayerSave.GetNowMinBuildingLevel(Page.Private) - PlayerSave.GetPrestige(Page.Private) + 1 >= 10)
        {
            RectTransformButtonBuy1.anchoredPosition = Vector2.right * 10000;
            RectTransformArrow1.anchoredPosition = Vector2.right * 10000;
            TextFrom1.text = string.Empty;
            TextTo1.text = string.Empty;
            TextPrice1.text = string.Empty;
        }
        else
        {
            TextFrom1.text = string.Format(Singleton<LocaliztionManager>.Instance.LocaliztionText(1200018),(PlayerSave.GetNowMinBuildingLevel(Page.Private) - PlayerSave.GetPrestige(Page.Private) + 1).ToString());
            TextTo1.text = string.Format(Singleton<LocaliztionManager>.Instance.LocaliztionText(1200018), (PlayerSave.GetNowMinBuildingLevel(Page.Private) - PlayerSave.GetPrestige(Page.Private) + 2).ToString());

            // The product id is "box" followed by the displayed level; for example, min 3 with
            // prestige 0 gives "box4".
            TextPrice1.text = SingletonMono<GameIAP.Purchaser>.Instance.ProductPrice("box" + (PlayerSave.GetNowMinBuildingLevel(Page.Private) - PlayerSave.GetPrestige(Page.Private) + 1));
        }
    }

    // 檢查 升級生產方塊時間的頁面
    void CheckSpawnTime()
    {
        // The title number is empty once the spawn time is 10 or more; a time of 8 shows 3.
        string strFrom = 10 - PlayerSave.GetSpawnBoxTime(Page.Private) > 0 ? (11 - PlayerSave.GetSpawnBoxTime(Page.Private)).ToString() : string.Empty;
        TextTitle2.text = string.Format(Singleton<LocaliztionManager>.Instance.LocaliztionText(1200017), strFrom);
        // A spawn time of 1 or less hides the buy button, so the time is never bought below 1 from
        // this page.
        if (PlayerSave.GetSpawnBoxTime(Page.Private) <= 1)
        {
            RectTransformButtonBuy2.anchoredPosition = Vector2.right * 10000;
            RectTransformArrow2.anchoredPosition = Vector2.right * 10000;
            TextFrom2.text = string.Empty;
            TextTo2.text = string.Empty;
            TextPrice2.text = string.Empty;
        }
        else
        {
            TextFrom2.text = string.Format(Singleton<LocaliztionManager>.Instance.LocaliztionText(1200019), PlayerSave.GetSpawnBoxTime(Page.Private).ToString());
            TextTo2.text = string.Format(Singleton<LocaliztionManager>.Instance.LocaliztionText(1200019), (PlayerSave.GetSpawnBoxTime(Page.Private) - 1).ToString());
            // The product id is "speed" followed by 11 minus the spawn time; for example, a time
            // of 8 gives "speed3".
            TextPrice2.text = SingletonMono<GameIAP.Purchaser>.Instance.ProductPrice("speed" + (11 - PlayerSave.GetSpawnBoxTime(Page.Private)));
        }
    }
}
