namespace ZenreVex.Common
{
    public class ObjectExtensions
    {
    }
}
