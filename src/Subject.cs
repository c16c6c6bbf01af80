/*
 * A minimal observer list whose Notify runs one observer chosen by its position in attach order.
 * SubjectAchievement adds the counters those observers read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Subject
{
    private IList<Observer> observers = new List<Observer>();

    //把觀察者加入
    public void Attach(Observer achievementObserver)
    {
        observers.Add(achievementObserver);
    }

    //把觀察者移除
    public void Detach(Observer achievementObserver)
    {
        // List removal shifts later observers down one position, which changes the index that
        // Notify uses for each of them.
        observers.Remove(achievementObserver);
    }

    //執行觀察者
    public void Notify(int index)
    {
        // An index not yet attached throws, because the list is indexed directly.
        observers[index].Update();
    }
}


//成就系統的subject
public class SubjectAchievement : Subject
{
    //用來讓觀察者知道subject的值
    public int TapBox;
    public int ReachLevel = 1;
    public int DiscoverBuildings;
    public int BuyBuildings;
    public int OpenBoxes;
    public int FuseTimes;
    public int PresigeTimes;
    public int ReachBuildingLevel = 1;
}
