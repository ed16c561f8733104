/*
 * Stores an expression string whose filter names have been turned into ids, plus the list of those
 * ids. ParseNames builds one from names, and ReplaceFilter swaps one id for another in both the
 * text and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Статистическое выражение.
    /// </summary>
    [ProtoContract]
    public partial class StatisticalExpression
    {
        [ProtoMember(1)]
        public string Value;

        [ProtoMember(2)]
        public List<int> FiltersIds;

        /// <summary>
        /// Runs once, when the type is first used, so the repository must already be registered in
        /// Workflow by then.
        /// </summary>
        public static Repository<Filter> FiltersRepository = Workflow.Get<Repository<Filter>>();

        /// <summary>
        /// Заменяет в строке имена найденных фильтров их ID.
        /// </summary>
        /// <param name="value">Строка с выражением.</param>
        public static StatisticalExpression ParseNames(string value)
        {
            // Empty or whitespace input returns an empty id list and leaves Value null.
            var answer = new StatisticalExpression { FiltersIds = new List<int>() };
            if (String.IsNullOrWhiteSpace(value))
                return answer;

            // "Won(Flop Bet)/(All)" splits on '(' into "Won", "Flop Bet)/" and "All)", giving the
            // names "Flop Bet" and "All". A piece that starts with ')' yields no name.
            foreach (var filterName in value.Split('(').Where(x => x.IndexOf(")", StringComparison.Ordinal) > 0)
                .Select(x => x.Substring(0, x.IndexOf(")", StringComparison.Ordinal))))
            {
                // Names not found in the repository stay as text and add no id.
                var filter = FiltersRepository.GetByName(filterName);

                if (filter != null)
                {
                    answer.FiltersIds.AddIfNotContains(filter.Id);
                    value = value.ReplaceFirst(filter.Name, filter.Id.ToString());
                }
            }

            answer.Value = value;
            return answer;
        }

        /// <summary>
        /// Заменяет ID.
        /// </summary>
        public void ReplaceFilter(int filterId, int filterIdToReplace)
        {
            // Only the parenthesised form changes, so "(12)" becomes "(34)" while a bare 12
            // elsewhere is kept.
            Value = Value.Replace("(" + filterIdToReplace + ")", "(" + filterId + ")");
            FiltersIds.Replace(x => x == filterIdToReplace, filterId);
        }
    }
}
