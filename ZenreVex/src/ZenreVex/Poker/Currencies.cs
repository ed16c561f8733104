/*
 * Currency codes with explicit values; Undefined is 0, the default.
 */
namespace ZenreVex.Poker
{
    public enum Currencies
    {
        Undefined = 0,
        Dollar = 1,
        Euro = 2,
        Pound = 3,
        PlayMoney = 4,
        Points = 5,
        Chips = 6,
        Yuan = 7,
    }
}
