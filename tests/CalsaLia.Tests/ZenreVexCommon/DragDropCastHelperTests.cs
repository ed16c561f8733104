using Xunit;
using ZenreVex.Common;

namespace CalsaLia.Tests.ZenreVexCommon
{
    public class DragDropCastHelperTests
    {
        // A target that reads the drag whole, as a stat page does (IDropReceiver<DragInfo>: it takes the item dragged from
        // the editor's toolbar and puts it where the drag's DropPoint says).
        private class WholeDragTarget : IDropReceiver<DragInfo>
        {
            public DragInfo Received;

            /// <summary>
            /// This accepts only drags that carry a string. ItemSource gives "table".
            /// </summary>
            public bool OnDragOver(DragInfo obj) => obj.GetData<string>() != null;

            public void Receive(DragInfo obj) => Received = obj;
        }

        private class ItemSource : IDragSource
        {
            public object GetDragData() => "table";
        }

        [Fact]
        public void ATargetOfTheWholeDragTakesTheItemDragged()
        {
            // The drag carries the data the source gives.
            var drag = DragDropCastHelper.GetDragData(new ItemSource());
            var target = new WholeDragTarget();

            // CanDrop passes through the target's OnDragOver.
            Assert.True(DragDropCastHelper.CanDrop(target, drag));
            // Drop reports true once the target has received the drag.
            Assert.True(DragDropCastHelper.Drop(target, drag));
            Assert.Equal("table", target.Received.GetData<string>());
        }
    }
}
