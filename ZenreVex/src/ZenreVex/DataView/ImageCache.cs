namespace ZenreVex.DataView
{
	/// <summary>
	/// The images shown by the badges' views, one for the program (BadgeViewLogical holds it); a badge view reads
	/// its image from the badge's file.
	/// </summary>
	public class ImageCache
	{
	}
}
