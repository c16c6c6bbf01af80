/// <summary>
/// 關卡編號 (PlayerSave 的 stage)
/// </summary>
public class Page
{
    public const int Private = 1;
}
