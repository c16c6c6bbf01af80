/*
 * Represents a crate sitting on a ground slot that turns into a building when opened. After
 * spawning it plays a drop sound after a short delay, and during the tutorial it also blocks
 * clicks until the drop has played, then advances the tutorial popup. SetBox must be called first:
 * it parents the box to a ground slot, picks its sprite and sets SpawnLevel, which is never below
 * the current minimum building level. A click on a Common box opens it in place: it creates a
 * Building at SpawnLevel on the same ground and destroys the box. Other box types are handed to
 * the slot popup instead.
 */
using UnityEngine;
using System.Collections;

public class Box : MonoBehaviour
{   
    public BoxType ThisBoxType;
    public int SpawnLevel { get; private set; }

    [SerializeField] Transform ThisTransform = null;
    [SerializeField] Sprite[] SpriteBox = null;
    [SerializeField] SpriteRenderer SpriteRendererBox = null;
    [SerializeField] GameObject BuildingPrefab = null;
    [SerializeField] GameObject ParticleOpenBox = null;
    [SerializeField] Collider2D Collider2DBox = null;
    [SerializeField] Animator AnimatorBox = null;

    void Start() 
    {
        StartCoroutine(PlayDropSound());
        if(!PlayerPrefsManager.IsFinishTutorial) StartCoroutine(WaitDropToShowTutorial());
    }

    IEnumerator PlayDropSound()
    {
        // Waits a sixth of a second before the drop sound plays.
        yield return new WaitForSeconds(0.16666667f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.BoxDrop); 
    }

    IEnumerator WaitDropToShowTutorial()
    {
        // The collider stays off for 0.85 seconds, so the box cannot be clicked before the
        // tutorial popup appears.
        Collider2DBox.enabled = false;
        yield return new WaitForSeconds(0.85f);
        Collider2DBox.enabled = true;
        // Checked again because the tutorial may have finished during the wait.
        if(!PlayerPrefsManager.IsFinishTutorial)
        {
            if(PopupTutorial.Step == 1) SingletonMono<PopupManager>.Instance.ShowPopupTutorial(2);
            else if(PopupTutorial.Step == 2) SingletonMono<PopupManager>.Instance.ShowPopupTutorial(3);
        }
    }
    void Update() 
    {
        // Reads the first clip playing on animator layer 0, so a clip must be playing there. While
        // "DropDown" plays, the box draws on the "Draging" layer above the buildings.
        SpriteRendererBox.sortingLayerName = AnimatorBox.GetCurrentAnimatorClipInfo(0)[0].clip.name == "DropDown" ? "Draging" : "Building";
        // A lower object draws in front. For example, y = 2.6 gives order -3 and y = -1.2 gives
        // order -1.
        SpriteRendererBox.sortingOrder = -Mathf.RoundToInt(ThisTransform.position.y);
    }

    public void SetBox(BoxType boxType, Transform parent)
    {
        SetBox(boxType, 0, parent);    
    }

    public void SetBox(BoxType boxType, int spawnLevel, Transform parent)
    {
        ThisTransform.SetParent(parent);
        ThisTransform.localPosition = Vector3.zero;
        ThisBoxType = boxType;
        // The sprite array is indexed by the enum value, so the order of SpriteBox must match
        // BoxType.
        SpriteRendererBox.sprite = SpriteBox[(int)ThisBoxType];
        SpawnLevel = spawnLevel;
        // Raises the level to the floor. For example, a requested level 0 with a current minimum
        // of 3 becomes 3.
        if(SpawnLevel < PlayerSave.GetNowMinBuildingLevel(1)) SpawnLevel = PlayerSave.GetNowMinBuildingLevel(1) ;
    }

    public void IAPUpgradeLevel()
    {
        // Unlike SetBox, this assigns without comparing, so a SpawnLevel above the minimum is
        // replaced too.
        SpawnLevel = PlayerSave.GetNowMinBuildingLevel(1);
    }

    void OnMouseDown()
    {
        if(SingletonMono<PopupManager>.Instance.HasOtherPageShow()) return;
        // Counted before the type check, so every accepted click counts, whatever the box type.
        PopupAchievement.AddOpenBoxes();
        if(ThisBoxType == BoxType.Common) CommonDo();
        else SingletonMono<PopupManager>.Instance.ShowPopupSlotBox(ThisBoxType, ThisTransform.parent, gameObject);
    }

    public void TutorialCommonDo() // Tutorial
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
        GameObject Building = Instantiate(BuildingPrefab);
        Building.GetComponent<Building>().SetBuilding(SpawnLevel, ThisTransform.parent);
        Instantiate(ParticleOpenBox, ThisTransform.position, Quaternion.Euler(-90f, 0, 0));

        if(!PlayerPrefsManager.IsFinishTutorial && PopupTutorial.Step == 2)
        {
            // Clones this box onto GroundList[2] so tutorial step 2 gets a second box. GroundList
            // needs at least three entries.
            GameObject Box = Instantiate(this.gameObject);
            Box.GetComponent<Box>().SetBox(BoxType.Common, 0, SingletonMono<BuildingGroup>.Instance.GroundList[2]);
        }
        else if(!PlayerPrefsManager.IsFinishTutorial && PopupTutorial.Step == 3)
        {
            SingletonMono<PopupManager>.Instance.ShowPopupTutorial(4);
        }
        Destroy(gameObject);
    }

    void CommonDo()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
        GameObject Building = Instantiate(BuildingPrefab);
        Building.GetComponent<Building>().SetBuilding(SpawnLevel, ThisTransform.parent);
        Instantiate(ParticleOpenBox, ThisTransform.position, Quaternion.Euler(-90f, 0, 0));
        Destroy(gameObject);
    }
}
