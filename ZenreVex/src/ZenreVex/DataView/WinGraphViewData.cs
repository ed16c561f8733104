using ZenreVex.Common;
using ZenreVex.DataModel;
using System.Collections.Generic;

namespace ZenreVex.DataView
{
	/// <summary>
	/// класс который описывает вид окна. Принимает от ViewModel данные (в сыром виде) и просит View инициализировать те свойства которые не
	/// были заполнены ViewModel
	/// </summary>
	public class WinGraphViewData
	{
		public List<GraphGridLineData> VerticalGridLines;
		public List<GraphGridLineData> HorizontalGridLines;

		public List<WinGraphPoint> WinGraphPoints;

		public Range AmountRange;

		public int HandsCount;
	}

	/// <summary>
	/// создан чтобы хранить проекции из ReportHandData
	/// </summary>
	public struct WinGraphPoint
	{
		/// <summary>
		/// X has its own factor, and all four amount fields share one vertical factor.
		/// </summary>
		public double X;
		public double AmountWon;
		public double AmountWonAtSd;
		public double AmountWonWithoutSd;
		public double AllinEv;

		/// <summary>
		/// Returns a scaled copy and leaves this struct unchanged. For example, X 10 and AmountWon
		/// 5 scaled by (2, 3) give X 20 and AmountWon 15.
		/// </summary>
		public WinGraphPoint Scale(double mX, double mY)
		{
			return new WinGraphPoint()
			{
				X = X * mX,
				AmountWon = AmountWon * mY,
				AmountWonAtSd = AmountWonAtSd * mY,
				AmountWonWithoutSd = AmountWonWithoutSd * mY,
				AllinEv = AllinEv * mY
			};
		}
	}

	/// <summary>
	/// класс который описывает вид окна. Принимает от ViewModel данные (в сыром виде) и просит View инициализировать те свойства которые не
	/// были заполнены ViewModel
	/// </summary>
	public class TournamentWinningsGraphViewData
	{
		public List<GraphGridLineData> VerticalGridLines;
		public List<GraphGridLineData> HorizontalGridLines;

		public List<System.Windows.Point> Points;

		public Range AmountRange;

		public int TournamensCount;
	}

	/// <summary>
	/// класс который описывает вид окна. Принимает от ViewModel данные (в сыром виде) и просит View инициализировать те свойства которые не
	/// были заполнены ViewModel
	/// </summary>
	public class WinningsGraphLinesData
	{
		public GraphLineData AmountWonData;
		public GraphLineData AmountWonWithoutSDData;
		public GraphLineData AmountWonAtSDData;
		public GraphLineData AllinEvData;
		public GraphLineData AmountWonAndRakebackData;
	}
}
