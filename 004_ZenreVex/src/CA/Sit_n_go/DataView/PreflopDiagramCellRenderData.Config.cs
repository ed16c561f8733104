namespace ZenreVex.DataView
{
   using System.Collections.Generic;

   using ZenreVex.Config;
   using ZenreVex.Model;
   using ZenreVex.Poker;

   public partial class PreflopDiagramCellRenderData
   {
      /// <summary>
      /// A cell coloured on the colour ranges of the given diagram settings (the settings' preview, before they are saved)
      /// rather than the saved ones.
      /// </summary>
      public PreflopDiagramCellRenderData(int cellNmb, List<int> raiseHands, List<int> callHands, double callHandsRatio,
         double raiseHandsRatio, bool? isRaiseFilter, NicknameRoom player, bool isDoubleCell, PreflopDiagramSize size, ConfigPreflopDiagram config)
         : this(cellNmb, raiseHands, callHands, callHandsRatio, raiseHandsRatio, isRaiseFilter, player, isDoubleCell, size)
      {
         double weight = PreflopDiagramHelper.GetCellWeight(cellNmb);
         RaiseColor = GetColor(config.RaiseColorRanges, RaiseHands.Count, weight, raiseHandsRatio);
         CallColor = GetColor(config.CallColorRanges, CallHands.Count, weight, callHandsRatio);
      }
   }
}
