/*
 * Carries one drag's payload as objects keyed by type, plus the drop point that the drop handler
 * fills in.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Common
{
    public partial class DragInfo
    {
        /// <summary>
        /// AddOrSet keys entries by type, so adding a second object under the same type key
        /// replaces the first one.
        /// </summary>
        public Dictionary<Type, object> Datas;
        public Point DropPoint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetData<T>()
        {
            // Matching is by the value's runtime type, so a subclass or interface matches too; the
            // first match in dictionary order wins, and no match gives null for reference types.
            return (T)Datas.FirstOrDefault(kv => kv.Value is T).Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DragInfo AddData<T>(T data)
        {
            // The key is the static type T, whereas AddDataAndCast keys by the object's runtime
            // type and ignores null.
            Datas.AddOrSet(typeof(T), data);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddDataAndCast(object data)
        {
            if (data != null)
            {
                Datas.AddOrSet(data.GetType(), data);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<IDependsOnDropTarget> GetDatasDependantOnDropTarget()
        {
            return Datas.Values.OfType<IDependsOnDropTarget>();
        }
    }
}
