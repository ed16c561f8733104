/*
 * Logical operators for combining hand-strength conditions, including negated forms.
 */
namespace ZenreVex.Model
{
    public enum HandStrengthOperators
    {
        Or,
        And,
        Not,
        AndNot,
        OrNot,
    }
}
