/*
 * Drives a five-step tutorial overlay. ShowTutorial lays out the mask, the tap area, the text and
 * a hint hand for the given step. Taps on the tap area or on the Next button move the game
 * forward: they spawn the first box, open a tutorial box, or finish the tutorial. Each exit calls
 * ResetPopup to park every panel far off-screen. The current step is static so other code can read
 * it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PopupTutorial : Popup
{
    [SerializeField]
    Sprite SpriteTutorialBack;

    [SerializeField]
    Sprite SpriteTutorialBack1;

    [SerializeField]
    Sprite SpriteTutorialBack2;

    [SerializeField]
    Sprite SpriteTutorialBack3;

    [SerializeField]
    Image ImageTutorialBack;

    [SerializeField]
    RectTransform RectTransformTutorialBack;

    [SerializeField]
    RectTransform RectTransformStackBack;

    [SerializeField]
    RectTransform RectTransformButtonNext;

    [SerializeField]
    GameObject ButtonNext;

    [SerializeField]
    Text TextTutorial;

    [SerializeField]
    GameObject BoxPrefab;

    [SerializeField]
    GameObject TopCenter;

    [SerializeField]
    GameObject BottomLeft;

    [SerializeField]
    GameObject BottomCenter;

    [SerializeField]
    GameObject BottomRight;

    [SerializeField]
    GameObject GameObjectSpawnBox;

    [SerializeField]
    RectTransform RectTransformDown;

    [SerializeField]
    GameObject GameObjectDown;

    [SerializeField]
    RectTransform RectTransformPopupBack;

    [SerializeField]
    GameObject[] TipsHand;

    [SerializeField]
    RectTransform RectTransformTipsHand4;

    /// <summary>
    /// Static copy of TipsHand made in Start, so other objects can switch the hint hands; it stays
    /// null until Start runs.
    /// </summary>
    public static GameObject[] TipsHandStatic;

    /// <summary>
    /// Only ShowTutorial changes it; the tap and click handlers read it to decide what the input
    /// does.
    /// </summary>
    public static int Step { get; private set; }

    float Proportion;

    void Start ()
    {
        EventTriggerListener.Get(GameObjectDown).onDown += OnDownEvent;
        EventTriggerListener.Get(ButtonNext).onClick += OnClickEvent;
        TipsHandStatic = TipsHand;
    }

    /// <summary>
    /// 秀出 教學彈窗
    /// </summary>
    /// <param name="step"> 第幾步  </param>
    public void ShowTutorial(int step)
    {
        Step = step;
        RectTransformPopupBack.anchoredPosition = Vector2.up * 595;
        // Recomputed on each show; 2.17 marks the tall screen shape that gets a larger mask and a
        // lower tap area.
        Proportion = (float)System.Math.Round((float)Screen.height / Screen.width, 2);
        switch (Step)
        {
            // Step values outside 1..5 only store Step and move the popup back into place; nothing
            // slides in.
            case 1:
                RectTransformStackBack.anchoredPosition = Vector2.zero;
                RectTransformButtonNext.anchoredPosition = Vector2.up * -520;
                TextTutorial.text = Singleton<LocaliztionManager>.Instance.LocaliztionText(1200010);
                MoveInScreen();
                break;

            case 2:
                ImageTutorialBack.sprite = SpriteTutorialBack;
                RectTransformTutorialBack.anchoredPosition = Vector2.zero;
                // The mask is enlarged to 2500 on the tall shape so it still covers the whole
                // screen.
                RectTransformTutorialBack.sizeDelta = Proportion == 2.17f ? Vector2.one * 2500: Vector2.one * 2000;
                RectTransformDown.anchoredPosition = Vector2.up * 140;
                RectTransformDown.sizeDelta = Vector2.right * 365 + Vector2.up * 380;
                TextTutorial.text = Singleton<LocaliztionManager>.Instance.LocaliztionText(1200011);
                MoveInScreen();
                TipsHand[0].SetActive(true);
                break;

            case 3:
                ImageTutorialBack.sprite = SpriteTutorialBack1;
                RectTransformTutorialBack.anchoredPosition = Vector2.zero;
                RectTransformTutorialBack.sizeDelta = Proportion == 2.17f ? Vector2.one * 2500 : Vector2.one * 2000;
                RectTransformDown.anchoredPosition = Vector2.right * 350 + Vector2.up * 140;
                RectTransformDown.sizeDelta = Vector2.right * 365 + Vector2.up * 380;
                TextTutorial.text = Singleton<LocaliztionManager>.Instance.LocaliztionText(1200012);
                MoveInScreen();
                TipsHand[1].SetActive(true);
                break;

            case 4:
                ImageTutorialBack.sprite = SpriteTutorialBack2;
                RectTransformTutorialBack.sizeDelta = Proportion == 2.17f ? Vector2.one * 2500 : Vector2.one * 2000;
                TextTutorial.text = Singleton<LocaliztionManager>.Instance.LocaliztionText(1200013);
                // Step 4 does not slide in at once; the layout is finished in DelayShow half a
                // second later.
                StartCoroutine(DelayShow());
                break;
                
            case 5:
                ImageTutorialBack.sprite = SpriteTutorialBack3;
                RectTransformTutorialBack.sizeDelta = Proportion == 2.17f ? Vector2.one * 2500 : Vector2.one * 2000;
                RectTransformTutorialBack.anchoredPosition = Vector2.zero;
                // The tap area sits lower on the tall screen shape: -990 instead of -760.
                RectTransformDown.anchoredPosition = Proportion == 2.17f ? Vector2.up * -990 : Vector2.up * -760;
                RectTransformDown.sizeDelta = Vector2.right * 365 + Vector2.up * 380;
                TextTutorial.text = Singleton<LocaliztionManager>.Instance.LocaliztionText(1200014);
                GameObjectSpawnBox.SetActive(true);
                BottomCenter.SetActive(true);
                MoveInScreen();
                TipsHand[3].SetActive(true);
                RectTransformTipsHand4.anchoredPosition = Vector2.right * 134 + Vector2.up * -1120;
                break;
        }
    }

    // 0.5 秒後顯示
    IEnumerator DelayShow()
    {
        // The layout is applied after MoveInScreen, and the base IsShow flag is then cleared,
        // unlike the other steps.
        yield return new WaitForSeconds(0.5f);
        MoveInScreen();
        RectTransformPopupBack.anchoredPosition = Vector2.up * 595;
        RectTransformDown.anchoredPosition = Vector2.right * 175 + Vector2.up * 140;
        RectTransformDown.sizeDelta = Vector2.right * 715 + Vector2.up * 380;
        RectTransformTutorialBack.anchoredPosition = Vector2.zero;
        IsShow = false;
        TipsHand[2].SetActive(true);
    }

    // 按下 下一步 按鈕
    void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonNext))
        {
            if (Step == 1)
            {
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
                GameObject tempBox = Instantiate(BoxPrefab);
                // Step 1 spawns a Common box on ground slot 1; steps 2 and 3 then use the boxes on
                // slots 1 and 2.
                tempBox.GetComponent<Box>().SetBox(BoxType.Common, 0, SingletonMono<BuildingGroup>.Instance.GroundList[1]);
            }
            MoveOutScreen();
            ResetPopup();
        }
    }

    // 按下 第二 第三個方塊
    void OnDownEvent(GameObject gameObjectDown)
    {
        if (gameObjectDown.Equals(GameObjectDown))
        {
            if (Step == 2 || Step == 3)
            {
                // Step 2 opens the box on GroundList[1] and step 3 the box on GroundList[2]; the
                // slot must hold a Box child, or GetComponentInChildren returns null.
                SingletonMono<BuildingGroup>.Instance.GroundList[Step - 1].GetComponentInChildren<Box>().TutorialCommonDo();
                MoveOutScreen();
                ResetPopup();
                TipsHand[0].SetActive(false);
                TipsHand[1].SetActive(false);
            }
            else if(Step == 5)
            {
                // Marks the tutorial as finished, then shows the top-center, bottom-left and
                // bottom-right UI groups that were hidden during it.
                PlayerPrefsManager.IsFinishTutorial = true;
                SingletonMono<MusicManager>.Instance.PlaySound(SoundName.TapBox);
                TopCenter.SetActive(true);
                BottomLeft.SetActive(true);
                BottomRight.SetActive(true);
                MoveOutScreen();
                ResetPopup();
            }
        }
    }

    // 關閉這頁
    public void CloseThisPage()
    {
        MoveOutScreen();
        ResetPopup();
    }

    // 重置 位子
    void ResetPopup()
    {
        // x = 10000 parks each piece off-screen rather than deactivating it, so the next
        // ShowTutorial only needs to reposition it.
        RectTransformTutorialBack.anchoredPosition = Vector2.right * 10000;
        RectTransformStackBack.anchoredPosition = Vector2.right * 10000;
        RectTransformButtonNext.anchoredPosition = Vector2.right * 10000;
        RectTransformDown.anchoredPosition = Vector2.right * 10000;
        RectTransformPopupBack.anchoredPosition = Vector2.right * 10000;
    }
}
