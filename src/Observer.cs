/*
 * Turns the counters held in a SubjectAchievement into saved progress, unlocked reward tiers and
 * refreshed rows in PopupAchievement. Each concrete observer is tied to one achievement slot (0,
 * 1, 4 or 5 here). On Update it saves the counter for that slot, then calls CheckFinish, then
 * redraws the row. CheckFinish compares the counter with up to four tier thresholds from
 * AchievementManager and marks each reached tier as claimable.
 */
using UnityEngine;

public abstract class Observer
{
    /// <summary>
    /// Shared subject whose public counters each observer reads. The same instance is the one that
    /// notifies it.
    /// </summary>
    protected SubjectAchievement SubjectAchievement;
    /// <summary>
    /// Popup whose row SetAchievementElement redraws after each progress change.
    /// </summary>
    protected PopupAchievement PopupAchievement;
    /// <summary>
    /// Called by Subject.Notify for this observer's position in the attach order.
    /// </summary>
    public abstract void Update();

    public Observer(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement)
    {
        this.SubjectAchievement = subjectAchievement;
        this.PopupAchievement = popupAchievement;
    }

    //檢查成就次數是否達成
    protected void CheckFinish(int index, int checkValue)
    {
        // The four tiers are checked separately, so one jump can unlock several at once. For
        // example, with thresholds 10/50/100/500, a value of 120 marks tiers 1–3.
        // AchievementManager ids are one-based, hence index + 1.
        if (checkValue >= Singleton<AchievementManager>.Instance.Times1(index + 1))
        {
            // Only a state of 0 becomes 1. Claimed tiers (2) and already pending tiers are left
            // alone, so the exclamation is raised only on a new unlock.
            if (PlayerSave.GetAcheivement(1, index).Get1 == 0)
            {
                PlayerSave.SetAcheivementGet1(1, index, 1);
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
            }
        }
        if (checkValue >= Singleton<AchievementManager>.Instance.Times2(index + 1))
        {
            if (PlayerSave.GetAcheivement(1, index).Get2 == 0)
            {
                PlayerSave.SetAcheivementGet2(1, index, 1);
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
            }
        }
        if (checkValue >= Singleton<AchievementManager>.Instance.Times3(index + 1))
        {
            if (PlayerSave.GetAcheivement(1, index).Get3 == 0)
            {
                PlayerSave.SetAcheivementGet3(1, index, 1);
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
            }
        }
        if (checkValue >= Singleton<AchievementManager>.Instance.Times4(index + 1))
        {
            if (PlayerSave.GetAcheivement(1, index).Get4 == 0)
            {
                PlayerSave.SetAcheivementGet4(1, index, 1);
                SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
            }
        }
    }
}


//成就：點擊抽卡
public class ObserverTapBox : Observer
{
    public ObserverTapBox(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }
    public override void Update()
    {
        // Saving and CheckFinish must run before SetAchievementElement, because CheckAward reads
        // the Get flags that CheckFinish just wrote to choose the tier to display.
        PlayerSave.SetAcheivementTimes(1, 0, SubjectAchievement.TapBox);
        CheckFinish(0, SubjectAchievement.TapBox);
        PopupAchievement.SetAchievementElement(0, SubjectAchievement.TapBox);
    }
}


//成就：升級
public class ObserverReachLevel : Observer
{
    public ObserverReachLevel(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }
    public override void Update()
    {
        // ReachLevel is copied from the saved maximum level, not counted up, so the saved Times is
        // the absolute value.
        PlayerSave.SetAcheivementTimes(1, 1, SubjectAchievement.ReachLevel);
        CheckFinish(1, SubjectAchievement.ReachLevel);
        PopupAchievement.SetAchievementElement(1, SubjectAchievement.ReachLevel);

    }
}
//成就：開箱
public class ObserverOpenBoxes : Observer
{
    public ObserverOpenBoxes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }
    public override void Update()
    {
        // Slot 4 must match both the Notify(4) call in AddOpenBoxes and this observer's fifth
        // position in AttachAll.
        PlayerSave.SetAcheivementTimes(1, 4, SubjectAchievement.OpenBoxes);
        CheckFinish(4, SubjectAchievement.OpenBoxes);
        PopupAchievement.SetAchievementElement(4, SubjectAchievement.OpenBoxes);

    }
}
//成就：製作高等物質
public class ObserverFuseTimes : Observer
{
    public ObserverFuseTimes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }
    public override void Update()
    {
        PlayerSave.SetAcheivementTimes(1, 5, SubjectAchievement.FuseTimes);        
        CheckFinish(5, SubjectAchievement.FuseTimes);
        PopupAchievement.SetAchievementElement(5, SubjectAchievement.FuseTimes);

    }
}
