/*
 * Observable view model whose seat list holds view models of this same type; the constructor
 * starts that list empty, so it is not null after construction.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
	public class ReplayerStateViewModel : ObservableObject
	{
		public List<ReplayerStateViewModel> Seats { get; set; }

		private List<Card> Board { get; set; }

		public ReplayerStateViewModel()
		{
			Seats = new List<ReplayerStateViewModel>();
		}
	}
}
