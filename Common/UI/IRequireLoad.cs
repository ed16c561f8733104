using System.Threading.Tasks;

namespace Common
{
    /// <summary>Content (a report, a graph) that loads its data when it is first shown rather than when it is made.</summary>
    public interface IRequireLoad
    {
        void Load();

        Task LoadAsync();
    }
}
