/*
 * Observer for the buy-buildings achievement, using index 3 in every call.
 */
using UnityEngine;

public class ObserverBuyBuildings : Observer
{
    public ObserverBuyBuildings(SubjectAchievement subjectAchievement, PopupAchievement popupAchievement) : base(subjectAchievement, popupAchievement)
    {
    }

    public override void Update()
    {
        // PlayerSave is called first, then CheckFinish, then the popup, each with the subject's
        // BuyBuildings value.
        PlayerSave.SetAcheivementTimes(1, 3, SubjectAchievement.BuyBuildings);
        CheckFinish(3, SubjectAchievement.BuyBuildings);
        PopupAchievement.SetAchievementElement(3, SubjectAchievement.BuyBuildings);
    }
}
