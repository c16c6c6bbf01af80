/*
 * Observer for the discover-buildings achievement, using index 2 in every call.
 */
using UnityEngine;

public class ObserverDiscoverBuildings : Observer
{
    public ObserverDiscoverBuildings(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update() {
        // PlayerSave is called first, then CheckFinish, then the popup element, each with the
        // subject's DiscoverBuildings value.
        PlayerSave.SetAcheivementTimes(1, 2, SubjectAchievement.DiscoverBuildings);
        CheckFinish(2, SubjectAchievement.DiscoverBuildings);
        PopupAchievement.SetAchievementElement(2, SubjectAchievement.DiscoverBuildings);
    }
}
