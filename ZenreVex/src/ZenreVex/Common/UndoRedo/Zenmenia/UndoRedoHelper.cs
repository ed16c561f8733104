/*
 * Records model replacements as undoable steps and sends undo and redo requests up an object's
 * parent chain. SetModel clones the current model before replacing it, and its undo step restores
 * that clone through SetModel itself, so restoring also pushes a step. GetManagersFromTree yields
 * managers from the source outward, and ExecuteUndo/ExecuteRedo act on the first one with pending
 * work.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using Common.ObjectCopier;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
	public class UndoRedoHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetModel<T>(ViewModelBase<T> vm, T model, UndoRedoManager undoRedoManager, IObjectCopier iObjectCopier)
		{
			var buf = iObjectCopier.Clone(vm.GetModel());
			undoRedoManager.Push(new UndoRedoOperation<object>(x => SetModel(vm, buf, undoRedoManager, iObjectCopier)), null, "");
			vm.SetModel(model);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ExecuteUndo(object source)
		{
			var managers = GetManagersFromTree(source).ToList();
			if (managers.Count == 0)
				return;
			if (managers.All(x => !x.HasUndoOperations))
				return;
			// Both branches pick the first manager with pending undo steps, since the check above
			// ensures a lone manager has some.
			if (managers.Count == 1)
				managers[0].Undo();
			else
				managers.First(x => x.HasUndoOperations).Undo();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ExecuteRedo(object source)
		{
			var managers = GetManagersFromTree(source).ToList();
			if (managers.Count == 0)
				return;
			if (managers.All(x => !x.HasRedoOperations))
				return;
			if (managers.Count == 1)
				managers[0].Redo();
			else
				managers.First(x => x.HasRedoOperations).Redo();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<UndoRedoManager> GetManagersFromTree(object source)
		{
			if (source is IUndoRedoScope)
			{
				yield return source.Cast<IUndoRedoScope>().UndoRedoManager;
			}
			object ihasParent = source as IHasParent;
			
			// Ends when a parent is null or does not implement IHasParent, so managers come
			// nearest-first.
			while (ihasParent is IHasParent)
			{
				ihasParent = ihasParent.Cast<IHasParent>().Parent;
				if (ihasParent is IUndoRedoScope)
					yield return ihasParent.Cast<IUndoRedoScope>().UndoRedoManager;
			}
		}
	}
}
