namespace ZenreVex.Config
{
	public partial class ExternalSoftwareViewModel
	{
		/// <summary>A program the room needs (a converter, a side software) and where to download it.</summary>
		public ExternalSoftwareViewModel(string name, string link)
		{
			// Both values are stored as given and are not checked here, so either may be null.
			_name = name;
			_link = link;
		}
	}
}
