/// <summary>
/// Three shop entry states: Lock = 0, CanBuy = 1, MoneyNotEnough = 2.
/// </summary>
public enum ShopElementState
{
    Lock,
    CanBuy,
    MoneyNotEnough
}
