/*
 * Assembles a statistic formula as text, such as "Cases(12) / Opps(12)", together with the list of
 * filter ids it names. Each fluent member appends to the same instance and returns it, so the
 * order of the calls is the order of the text. The _ member wraps whatever its callback appends in
 * parentheses. Build pairs the text with the ids, and BuildStat adds a name and a fresh id.
 * WonPercent and CasesDividedByOpps compose whole percentage formulas, while Raise1stTo3Bet and
 * CallRaiseToCall3Bet rewrite a finished formula by swapping each filter for a transformed clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Packages;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
  public partial class ExpressionBuilder
  {
    /// <summary>
    /// Formula text, grown by appending with +=; only the id swaps in Raise1stTo3Bet and
    /// CallRaiseToCall3Bet change text already written.
    /// </summary>
    private string _expression;
    /// <summary>
    /// Holds one entry per function call and keeps duplicates, so Cases(5).Divide.Opps(5) leaves
    /// [5, 5].
    /// </summary>
    private List<int> _filterIds;
    /// <summary>
    /// Default name for BuildStat; stays null until Name is called.
    /// </summary>
    private string _name;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static ExpressionBuilder Clone(ExpressionStat stat) {
      if (stat == null) {
        throw new ArgumentNullException("stat");
      }
      return new ExpressionBuilder(Workflow.GetOrThrow<Factory<ExpressionStat>>().CloneObject(stat));
    }

    public ExpressionBuilder And => AddOperator("&&");

    public ExpressionBuilder Or => AddOperator("||");

    public ExpressionBuilder Times => AddOperator("*");

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Name(string name) {
      _name = name;
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder ChangeName(Func<string, string> func) {
      return Name(func(_name));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Cases(StatBuilder builder) {
      // Calls Build on the StatBuilder every time, and the formula references the Id of the filter
      // that Build returns.
      return Cases(builder.Build().Id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonHandCases(StatBuilder builder) {
      return WonHandCases(builder.Build().Id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WentToSDCases(StatBuilder builder) {
      return WentToSDCases(builder.Build().Id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonHandAtSDCases(StatBuilder builder) {
      return WonHandAtSDCases(builder.Build().Id);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Value(int filterId) {
      return AddFunction("Value", filterId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Cases(int filterId) {
      return AddFunction("Cases", filterId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Opps(int filterId) {
      return AddFunction("Opps", filterId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonHandCases(int filterId) {
      return AddFunction("WonHandCases", filterId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WentToSDCases(int filterId) {
      return AddFunction("WentToSDCases", filterId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonHandAtSDCases(int filterId) {
      return AddFunction("WonHandAtSDCases", filterId);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Value(string filterName) {
      return AddFunction("Value", filterName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Cases(string filterName) {
      return AddFunction("Cases", filterName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Opps(string filterName) {
      return AddFunction("Opps", filterName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonHandCases(string filterName) {
      return AddFunction("WonHandCases", filterName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WentToSDCases(string filterName) {
      return AddFunction("WentToSDCases", filterName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonHandAtSDCases(string filterName) {
      return AddFunction("WonHandAtSDCases", filterName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder DivideBy(double value) {
      // Appends " / " and then the constant, so DivideBy(2) adds " /  2".
      return AddOperator("/").AddValue(value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder MultiplyBy(double value) {
      return AddOperator("*").AddValue(value);
    }

    /// <summary>
    /// Appends " *  100", which turns a ratio into a percentage.
    /// </summary>
    public ExpressionBuilder MultiplyBy100 => MultiplyBy(100);

    public ExpressionBuilder Plus => AddOperator("+");

    public ExpressionBuilder Divide => AddOperator("/");

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder _(Func<ExpressionBuilder, ExpressionBuilder> func) {
      _expression += "(";
      func(this);
      _expression += ")";
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder AddFunction(string functionName, string filterName) {
      // Resolves the name through the Repository<Filter> from Workflow and records the filter's
      // numeric Id, so the text never holds filter names.
      return AddFunction(functionName, Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filterName).Id);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private ExpressionBuilder AddFunction(string functionName, int filterId) {
      _filterIds.Add(filterId);
      // For example, ("Cases", 7) appends "Cases(7)" with no spaces; spacing comes only from
      // operators and values.
      _expression += string.Format("{0}({1})", functionName, filterId);
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private ExpressionBuilder AddOperator(string operatorSymbol) {
      _expression += string.Format(" {0} ", operatorSymbol);
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private ExpressionBuilder AddValue(double value) {
      // string.Format renders the double using the current culture.
      _expression += string.Format(" {0}", value);
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public StatisticalExpression Build() {
      // ToArray copies the ids, so later appends don't change the id list of an expression that is
      // already built.
      return new StatisticalExpression(_expression, _filterIds.ToArray());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionStat BuildStat(string name = null) {
      var stat = new ExpressionStat(Build())
      {
        Name = name ?? _name
      };
      if (stat.Name == null) {
        throw new InvalidOperationException("Name is not defined");
      }
      stat.Id = IdHelper.GenerateUniqueId();
      return stat;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonPercent(string filterName) {
      return WonPercent(Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filterName));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder WonPercent(Filter filter) {
      // Names the result "<filter> & Won" and builds WonHandCases / Cases * 100. If the filter's
      // last player action is a call, the filter is used directly. Otherwise a clone named
      // "<filter> & Faced Action" is built, with call and raise branches added on its last street.
      return Name(PackageNameHelper.AddSuffix(filter.Name, " & Won"))
        .WonHandCases(
          filter.IsLastPlayersActionCall().Value ? filter.Id : Filter.Clone(filter.Name)
              .To(PackageNameHelper.AddSuffix(filter.Name, " & Faced Action"), false)
              .Change(f => {
                // The row is copied before Call is added to the original row. As a result the
                // clone ends with two rows on its last street: the original actions plus Call, and
                // the original actions plus Raise.
                var row = f.Streets.Last().ActionRows[0].CloneByProto();
                row.Actions.Add(new ActionInFilter(ActionTypes.Raise, false, null));
                f.Streets.Last().ActionRows[0].Actions.Add(new ActionInFilter(ActionTypes.Call, false, null));
                f.Streets.Last().ActionRows.Add(row);
              })
              .Build()
              .Id)
        .Divide.Cases(filter.IsLastPlayersActionCall().Value ? filter.Name : PackageNameHelper.AddSuffix(filter.Name, " & Faced Action"))
        .MultiplyBy100;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder CasesDividedByOpps(Filter filter1, Filter filter2) {
      // Pools the counts before dividing. With Cases 3 and 1 over Opps 10 and 30, the result is 4
      // / 40 * 100 = 10, not the mean of 30 and 3.33.
      return _(x => x.Cases(filter1.Id).Plus.Cases(filter2.Id))
        .Divide._(x => x.Opps(filter1.Id).Plus.Opps(filter2.Id))
        .MultiplyBy100;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder CasesDividedByOpps(string filter1, string filter2, string filter3) {
      return CasesDividedByOpps(Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filter1),
        Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filter2),
        Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filter3));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder CasesDividedByOpps(StatBuilder filter1, StatBuilder filter2, StatBuilder filter3) {
      return CasesDividedByOpps(filter1.Build(), filter2.Build(), filter3.Build());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder CasesDividedByOpps(Filter filter1, Filter filter2, Filter filter3) {
      return _(x => x.Cases(filter1.Id).Plus.Cases(filter2.Id).Plus.Cases(filter3.Id))
        .Divide._(x => x.Opps(filter1.Id).Plus.Opps(filter2.Id).Plus.Opps(filter3.Id))
        .MultiplyBy100;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder Raise1stTo3Bet() {
      // For each distinct filter id, builds a clone transformed by Raised1stTo3Bet and replaces
      // the old id's digits in the text with the new id.
      var ids = new List<int>();
      foreach (var id in _filterIds.Distinct()) {
        var filter = id.GetEntityOrThrow<Filter>();
        var filter3Bet = Filter.Clone(filter).Raised1stTo3Bet().Build();
        ids.Add(filter3Bet.Id);
        _expression = _expression.Replace(filter.Id.ToString(), filter3Bet.Id.ToString());
      }
      // The new list holds one id per distinct original, so [5, 5] becomes a single entry.
      _filterIds = ids;
      // The name is edited by substring replacement, so it changes only if it contains "Raised
      // 1st".
      return ChangeName(x => x.Replace("Raised 1st", "Did 3Bet"));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ExpressionBuilder CallRaiseToCall3Bet() {
      var ids = new List<int>();
      // Performs the same rewrite as Raise1stTo3Bet, but uses the CallRaiseToCall3Bet transform
      // and renames "Called Raise" to "Called 3Bet".
      foreach (var id in _filterIds.Distinct()) {
        var filter = id.GetEntityOrThrow<Filter>();
        var filter3Bet = Filter.Clone(filter).CallRaiseToCall3Bet().Build();
        ids.Add(filter3Bet.Id);
        _expression = _expression.Replace(filter.Id.ToString(), filter3Bet.Id.ToString());
      }
      _filterIds = ids;
      return ChangeName(x => x.Replace("Called Raise", "Called 3Bet"));
    }
  }
}
