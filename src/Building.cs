/*
 * Drives a building placed on a ground slot. Once started, it adds money every three seconds for
 * as long as it exists. Dragging moves it with the pointer, and on release every ground under it
 * is checked. A ground holding a building of equal level leads to a merge: this one levels up and
 * the other is destroyed. A ground holding another building or a box swaps places with this
 * building's old ground. An empty ground simply takes it. After placement or a merge,
 * GameInfo.MoneyEarn is recomputed by summing earnings over every ground in
 * BuildingGroup.GroundList.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Building : MonoBehaviour
{
    /// <summary>
    /// Used directly as an index into SpriteBuildingLv, while earnings look up BuildingLevel + 1.
    /// </summary>
    public int BuildingLevel { get; private set; }

    [SerializeField] Transform ThisTransform = null;
    [SerializeField] Sprite[] SpriteBuildingLv = null;
    [SerializeField] SpriteRenderer SpriteRendererBuilding = null;
    [SerializeField] GameObject CoinEarnPrefab = null; 
    [SerializeField] GameObject FuseLightPrefab = null;

    void Start() 
    {        
        StartCoroutine(EarnMoney());
    }

    void Update()
    {
        SpriteRendererBuilding.sortingOrder = -Mathf.RoundToInt(ThisTransform.position.y);
    }

    public void SetBuilding(int level, Transform parent)
    {
        ThisTransform.SetParent(parent);
        ThisTransform.localPosition = Vector3.zero;
        BuildingLevel = level;
        SpriteRendererBuilding.sprite = SpriteBuildingLv[BuildingLevel];
        // Sums over all grounds. This building is counted when its new parent is one of the
        // GroundList entries.
        SingletonMono<GameInfo>.Instance.MoneyEarn = MathEarn(null);
    }

    void OnMouseDown()
    {    
        if(SingletonMono<PopupManager>.Instance.HasOtherPageShow()) return;
        SingletonMono<BuildingGroup>.Instance.ActiveGroundMask(BuildingLevel, ThisTransform.parent);
    }

    void OnMouseDrag()
    {
        // If a popup opens mid-drag, the building snaps back, its layer is restored and the
        // highlights are cleared.
        if(SingletonMono<PopupManager>.Instance.HasOtherPageShow())
        {
            ThisTransform.DOLocalMove(Vector3.zero, 0.1f);
            SpriteRendererBuilding.sortingLayerName = "Building";
            SingletonMono<BuildingGroup>.Instance.InActiveGroundMask();
            return;
        }
        ThisTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeps x and y from the pointer and forces z to 0 so the sprite stays on the 2D plane.
        ThisTransform.position = Vector3.right * ThisTransform.position.x + Vector3.up * ThisTransform.position.y + Vector3.forward * 0f;
        if(!PlayerPrefsManager.IsFinishTutorial)
        {
            // During the tutorial the position is clamped to x in [-1.5, 5.5] and y in [0.3, 4].
            // For example, dragging to (7, 5) leaves it at (5.5, 4).
            if(ThisTransform.position.x <= -1.5f) ThisTransform.position = Vector3.right * -1.5f + Vector3.up * ThisTransform.position.y + Vector3.forward * 0f;
            if(ThisTransform.position.x >= 5.5f) ThisTransform.position = Vector3.right * 5.5f + Vector3.up * ThisTransform.position.y + Vector3.forward * 0f;  
            if(ThisTransform.position.y >= 4f) ThisTransform.position = Vector3.right * ThisTransform.position.x + Vector3.up * 4f + Vector3.forward * 0f;
            if(ThisTransform.position.y <= 0.3f) ThisTransform.position = Vector3.right * ThisTransform.position.x + Vector3.up * 0.3f + Vector3.forward * 0f;
        }
        SpriteRendererBuilding.sortingLayerName = "Draging";
    }
   
    void OnMouseUp()
    {
        if(SingletonMono<PopupManager>.Instance.HasOtherPageShow()) return;
        SingletonMono<BuildingGroup>.Instance.InActiveGroundMask();
        // Grounds are checked in list order, and each one that contains the position reparents
        // this building. Where squares overlap, the last match in GroundList wins.
        for (int index = 0; index < SingletonMono<BuildingGroup>.Instance.GroundList.Count; index++)
        {
            CheckGround(SingletonMono<BuildingGroup>.Instance.GroundList[index]);
        }
        // Tweens to the origin of whichever ground is now the parent, which may be the old one.
        ThisTransform.DOLocalMove(Vector3.zero, 0.1f);
        SpriteRendererBuilding.sortingLayerName = "Building";
    }

    void CheckGround(Transform ground)
    {
        Vector2 building = ThisTransform.position;
        float xGround = ground.position.x;
        float yGround = ground.position.y;
        // Uses a 4-unit square centred on the ground, open on the low side. For example, a ground
        // at (1, 1) accepts x and y in (-1, 3].
        if(building.x > xGround - 2f && building.x <= xGround + 2f 
        && building.y > yGround - 2f && building.y <= yGround + 2f)
        {
            if(ground.childCount >= 1) CheckGroundChild(ground);
            // Must come after CheckGroundChild, because that call reads ThisTransform.parent as
            // the old ground when swapping or merging.
            ThisTransform.SetParent(ground);
        }
    }

    void CheckGroundChild(Transform ground)
    {
        // Can return this building itself when it is dropped back on its own ground; CheckBuilding
        // then returns early.
        Building building = ground.GetComponentInChildren<Building>();
        Box box = ground.GetComponentInChildren<Box>();
        // A building found on the ground takes priority over a box.
        if(building != null) CheckBuilding(ground, building);
        else if(box != null) MoveBox(box);
    }

    void CheckBuilding(Transform ground, Building building)
    {
        if(ground == ThisTransform.parent) return;
        // Merges only equal levels below Max() - 1, so the merged level never exceeds Max() - 1.
        // Equal levels at that cap fall through to a swap.
        if(building.BuildingLevel == BuildingLevel && BuildingLevel < BuildingManager.Instance.Max() - 1)
        {
            BuildingLevel += 1;
            SpriteRendererBuilding.sprite = SpriteBuildingLv[BuildingLevel];
            // Called after the increment, so experience and unlock checks use the merged level.
            SetPlayerData(building);
            FuseLight Effect = Instantiate(FuseLightPrefab).GetComponent<FuseLight>();
            Effect.transform.position = building.transform.parent.position;
            // The effect appears at, and follows, the ground of the building being destroyed.
            Effect.FollowTransform = building.transform.parent;

            Destroy(building.gameObject);
            ThisTransform.localScale = Vector3.zero;
            // Pops the merged building from zero to 0.9 scale over 0.25 seconds.
            ThisTransform.DOScale(Vector3.one * 0.9f, 0.25f);
            
            if(!PlayerPrefsManager.IsFinishTutorial)
            {
                PopupTutorial.TipsHandStatic[2].SetActive(false);
                SingletonMono<PopupManager>.Instance.ClosePopupTutorial();
            }
        }
        else 
        {
            // Swap: the other building moves to this building's current, still old, ground.
            building.transform.SetParent(ThisTransform.parent);
            building.transform.DOLocalMove(Vector3.zero, 0.1f);
        }
    }

    void SetPlayerData(Building building)
    {
        // Experience is the new level plus twice the prestige. For example, level 4 with prestige
        // 1 gives 6. It flies in after the tutorial and is added directly during it.
        if(PlayerPrefsManager.IsFinishTutorial) SingletonMono<GameInfo>.Instance.DoFlyExp(BuildingLevel + 2 * PlayerSave.GetPrestige(1), ThisTransform.position);
        else SingletonMono<GameInfo>.Instance.Exp += BuildingLevel + 2 * PlayerSave.GetPrestige(1);
        // Passing the merged-away building leaves it out of the total, since it is still under its
        // ground until destruction completes.
        SingletonMono<GameInfo>.Instance.MoneyEarn = MathEarn(building);
        PopupAchievement.AddFuseTimes();
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.FuseBuilding); 
        // The stored maximum is compared with level + 1. For example, merging into level 4 stores
        // 5 when the stored value was below 5.
        if(PlayerSave.GetNowMaxBuildingLevel(1) < BuildingLevel + 1) 
        {
            // Unlock New Building
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewBuilding); 
            SingletonMono<PopupManager>.Instance.ShowPopupNewBuilding(BuildingLevel);
            PlayerSave.SetNowMaxBuildingLevel(1, BuildingLevel + 1);
            SingletonMono<PageClick>.Instance.ChangeShopState(PlayerSave.GetNowMaxBuildingLevel(1) >= 5);
            PopupAchievement.AddDiscoverBuildings();
            PopupAchievement.AddReachBuildingLevel();
            // Shop elements unlock for stored values 5 to 40, except 7, 11 and 31.
            if(5 <= BuildingLevel + 1 && BuildingLevel + 1 <= 40)
            {
                if(BuildingLevel + 1 != 7 && BuildingLevel + 1 != 11 && BuildingLevel + 1 != 31)
                {
                    PopupShop.Instance.UnlockShopElement(BuildingLevel + 1);
                    SingletonMono<PageClick>.Instance.ShowExclamationShop();
                }
            }
        }
    }


    void MoveBox(Box box)
    {
        // The box takes this building's old ground.
        box.transform.SetParent(ThisTransform.parent);
        box.transform.DOLocalMove(Vector3.zero, 0.1f);
    }
  

    /// <summary>
    /// Each counted building adds Earn(level + 1) * (1 + 0.2 * prestige). For example, an Earn of
    /// 10 with prestige 2 adds 14. The building passed in is skipped.
    /// </summary>
    float MathEarn(Building passBuilding)
    {
        float earn = 0f;
        for (int index = 0; index < SingletonMono<BuildingGroup>.Instance.GroundList.Count; index++)
        {
            if(SingletonMono<BuildingGroup>.Instance.GroundList[index].childCount > 0)
            {
                // Only the first Building found under each ground is counted.
                Building building = SingletonMono<BuildingGroup>.Instance.GroundList[index].GetComponentInChildren<Building>();
                if(building != null && building != passBuilding) 
                { 
                    earn += BuildingManager.Instance.Earn(building.BuildingLevel + 1)
                         +  BuildingManager.Instance.Earn(building.BuildingLevel + 1) * 0.2f * PlayerSave.GetPrestige(1);
                }
            }
        }
        return earn;
    }

    IEnumerator EarnMoney()
    {
        float totalGet = 0f;

        while(true)
        {
            yield return new WaitForSeconds(3f);
            // Three seconds' worth of earnings, doubled while double-money time remains. The next
            // line adds 0.2 per prestige point. For example, Earn 5, doubled, with prestige 1
            // gives 30 + 6 = 36.
            totalGet = 3f * BuildingManager.Instance.Earn(BuildingLevel + 1) * (PlayerSave.GetDoubleMoneyTime() > 0 ? 2 : 1);
            totalGet += totalGet * 0.2f * PlayerSave.GetPrestige(1);
            SingletonMono<GameInfo>.Instance.Money += totalGet;
            Instantiate(CoinEarnPrefab).GetComponent<CoinEarn>().SetCoinEarn(UIPosition.WorldToUI(SingletonMono<GameSystem>.Instance.CanvasRectTransform, ThisTransform.position), totalGet);  
        }
    }

    public void IAPUpgradeBuilding()
    {
        // Sets the level to the current minimum regardless of the present level, then refreshes
        // the sprite to match.
        BuildingLevel = PlayerSave.GetNowMinBuildingLevel(1);
        SpriteRendererBuilding.sprite = SpriteBuildingLv[BuildingLevel];
    }
}
