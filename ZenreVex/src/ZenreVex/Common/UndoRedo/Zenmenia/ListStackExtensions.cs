/*
 * Uses a List of undo/redo records as a stack whose top is index 0.
 */
using System.Collections.Generic;

namespace ZenreVex.Common.UndoRedo.Zenmenia
{
  public static class ListStackExtensions
  {
    public static void Push(this List<IUndoRedoRecord> list, IUndoRedoRecord item)
    {
      list.Insert(0, item);
    }

    public static IUndoRedoRecord Pop(this List<IUndoRedoRecord> list)
    {
      // On an empty list, indexing throws ArgumentOutOfRangeException.
      IUndoRedoRecord item = list[0];
      list.RemoveAt(0);
      return item;
    }
  }
}
