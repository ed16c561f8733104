using System;
using System.Globalization;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView {

  public partial class ExpressionStatToDescriptionViewModel {
    /// <summary>An expression stat (or its id) to the view model its description is shown through; null when none.</summary>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
        return null;

      // Anything that is not an ExpressionStat must be a boxed int id; any other type throws on
      // the cast.
      var stat = value as ExpressionStat ?? ((int)value).GetEntity<ExpressionStat>();
      return stat == null ? null : new ExpressionStatViewModel(stat);
    }
  }
}
