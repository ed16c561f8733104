/*
 * Evaluates boolean expression strings with NCalc and memoises the results in two static
 * dictionaries, one for expressions up to 25 characters and one for longer ones. Each dictionary
 * is locked on itself. Entries are never removed.
 */
using System;
using System.Collections.Generic;
using NCalc;

namespace ZenreVex
{
	public class HandStrengthExpressionHelper
	{
		public static Dictionary<string, bool> ShortCache;
		public static Dictionary<string, bool> LongCache;

		static HandStrengthExpressionHelper()
		{
			ShortCache = new Dictionary<string, bool>();
			LongCache = new Dictionary<string, bool>();
		}

		public static bool Evaluate(string expression)
		{
			// fast classify
			if (expression.Length == 4)
			{
				return true;
			}

			if (expression.Length == 5)
			{
				return false;
			}
			else if (expression.Length <= 25)
			{
				bool value;

				lock (ShortCache)
					if (ShortCache.TryGetValue(expression, out value))
						return value;

				// The second lock checks again because another thread may add the key between the
				// two locks, and Dictionary.Add would throw on a duplicate key.
				lock (ShortCache)
				{
					if (!ShortCache.TryGetValue(expression, out value))
					{
						// The expression is lowercased for evaluation but cached under its
						// original text, so spellings that differ only in case get separate
						// entries.
						value = Convert.ToBoolean(new NCalc.Expression(expression.ToLower(), EvaluateOptions.NoCache).Evaluate());
						ShortCache.Add(expression, value);
					}

					return value;
				}


			}

			bool longValue;
			lock (LongCache)
				if (LongCache.TryGetValue(expression, out longValue))
					return longValue;

			lock (LongCache)
			{
				if (!LongCache.TryGetValue(expression, out longValue))
				{
					longValue = Convert.ToBoolean(new NCalc.Expression(expression.ToLower(), EvaluateOptions.NoCache).Evaluate());
					LongCache.Add(expression, longValue);
				}

				return longValue;
			}
		}
	}
}
