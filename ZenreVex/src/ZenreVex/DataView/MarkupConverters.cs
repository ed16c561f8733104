/*
 * Turns a bound Filter, or an integer filter id resolved through GetFilter, into an
 * AutoDescriptionView built with true for XAML bindings.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataView {

  public class FilterToDescriptionConverter : MarkupConverter {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
        return null;

      // A value that is neither a Filter nor a boxed int throws InvalidCastException at the
      // unboxing cast.
      var filter = value as Filter ?? ((int)value).GetFilter();
      if (filter != null)
        return new AutoDescriptionView(filter, true);

      return null;
    }
  }

  public partial class ExpressionStatToDescriptionViewModel : MarkupConverter {
  }
}
