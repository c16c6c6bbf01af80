using Xunit;

public class SmokeTests
{
    [Fact]
    public void Launch()
    {
        var output = Play.Run(Play.Data(), "show");
        Assert.Contains("Popup PopupTutorial", output);
        var saved = Play.Run(Play.Data(s => { s.Level = 3; s.Money = 500; s.PlaneState = Play.Grounds("b3", "c1", "", "", "", "", "", ""); }), "show");
        Assert.Contains("Grounds: 0 building 3, 1 box Common 1, 2 empty", saved);
    }
}
