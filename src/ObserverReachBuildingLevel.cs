/*
 * Observer for the building-level achievement, using index 7 in every call.
 */
using UnityEngine;

public class ObserverReachBuildingLevel : Observer
{
    public ObserverReachBuildingLevel(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        // PlayerSave is called first, then CheckFinish, then the popup element, each with the
        // subject's ReachBuildingLevel value.
        PlayerSave.SetAcheivementTimes(1, 7, SubjectAchievement.ReachBuildingLevel);
        CheckFinish(7, SubjectAchievement.ReachBuildingLevel);
        PopupAchievement.SetAchievementElement(7, SubjectAchievement.ReachBuildingLevel);
    }
}
