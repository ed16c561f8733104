/*
 * Holds the display data for one preflop diagram cell: the raise and call hand id lists, colors,
 * count strings, font sizes and its grid position. It also counts hands under an optional
 * raise/call filter, formats counts with an infinity cap and yields every hand id.
 */
namespace ZenreVex.DataView
{
   using System.Collections.Generic;
   using System.Globalization;

   using ZenreVex.Model;
   using ZenreVex.Poker;

   public partial class PreflopDiagramCellRenderData
   {
      /// <summary>
      /// A null value counts both lists, true counts only raise hands and false counts only call
      /// hands.
      /// </summary>
      readonly bool? isRaiseFilter;

      private const string DefaultCallHandsCountBrush = "White";
      private const string DefaultRaiseHandsCountBrush = "White";

      /// <summary>
      /// May be null, which the members below treat as empty.
      /// </summary>
      public List<int> RaiseHands;

      public List<int> CallHands;

      public NicknameRoom Player;
      public bool IsDoubleCell;
      public bool IsRaiseOnlyCell;
      public bool IsCallOnlyCell;
      public string CallColor;
      public string RaiseColor;
      public string CallHandsCountString;
      public string RaiseHandsCountString;
      public string CallHandsCountBrush;
      public string RaiseHandsCountBrush;
      public double RaiseHandsCountFontSize;
      public double CallHandsCountFontSize;
      public int Column;
      public int Row;
      public PreflopDiagramSize Size;
      public double CellEdge;
      public bool HasDataToExport;

      public bool? IsRaiseFilter
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return this.isRaiseFilter;
         }
      }

      public int CellNmb
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            return PreflopDiagramHelper.GetCellNmb(this.Row, this.Column);
         }
      }

      public int BaseFilterHandsCount
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         get
         {
            if (this.IsRaiseFilter.HasValue)
            {
               if (!this.IsRaiseFilter.Value)
               {
                  return this.CallHands?.Count ?? 0;
               }
               return this.RaiseHands?.Count ?? 0;
            }
            // The nullable sum is null when either list is null, so the result is 0 then even if
            // the other list holds ids: 3 raise hands with null call hands gives 0.
            return (this.RaiseHands?.Count + this.CallHands?.Count) ?? 0;
         }
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private string GetTextView(int handCount, bool capAbsolute)
      {
         if (capAbsolute)
         {
            if (handCount >= 1000)
            {
               return "∞";
            }
            return handCount.ToString(CultureInfo.InvariantCulture);
         }
         if (handCount >= 10000)
         {
            return "∞";
         }
         return handCount.ToString(CultureInfo.InvariantCulture);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public IEnumerable<int> GetAllHandsIds()
      {
         if (this.CallHands != null)
         {
            foreach (var handId in this.CallHands)
            {
               yield return handId;
            }
         }
         if (this.RaiseHands != null)
         {
            foreach (var handId in this.RaiseHands)
            {
               yield return handId;
            }
         }
      }
   }
}
