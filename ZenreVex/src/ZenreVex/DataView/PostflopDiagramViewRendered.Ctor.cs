namespace ZenreVex.DataView
{
   public partial class PostflopDiagramViewRendered
   {
      /// <summary>The drawing of a postflop diagram's cells (bars of the groups hit, with their counts or percents).</summary>
      public PostflopDiagramViewRendered(PostflopDiagramViewLogical logical, global::Common.BrushCache brushCache)
      {
         // The cells come from the logical view; the brush cache is the one its caller shares.
         this.logical = logical;
         this.brushCache = brushCache;
      }
   }
}
