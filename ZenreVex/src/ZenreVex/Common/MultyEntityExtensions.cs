/*
 * Extension methods that turn integer ids and MultiEntity objects into repository operations,
 * mostly by resolving the Repository<T> for the entity type from Workflow at the moment of the
 * call. Filters go through a lazily cached repository instead. Id lookups come as a presence test,
 * a nullable fetch and a throwing fetch, and the sequence variants map ids through the nullable
 * fetch and drop misses. The naming helpers build a clone name not yet used in the repository, and
 * a file name from name, id and an extension that depends on the lock state.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using JetBrains.Annotations;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	public static class MultyEntityExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsValidEntityId<T>([CanBeNull] this int id) where T : MultiEntity
		{
		    return Workflow.GetOrThrow<Repository<T>>().GetById(id) != null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T GetEntityOrThrow<T>(this int id) where T : MultiEntity
		{
			return Workflow.GetOrThrow<Repository<T>>().GetByIdOrThrow(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[CanBeNull]
		public static T GetEntity<T>(this int id) where T : MultiEntity
		{
		    return Workflow.GetOrThrow<Repository<T>>().GetById(id);
		}

	    /// <summary>
	    /// Resolved from Workflow once, on the first access to Value, and then reused by every
	    /// later GetFilter call.
	    /// </summary>
	    public static Lazy<Repository<Filter>> FiltersRep =
	        new Lazy<Repository<Filter>>(Workflow.GetOrThrow<Repository<Filter>>);

		[MethodImpl(MethodImplOptions.NoInlining)]
		[CanBeNull]
		public static Filter GetFilter(this int id)
		{
			return FiltersRep.Value.GetById(id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T SaveEntity<T>(this T obj) where T : MultiEntity
		{
			Workflow.Get<Repository<T>>().SaveObject(obj);
			return obj;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetEntityTypeName<T>([CanBeNull] this T obj) where T : MultiEntity
		{
			return "not implemented";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		[ItemNotNull]
		public static System.Collections.Generic.IEnumerable<T> GetEntities<T>
			(this System.Collections.Generic.IEnumerable<int> en) where T:MultiEntity
		{
			// Ids with no matching entity come back null from GetEntity and are dropped, so the
			// result can be shorter than the input. The sequence is lazy, so lookups run only when
			// it is enumerated.
			return en.Select(x => x.GetEntity<T>()).NotNull();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		[ItemNotNull]
		public static System.Collections.Generic.IEnumerable<Filter> GetFilters
			(this System.Collections.Generic.IEnumerable<int> en)
		{
			return en.Select(x => x.GetFilter()).NotNull();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[NotNull]
		public static string CreateCloneName<T>([NotNull] this T baseEntity) where T : MultiEntity
		{
			var rep = Workflow.GetOrThrow<Repository<T>>();

			var name = baseEntity.Name;
			// Numbering always starts at 1, even when the bare name is free: a base named "Tree"
			// gives "Tree1", or "Tree2" if "Tree1" already exists.
			var i = 1;
			var resName = name + i;
			while (rep.ListObjects.Any(x => x.Name == resName))
			{
				i++;
				resName = name + i;
			}
			return resName;
		}

		[NotNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetFileName<T>([NotNull] this T entity, string name=null) where T:MultiEntity
		{
			// An explicit name overrides the entity's own name. Locked entities get the type's
			// locked extension instead of the normal one.
			return  SavingByNameIdService.GetFileName(name ?? entity.Name, entity.Id,
				 entity.IsLocked ? PathsProvider.GetExtensionLocked<T>() : PathsProvider.GetExtension<T>());
		}
	}
}
