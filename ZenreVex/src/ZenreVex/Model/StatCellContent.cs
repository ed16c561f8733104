/*
 * Typed cell content that points at a MultiEntity of type T through the inherited EntityId. It
 * adds the entity's own filter ids to the base filter-import list and takes its text from that
 * entity's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public partial class StatCellContent<T> : StatCellContent, IMultiEntityContainer<T>, IMultiEntityContainer where T : MultiEntity
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatCellContent()
			: base()
		{
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatCellContent(int entityId)
			: base(entityId)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
		{
			if (importedItemdsIds == null)
			{
				throw new ArgumentNullException(nameof(importedItemdsIds));
			}

			// The entity is looked up by EntityId. When it implements IHasFiltersToImport, Union
			// merges its ids with the base ones and drops duplicates, so an id returned by both
			// sides appears once.
			var entity = MultyEntityExtensions.GetEntity<T>(EntityId);
			if (entity is IHasFiltersToImport)
			{
				return ((IHasFiltersToImport)entity).GetFiltersToImport(importedItemdsIds)
					.Union(base.GetFiltersToImport(importedItemdsIds));
			}

			return base.GetFiltersToImport(importedItemdsIds);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			var multiEntityRep = Workflow.Get<Repository<T>>();
			if (multiEntityRep != null)
			{
				var multiEntity = (MultiEntity)multiEntityRep.GetById(EntityId);
				if (multiEntity?.Name != null)
				{
					return multiEntity.Name;
				}
			}

			// This fallback runs when no Repository<T> is available, or when the entity or its
			// name is null; for T = Filter and EntityId 7 it gives "Filter, id=7".
			return string.Format("{0}, id={1}", typeof(T).Name, EntityId);
		}
	}
}
