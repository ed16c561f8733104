using System;
using System.Linq;

namespace ZenreVex.Common
{
    /// <summary>
    /// Joins drag sources and drop targets by type: a source (IDragSource, IMultipleDragSource) gives the data
    /// dragged, a target takes the data of type T through its IDropReceiver&lt;T&gt;; a target that reads the drag
    /// whole (IDropReceiver&lt;DragInfo&gt;: a stat page, which takes the item dragged where it is dropped) takes the DragInfo.
    /// </summary>
    public static class DragDropCastHelper
    {
        /// <summary>The data dragged from the source, or null when the source gives nothing to drag.</summary>
        public static DragInfo GetDragData(object source)
        {
            // A source that is both kinds is read as a multiple source. An empty list gives null,
            // so no drag starts.
            if (source is IMultipleDragSource multipleSource)
            {
                var datas = multipleSource.GetDragDatas();
                if (datas == null || datas.Count == 0)
                    return null;

                var info = new DragInfo();
                datas.ForEach(info.AddDataAndCast);
                return info;
            }

            if (source is IDragSource dragSource)
            {
                object data = dragSource.GetDragData();
                if (data == null)
                    return null;
                // A source that already built its DragInfo is passed on as is.
                if (data is DragInfo dragInfo)
                    return dragInfo;

                var info = new DragInfo();
                info.AddDataAndCast(data);
                return info;
            }

            return null;
        }

        /// <summary>Whether the target takes one of the data dragged (its OnDragOver says yes).</summary>
        public static bool CanDrop(object target, DragInfo dragInfo)
        {
            return FindReceiver(target, dragInfo, out _, out _);
        }

        /// <summary>Gives the target the first of the data dragged that it takes; false when it takes none.</summary>
        public static bool Drop(object target, DragInfo dragInfo)
        {
            // FindReceiver asks OnDragOver again here, so the target may see it once more right
            // before Receive.
            if (!FindReceiver(target, dragInfo, out Type receiver, out object data))
                return false;

            receiver.GetMethod("Receive").Invoke(target, new[] { data });
            return true;
        }

        private static bool FindReceiver(object target, DragInfo dragInfo, out Type receiver, out object data)
        {
            receiver = null;
            data = null;
            if (target == null || dragInfo?.Datas == null)
                return false;

            var receivers = target.GetType().GetInterfaces()
                .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IDropReceiver<>))
                .ToList();

            // Each dragged value is tried in dictionary order, and the DragInfo itself last. That
            // way a target reading the whole drag only gets it when no single value is taken.
            foreach (object candidate in dragInfo.Datas.Values.Concat(new object[] { dragInfo }))
            {
                if (candidate == null)
                    continue;

                foreach (Type receiverType in receivers)
                {
                    // Only receivers whose type argument fits the candidate are asked.
                    if (!receiverType.GetGenericArguments()[0].IsInstanceOfType(candidate))
                        continue;

                    // Methods are found by name through reflection, so renaming Receive or
                    // OnDragOver on IDropReceiver<T> breaks this at run time. The first receiver
                    // to answer true wins.
                    if ((bool)receiverType.GetMethod("OnDragOver").Invoke(target, new[] { candidate }))
                    {
                        receiver = receiverType;
                        data = candidate;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
