/*
 * Holds a thumb's index and raises a change notice whenever it is set.
 */
using Common;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTableThumbViewModel : ObservableObject
	{
		private int index;

		public int Index
		{
			get { return index; }
			set
			{
				index = value;
				RaisePropertyChanged("Index");
			}
		}
	}
}
