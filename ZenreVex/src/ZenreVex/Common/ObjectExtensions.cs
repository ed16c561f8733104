namespace ZenreVex.Common
{
    public partial class ObjectExtensions
    {
    }
}
