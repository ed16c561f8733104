/*
 * Wraps a RoomOptions model, passing model, setModel and parent straight to the base constructor.
 */
namespace ZenreVex.Config
{
    public partial class RoomOptionsViewModel
    {
        public RoomOptionsViewModel(RoomOptions model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }
    }
}
