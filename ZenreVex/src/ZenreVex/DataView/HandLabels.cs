/*
 * Holds a label's display color and title as plain public string fields.
 */
namespace ZenreVex.DataView
{
    public class HandLabel
    {
        public string Color;
        public string Title;
    }
}
