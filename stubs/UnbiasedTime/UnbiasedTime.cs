// Stand-in for the Unbiased Time plugin: Now() is the engine stand-in's clock (launch + game time + time paused).
public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();
    public System.DateTime Now() => UnityEngine.EngineLoop.Now;
}
