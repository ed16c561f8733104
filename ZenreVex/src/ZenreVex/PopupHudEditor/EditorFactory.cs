/*
 * Maps model types to factories that build editor view models. RegisterViewModel wraps a typed
 * constructor in an object-typed delegate keyed by typeof(T). GetViewModel looks the delegate up
 * by the model's runtime type.
 */
namespace ZenreVex.PopupHudEditor
{
    using global::Common;
    using Common.UndoRedo.Zenmenia;
    using System;
    using System.Collections.Generic;

    public class EditorFactory
    {
        public static Dictionary<Type, object> Data = new Dictionary<Type, object>();

        public static void RegisterViewModel<T>(Func<T, UndoRedoManager, object, ViewModelBase> constructor)
        {
            Data.AddOrSet(typeof(T), new Func<object, UndoRedoManager, object, ViewModelBase>((x, y, z) => constructor((T)x, y, z)));
        }

        public static ViewModelBase GetViewModel<T>(T model, UndoRedoManager undoRedoManager, object parent)
        {
            // The lookup uses model.GetType(), not T, so a derived model type needs its own
            // registration; a null model throws before any lookup.
            return Data.GetValue(model.GetType()).Cast<Func<object, UndoRedoManager, object, ViewModelBase>>()(model, undoRedoManager, parent);
        }
    }
}
