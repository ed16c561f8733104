using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex
{
    /// <summary>
    /// One player's nickname with its HitedFilters list.
    /// </summary>
    public class PlayersHitedFilters
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayersHitedFilters(string nickname, List<int> hitedFilters)
        {
            this.Nickname = nickname;
            this.HitedFilters = hitedFilters;
        }

        public String Nickname;
        /// <summary>
        /// The initializer runs before the constructor body, whose argument then replaces this
        /// list, null included.
        /// </summary>
        public List<int> HitedFilters = new List<int>();
    }

    /// <summary>
    /// One street's conditions for a filter: the actions required of the player and of opponents,
    /// and the hashes that group them.
    /// </summary>
    public class StreetInFilter
    {
        public Streets Street;

        public bool IsLastStreet = false;

        /// <summary>
        /// Если хоть кто-то сделал действие на этой улице
        /// </summary>
        public bool HasAction = false;

        public StreetDetails StreetDetails;

        /// <summary>
        /// список действий, которые должны быть сделаны на этой улице
        /// </summary>
        public List<ActionInFilterRow> ActionsCase = new List<ActionInFilterRow>();

        /// <summary>
        /// список действий опов, которые должны быть сделаны на этой улице
        /// </summary>
        public List<ActionInFilterRow> ActionsOpp = new List<ActionInFilterRow>();

        /// <summary>
        /// эти хэши должны быть обязательно по разным сторонам (1 действие либо по хиту, либо по мису)
        /// </summary>
        public List<string> HitActionHashes = new List<string>();

        /// <summary>
        /// эти хэщи должны быть обязательно по этой стороне, в множестве kоторой они находятся (действия "OR")
        /// </summary>
        public List<string> OppActionHashes = new List<string>();

        /// <summary>
        /// данная улица не проверяет оппонентов
        /// </summary>
        public bool CheckOppsIsNotRequired = false;
    }
}
