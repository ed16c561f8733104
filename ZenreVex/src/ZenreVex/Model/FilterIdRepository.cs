/*
 * Filter and filter-group ids are mapped to short ids through a ShortIdRepository, each with its
 * own table and a cap of ushort.MaxValue. The result is narrowed to ushort.
 */
using Common;

namespace ZenreVex.Model {
    public class FilterGroupsIdRepository : ShortIdRepository {
        public FilterGroupsIdRepository() : base("filter_groups_ids", ushort.MaxValue) {
        }

        public virtual ushort GetShort(int longId) {
            // New short ids stay below ushort.MaxValue, so this cast cannot overflow.
            return (ushort)GetShortId(longId);
        }
    }

    public class FilterIdRepository : ShortIdRepository {

        public FilterIdRepository() : base("filters_ids", ushort.MaxValue) {
        }

        public virtual ushort GetShort(int longId) {
            return (ushort)GetShortId(longId);
        }
    }

    public class FilterIdRepositoryForTests : FilterIdRepository {
        /// <summary>
        /// Skips the map and casts the given id, so Load is not needed and nothing is written to
        /// the table.
        /// </summary>
        public override ushort GetShort(int longId) {
            return (ushort)longId;
        }
    }

    public class FilterGroupsIdRepositoryForTests : FilterGroupsIdRepository {
        public override ushort GetShort(int longId) {
            return (ushort)longId;
        }
    }
}
