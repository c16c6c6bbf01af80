/*
 * Owns the ground slots, as a singleton, and everything placed on them. Start rebuilds the grounds
 * from the saved plane state, fills saved-empty grounds with boxes based on time since the game
 * closed, and sizes the camera and positions the group by player level capped at 40.
 * DoSetPlaneState writes each ground's content in GroundList order, and RecoverObejct reads it
 * back by the same index, so that order must stay stable. Buildings use GroundList and the mask
 * methods while dragging. LevelUpAddPlace adds a ground, Prestige resets to six empty grounds, and
 * resuming from pause fills empty grounds based on the pause length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BuildingGroup : SingletonMono<BuildingGroup>
{ 
    [SerializeField] Transform ThisTransform = null;
    [SerializeField] Camera MainCamera = null;
    [SerializeField] GameObject GroundPrefab = null;
    [SerializeField] GameObject BoxPrefab = null;
    [SerializeField] GameObject BuildingPrefab = null;

    /// <summary>
    /// Each entry is child 0 of a ground instance, the transform that boxes and buildings are
    /// parented to. GroundScriptList holds that instance's Ground component at the same index.
    /// </summary>
    public List<Transform> GroundList = new List<Transform>();
    List<Ground> GroundScriptList = new List<Ground>();

    /// <summary>
    /// Counts resumes. SpawnBoxToEmpty acts only once this is above zero, so the call from Start
    /// spawns nothing.
    /// </summary>
    int FocusTimes;

    System.DateTime PauseTime = System.DateTime.Now;

    void Start() 
    {
        RecoverObejct();
        MainCamera.orthographicSize = PlaceManager.Instance.CameraSize(PlayerSave.GetLevel(1) > 40 ? 40 : PlayerSave.GetLevel(1));
        ThisTransform.localPosition = PlaceManager.Instance.Pos(PlayerSave.GetLevel(1) > 40 ? 40 : PlayerSave.GetLevel(1));
        SpawnBoxToEmpty();
        PlayerPrefsManager.IsRecoverLand = true;
    }

    void RecoverObejct()
    {
        int closeSeconds = (int)new System.TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerSave.GetCloseTime().Ticks).TotalSeconds;
        // One box is due per 10 seconds closed. For example, 45 seconds gives 4.
        int value = closeSeconds / 10;
        
        GameObject ground = null;
        Vector2[] defaultPlace = PlaceManager.Instance.GetDefaultPlace();
        // Five plus the capped level. Level 1 gives 6 grounds and level 40 gives 45.
        int count = 6 + (PlayerSave.GetLevel(1) > 40 ? 40 : PlayerSave.GetLevel(1)) - 1;
        for (int index = 0; index < count; index++)
        {
            ground = Instantiate(GroundPrefab);
            // Replaces the "(Clone)" suffix with the index, so each ground gets a distinct name.
            ground.name = ground.name.Replace("(Clone)", index+"");
            GroundList.Add(ground.transform.GetChild(0));
            GroundScriptList.Add(ground.GetComponent<Ground>());
            // The first six use the default places. Later grounds use GetVector2(index - 4), which
            // matches LevelUpAddPlace: the ground added at level L lands at index L + 4 and uses
            // GetVector2(L).
            if(index < 6) 
            {
                ground.transform.SetParent(this.transform);
                ground.transform.localPosition = defaultPlace[index];
            }
            else  GroundPosition(ground, index - 4);
            // Contents are restored only when the save has an entry for this index and the
            // tutorial is finished; otherwise the ground stays empty.
            if(PlayerSave.GetPlaneState(1).Count > index && PlayerPrefsManager.IsFinishTutorial)
            {
                // Only grounds saved as empty are filled, in list order, until the due count runs
                // out.
                if(PlayerSave.GetPlaneState(1)[index].ObjectType == (int)ObjectType.Empty && value > 0)
                {
                    // Gift boxes have a 3% chance once the max building level reaches 5.
                    if(PlayerSave.GetNowMaxBuildingLevel(1) >= 5 && Random.Range(0, 100) < 3)
                    {
                        CloneBox(ground.transform.GetChild(0), (int)BoxType.NormalGift, PlayerSave.GetNowMinBuildingLevel(1));
                    }
                    else
                    {
                        CloneBox(ground.transform.GetChild(0), (int)BoxType.Common, PlayerSave.GetNowMinBuildingLevel(1));
                    }
                    // One due box is used per filled ground.
                    value--;
                }
                else if(PlayerSave.GetPlaneState(1)[index].ObjectType == (int)ObjectType.Box) CloneBox(ground.transform.GetChild(0), PlayerSave.GetPlaneState(1)[index].BoxType, PlayerSave.GetPlaneState(1)[index].Level);
                else if(PlayerSave.GetPlaneState(1)[index].ObjectType == (int)ObjectType.Building) CloneBuilding(ground.transform.GetChild(0), PlayerSave.GetPlaneState(1)[index].Level);
            }
        }
    }

    void GroundPosition(GameObject ground, int index)
    {
        ground.transform.SetParent(this.transform);
        ground.transform.localPosition = PlaceManager.Instance.GetVector2(index);
    }

    void CloneBox(Transform ground, int type, int level)
    {
        GameObject box = Instantiate(BoxPrefab);
        // SetBox raises the level to the current minimum if needed.
        box.GetComponent<Box>().SetBox((BoxType)type, level, ground);
    }

    void CloneBuilding(Transform ground, int level)
    {
        GameObject building = Instantiate(BuildingPrefab);
        building.GetComponent<Building>().SetBuilding(level, ground);
    }

    public void DoSetPlaneState()
    {
        List<PlaneState> planeStateList = new List<PlaneState>();
        PlaneState planeState;
        planeState = new PlaneState();

        for (int index = 0; index < GroundList.Count; index++)
        {
            
            // An empty ground records only ObjectType, so Level and BoxType keep their defaults.
            if(GroundList[index].childCount <= 0) planeState.ObjectType = (int)ObjectType.Empty;
            else
            {
                // Only the first child is inspected, and a box is checked before a building.
                Building building =  GroundList[index].GetChild(0).GetComponent<Building>();
                Box box = GroundList[index].GetChild(0).GetComponent<Box>();
                if(box != null)
                {
                    planeState.ObjectType = (int)ObjectType.Box;
                    planeState.BoxType = (int)box.ThisBoxType;
                    planeState.Level = box.SpawnLevel;
                }
                else if(building != null)
                {
                    planeState.ObjectType = (int)ObjectType.Building;
                    planeState.Level = building.BuildingLevel;
                }
            }
            planeStateList.Add(planeState);
            // A fresh instance for each ground stops fields set for one ground from carrying into
            // the next entry.
            planeState = new PlaneState();
        }
        PlayerSave.SetPlaneStatge(1, planeStateList);
    }

    public void ActiveGroundMask(int level, Transform parent)
    {
        Building building = null;
        for (int index = 0; index < GroundScriptList.Count; index++)
        {
            // Skips the dragged building's own ground by comparing against each ground's child 0.
            if(parent != GroundScriptList[index].transform.GetChild(0))
            {
                building = GroundScriptList[index].transform.GetChild(0).GetComponentInChildren<Building>();
                if(building != null)
                {
                    // Highlights every other ground holding a building of the same level, marking
                    // the possible merge targets.
                    if(building.BuildingLevel == level) GroundScriptList[index].SetActiveMask(true);
                }
            }
        }
    }

    public void InActiveGroundMask()
    {
        for (int index = 0; index < GroundScriptList.Count; index++)
        {
            GroundScriptList[index].SetActiveMask(false);
        }
    }

    public void LevelUpAddPlace(int level)
    {
        GameObject ground = Instantiate(GroundPrefab);
        ground.name = ground.name.Replace("(Clone)", (GroundList.Count)+"");
        GroundList.Add(ground.transform.GetChild(0));
        GroundScriptList.Add(ground.GetComponent<Ground>());
        GroundPosition(ground, level);

        // Tweens the camera size and the group position over 0.5 seconds, only when they differ
        // from the target.
        if(PlaceManager.Instance.CameraSize(level) != MainCamera.orthographicSize) MainCamera.DOOrthoSize(PlaceManager.Instance.CameraSize(level), 0.5f);
        if(PlaceManager.Instance.Pos(level) != (Vector2)this.transform.position) ThisTransform.DOMove(PlaceManager.Instance.Pos(level), 0.5f);

        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewGround); 
        SingletonMono<PopupManager>.Instance.ShowPopupNewLand();
    }

    public void Prestige()
    {
        MainCamera.orthographicSize = PlaceManager.Instance.CameraSize(1);
        ThisTransform.localPosition = PlaceManager.Instance.Pos(1);

        for (int index = 0; index < GroundList.Count; index++)
        {
            // Destroys each ground's root, the parent of the stored child, along with any box or
            // building on it.
            Destroy(GroundList[index].parent.gameObject);
        }
        
        GroundList.Clear();
        GroundScriptList.Clear();

        GameObject ground = null;
        Vector2[] defaultPlace = PlaceManager.Instance.GetDefaultPlace();
        for (int index = 0; index < 6; index++)
        {
            ground = Instantiate(GroundPrefab);
            ground.name = ground.name.Replace("(Clone)", index+"");
            GroundList.Add(ground.transform.GetChild(0));
            GroundScriptList.Add(ground.GetComponent<Ground>());
       
            ground.transform.SetParent(this.transform);
            // Rebuilds only the six default grounds, all empty.
            ground.transform.localPosition = defaultPlace[index];
        }
    }

    void OnApplicationPause(bool pause) 
    {
        if(pause)
        {
            // Records the unbiased time at pause for SpawnBoxToEmpty.
            PauseTime = UnbiasedTime.Instance.Now();
        }
        else
        {
            StartCoroutine(WaitUnbiasedTime());
            // Incremented immediately, before the delayed spawn runs, so the first resume already
            // passes the FocusTimes check.
            FocusTimes++;
        }
    }

    IEnumerator WaitUnbiasedTime()
    {
        yield return new WaitForSeconds(0.1f);
        SpawnBoxToEmpty();
    }

    void SpawnBoxToEmpty()
    {
        if(!PlayerPrefsManager.IsFinishTutorial) return;
        if(FocusTimes > 0)
        {
            int closeSeconds = (int)new System.TimeSpan(UnbiasedTime.Instance.Now().Ticks - PauseTime.Ticks).TotalSeconds;
            // One box is due per spawn interval of pause. For example, an interval of 30 and 100
            // seconds paused gives 3.
            int value = closeSeconds / (int)PlayerSave.GetSpawnBoxTime(1);
            
            for (int index = 0; index < GroundList.Count; index++)
            {
                if(GroundList[index].childCount <= 0 && value > 0) 
                {
                    // Uses the same 3% gift rule as RecoverObejct.
                    if(PlayerSave.GetNowMaxBuildingLevel(1) >= 5 && Random.Range(0, 100) < 3)
                    {
                        CloneBox(GroundList[index], (int)BoxType.NormalGift, PlayerSave.GetNowMinBuildingLevel(1));
                    }
                    else
                    {
                        CloneBox(GroundList[index], (int)BoxType.Common, PlayerSave.GetNowMinBuildingLevel(1));
                    }
                    value--;
                    // Stops once all due boxes are placed; any due boxes beyond the number of
                    // empty grounds are dropped.
                    if(value <= 0) break;
                }
            }
        }
    }
}
