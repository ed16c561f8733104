/*
 * Streams poker hands from the handhistory table one at a time, running one query per id as the
 * enumeration advances instead of loading all hands up front. Reset restarts over the same id
 * sequence given to the constructor.
 */
using System;
using System.Linq;
using ZenreVex.Common;
using Common;
using System.Collections;
using System.Collections.Generic;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Database
{
    public class HandsFromDatabaseSequentialEnumerator : IEnumerator<Hand>
    {
        private readonly IEnumerable<int> ids;
        IEnumerator<int> _enumerator;
        private Hand m_current;

        public HandsFromDatabaseSequentialEnumerator (IEnumerable<int> handsIds)
        {
            _enumerator = handsIds.GetEnumerator();
            ids = handsIds;
        }

        public bool MoveNext()
        {
            bool flag = false;
            int handId;
            while (!flag)
            {
                if (!_enumerator.MoveNext())
                    return false;
                handId = _enumerator.Current;
                // Id 0 is skipped without a query.
                if (handId == 0)
                    continue;
                try
                {
                    string query = "select hh_id, room_id,hh from handhistory WHERE hh_id = " + handId;
                    // When no row matches, FirstOrDefault yields null and MoveNext still returns
                    // true, so Current can be null.
                    m_current = query.ExecuteQuery(dr => Hand.FromDatabaseHh(dr[0].ToInt(), (Poker.Rooms)dr[1].ToInt(), dr[2].ToString())).FirstOrDefault();
                    flag = true;
                }
                catch (Exception ex)
                {
                    // A failing query is logged and the loop moves on to the next id instead of
                    // ending the enumeration.
                    LogSessions.Database.LogExceptionUnique("In HandsFromDatabaseSequentialEnumerator.MoveNext", ex);
                }
            }
            return true;
        }

        public void Reset()
        {
            _enumerator = ids.GetEnumerator();
            Dispose();
        }

        public Hand Current
        {
            get
            {
                return m_current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public void Dispose()
        {
            
        }
    }
}
