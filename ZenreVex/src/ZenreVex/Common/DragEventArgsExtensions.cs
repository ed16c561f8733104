using System.Windows;

namespace ZenreVex.Common
{
    public static class DragEventArgsExtensions
    {
        /// <summary>The data of type T that the drag carries (in its DragInfo, as the views start their drags); null when it carries none.</summary>
        public static T GetDragData<T>(this DragEventArgs e) where T : class
        {
            // The "as" cast gives null when the drag carries something other than a DragInfo, so
            // this returns null too.
            var dragInfo = e.Data.GetData(typeof(DragInfo)) as DragInfo;
            return dragInfo?.Datas == null ? null : dragInfo.GetData<T>();
        }
    }
}
