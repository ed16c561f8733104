/*
 * Holds a name and link pair in plain properties that raise no change notifications.
 */
namespace ZenreVex.Config
{
	public partial class ExternalSoftwareViewModel
	{
		private string _name;
		private string _link;
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public string Link
		{
			get
			{
				return _link;
			}
			set
			{
				_link = value;
			}
		}
	}
}
