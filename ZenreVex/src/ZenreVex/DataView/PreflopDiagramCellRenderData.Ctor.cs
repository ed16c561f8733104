namespace ZenreVex.DataView
{
   using System.Collections.Generic;

   using ZenreVex.Config;
   using ZenreVex.Model;
   using ZenreVex.Poker;

   public partial class PreflopDiagramCellRenderData
   {
      /// <summary>
      /// A cell of the preflop diagram: its place in the 13x13 grid, its raise and call hands, each coloured by how
      /// often the hand came against the diagram's mean (the ratio given) on the diagram colour ranges, with their
      /// counts when the diagram's size shows them; a cell with both kinds in a double diagram is split.
      /// </summary>
      public PreflopDiagramCellRenderData(int cellNmb, List<int> raiseHands, List<int> callHands, double callHandsRatio,
         double raiseHandsRatio, bool? isRaiseFilter, NicknameRoom player, bool isDoubleCell, PreflopDiagramSize size)
         : this(cellNmb, raiseHands, callHands, callHandsRatio, raiseHandsRatio, isRaiseFilter, player, isDoubleCell, size, ConfigPreflopDiagram.I)
      {
      }

      /// <summary>
      /// A cell coloured on the colour ranges of the given diagram settings (the settings' preview, before they are saved)
      /// rather than the saved ones.
      /// </summary>
      public PreflopDiagramCellRenderData(int cellNmb, List<int> raiseHands, List<int> callHands, double callHandsRatio,
         double raiseHandsRatio, bool? isRaiseFilter, NicknameRoom player, bool isDoubleCell, PreflopDiagramSize size, ConfigPreflopDiagram config)
      {
         // Kept as given: null means raises and calls are not told apart, and both the counts and
         // the hit test then use both lists.
         this.isRaiseFilter = isRaiseFilter;
         // Null lists become empty ones, so the counts below and the renderer's hit test can read
         // them without null checks.
         RaiseHands = raiseHands ?? new List<int>();
         CallHands = callHands ?? new List<int>();
         Player = player;
         Size = size;
         Row = PreflopDiagramHelper.GetRow(cellNmb);
         Column = PreflopDiagramHelper.GetColumn(cellNmb);
         // The grid is 13 cells a side. For example, an edge of 260 gives cells of 20.
         CellEdge = size.Edge / 13.0;

         // A cell is split only when a split was asked for and both kinds have hands. A cell with
         // hands of both kinds but no split matches none of these three flags, and the renderer
         // does not draw it.
         IsDoubleCell = isDoubleCell && RaiseHands.Count > 0 && CallHands.Count > 0;
         IsRaiseOnlyCell = RaiseHands.Count > 0 && CallHands.Count == 0;
         IsCallOnlyCell = CallHands.Count > 0 && RaiseHands.Count == 0;
         HasDataToExport = RaiseHands.Count > 0 || CallHands.Count > 0;

         double weight = PreflopDiagramHelper.GetCellWeight(cellNmb);
         RaiseColor = GetColor(config.RaiseColorRanges, RaiseHands.Count, weight, raiseHandsRatio);
         CallColor = GetColor(config.CallColorRanges, CallHands.Count, weight, callHandsRatio);

         // Both counts in a cell share one size; a split cell uses the reduced size because each
         // count gets only a quarter of the cell.
         double fontSize = IsDoubleCell ? size.HandsCountFontSizeReduced : size.HandsCountFontSizeNormal;
         RaiseHandsCountFontSize = fontSize;
         CallHandsCountFontSize = fontSize;
         RaiseHandsCountBrush = DefaultRaiseHandsCountBrush;
         CallHandsCountBrush = DefaultCallHandsCountBrush;
         // Without shown counts the strings stay null, and the renderer then draws no text for the
         // cell.
         if (size.ShowHandsCounts)
         {
            RaiseHandsCountString = RaiseHands.Count > 0 ? GetTextView(RaiseHands.Count, IsDoubleCell) : null;
            CallHandsCountString = CallHands.Count > 0 ? GetTextView(CallHands.Count, IsDoubleCell) : null;
         }
      }

      /// <summary>
      /// The colour is null when there are no ranges or no hands, or when the weight or the mean
      /// ratio is zero or negative.
      /// </summary>
      private static string GetColor(List<ColorRange> colorRanges, int handsCount, double cellWeight, double meanRatio)
      {
         if (colorRanges == null || handsCount == 0 || meanRatio <= 0 || cellWeight <= 0)
            return null;
         // The frequency is measured against the mean. For example, 6 hands on a cell of weight 3
         // against a mean of 2 gives 6 / 3 / 2 = 1, the mean itself.
         return ColorRangesHelper.GetColor(colorRanges, handsCount / cellWeight / meanRatio);
      }
   }
}
