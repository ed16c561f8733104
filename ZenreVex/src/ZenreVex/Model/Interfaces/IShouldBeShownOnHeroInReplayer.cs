/*
 * Read-only flag saying whether the item shows on the hero in the replayer.
 */
namespace ZenreVex.Model.Interfaces
{
    public interface IShouldBeShownOnHeroInReplayer
    {
        bool ShouldBeShownOnHeroInReplayer { get; }
    }
}
