/*
 * Ranks a match between lowercased text and the search text: 0 for a prefix, 1 for a substring, 2
 * when there are at least two space-separated words and all occur in the text, otherwise
 * int.MaxValue for no hit.
 */
using System;
using System.Linq;
using Common;
// ReSharper disable ArrangeRedundantParentheses

namespace ZenreVex.Common.SearchDialog
{
    public class SearchHitPolicyWordByWord : ISearchHitPolicy
	{
		private string filterString;
		private string[] strings;
		
        public int GetHitSearchedTextPriority(string text, string searchedText)
		{
			if (String.IsNullOrWhiteSpace(text)) return Int32.MaxValue;
			text = text.ToLower();

			if (text.Contains(searchedText))
				return text.StartsWith(searchedText) ? 0 : 1;

			// Keeps the split words while the search text is unchanged across calls.
			if (filterString != searchedText)
			{
				filterString = searchedText;
				strings = searchedText.Split(' ').NotEqual("").ToArray();
			}
			return strings.Length > 1 && strings.All(x => text.Contains(x)) ? 2 : int.MaxValue;
		}
	}
}
