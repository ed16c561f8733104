/*
 * Builds readable descriptions of filters and their parameters for the data view. Enum parameters
 * become text by reflecting on static string properties of resource classes, after stripping side
 * and unit markers from the enum name. Left and Right entries of one parameter are merged into a
 * single range line with an optional bb or M unit.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.Generic;
using Common;
using ZenreVex.Model;
using ZenreVex.Properties;
using ZenreVex.Common;
using JetBrains.Annotations;

namespace ZenreVex.DataView {
  using FilterEditor = ZenreVex.Properties.FilterEditor;
  using PopupHudEditor = ZenreVex.Properties.PopupHudEditor;

  public static class AutoDescriptionHelper {
    [NotNull]
    public static StackPanel GetDescription(Filter filter, DisplayOptions displayOptions, bool isExpanded)
    {
      var result = new StackPanel().WithChildren(filter.GetDescriptionView(isExpanded));
      // The display conditions header and view are added only when the options differ from their
      // defaults.
      if (!displayOptions.IsDefault())
      {
        result.AddTextBlock(PopupHudEditor.DisplayConditionsCaps).WithFontOptions(ConfigFilterDescription.I.Header1).WithMargin(top: 10);
        result.AddChild(displayOptions.GetDescriptionView());
      }
      return result;
    }

    public static string GetDescription(this HandOptionParameters par)
    {
      // Stripping Left, Right, InBB and InM lets both bounds and both units share one resource
      // string; a missing property or null value throws.
      return (string)typeof(FilterEditor).GetProperty(par.ToString().Remove("Left").Remove("Right").Remove("InBB").Remove("InM"))?.GetValue(null, null) ?? throw new InvalidOperationException($"No descriptions for {par}");
    }

    public static string GetDescription(this ActionParameters par)
    {
      // These names end in Left without being lower bounds, so they are looked up whole rather
      // than stripped.
      if (par == ActionParameters.IsHeroLeftInHand)
      {
        return FilterEditor.IsHeroLeftInHand;
      }

      if (par == ActionParameters.IsFishOrAtLeast2RegsLeft)
      {
        return FilterEditor.IsFishOrAtLeast2RegsLeft;
      }

      if (typeof(FilterEditor).GetProperty(par.ToString().Remove("Left").Remove("Right").Remove("InBB").Remove("InM")) == null)
      {
        throw new InvalidOperationException($"No description for parameter {par}");
      }

      return (string)typeof(FilterEditor).GetProperty(par.ToString().Remove("Left").Remove("Right").Remove("InBB").Remove("InM")).GetValue(null, null);
    }

    /// <summary>
    /// Lazily yields one Run per plain parameter or per Left/Right pair; T must be an enum whose
    /// bound names have a defined partner, or Enum.Parse throws.
    /// </summary>
    [NotNull]
    public static IEnumerable<Run> GetDescription<T>(this Dictionary<T, double> pars, Func<T, string> getParDescription)
    {
      var styles = ConfigFilterDescription.I;
      var usedArgs = new List<T>();
      foreach (var keyValue in pars)
      {
        if (usedArgs.Contains(keyValue.Key))
          continue;

        var parStr = keyValue.Key.ToString();
        // IsFishOrAtLeast2RegsLeft ends in Left but is a plain flag, so it is not treated as a
        // bound.
        var leftArg = parStr.EndsWith("Left") && !Equals(keyValue.Key, ActionParameters.IsFishOrAtLeast2RegsLeft);
        var rightArg = parStr.EndsWith("Right");
        if (!leftArg && !rightArg)
        {
          yield return new Run(getParDescription(keyValue.Key)).WithFontOptions(styles.DetailsFont);
          continue;
        }

        // Example: AInBBLeft maps to AInBBRight and back; if the partner is absent from the
        // dictionary, only one bound is printed.
        var otherParStr = leftArg ? parStr.RemoveLast(4) + "Right" : parStr.RemoveLast(5) + "Left";
        var secondPar = (T)Enum.Parse(typeof(T), otherParStr);
        double? secondKeyValue = pars.ContainsKey(secondPar) ? pars[secondPar] : null;

        var inBB = parStr.Contains("InBB");
        var inM = parStr.Contains("InM");
        var isMbb = inBB || inM;
        if (leftArg)
        {
          // With 10 on the left key and 20 on its bb partner this reads 10bb ≤ description ≤ 20bb,
          // after RoundDeviation formatting.
          yield return new Run($"{keyValue.Value.RoundDeviation()}{(isMbb ? inBB ? "bb" : "M" : null)} ≤ {getParDescription(keyValue.Key)}{(secondKeyValue.HasValue ? $" ≤ {secondKeyValue.Value.RoundDeviation()}{(isMbb ? inBB ? "bb" : "M" : null)}" : null)}").WithFontOptions(styles.DetailsFont);
        }
        else if (rightArg)
        {
          yield return new Run($"{(secondKeyValue.HasValue ? $"{secondKeyValue.Value.RoundDeviation()}{(isMbb ? inBB ? "bb" : "M" : null)} ≤ " : null)}{getParDescription(keyValue.Key)} ≤ {keyValue.Value.RoundDeviation()}{(isMbb ? inBB ? "bb" : "M" : null)}").WithFontOptions(styles.DetailsFont);
        }

        // Marking the partner as used keeps the pair from being printed again when the loop
        // reaches it.
        usedArgs.Add(secondPar);
      }
    }

    [NotNull]
    public static string GetRangeDescription(Range range, string propertyName, Type resourcedDic)
    {
      bool inM = propertyName.Contains("InM");
      // Unlike the dictionary overload, this also accepts InBb and puts a space before the unit.
      bool inBb = propertyName.Contains("InBB") || propertyName.Contains("InBb");
      bool isMbb = inM || inBb;
      var rangeName = (string)resourcedDic.GetProperty(propertyName.Remove("Range").Remove("InBB").Remove("InBb").Remove("InM")).GetValue(null, null);
      return range.GetDescription(rangeName, 2) + (isMbb ? (inBb ? " bb" : " M") : null);
    }
  }
}
