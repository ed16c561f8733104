/*
 * Supplies the hero's nickname as a single string.
 */
namespace ZenreVex.Hud
{
    public interface IHeronameProvider
    {
        string GetHeroname();
    }
}
