/*
 * Observer for the prestige achievement, using index 6 in every call.
 */
using UnityEngine;

public class ObserverPrestigeTimes : Observer
{
    public ObserverPrestigeTimes(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        // PlayerSave is called first, then CheckFinish, then the popup element, each with the
        // subject's PresigeTimes value.
        PlayerSave.SetAcheivementTimes(1, 6, SubjectAchievement.PresigeTimes);
        CheckFinish(6, SubjectAchievement.PresigeTimes);
        PopupAchievement.SetAchievementElement(6, SubjectAchievement.PresigeTimes);
    }
}
