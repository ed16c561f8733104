/*
 * Wraps a value with a checked flag and notifies subscribers through IsCheckedChanged, passing the
 * wrapper itself, whenever the flag actually flips.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class CheckableItem<T>
    {
        private Action<CheckableItem<T>> _isCheckedChanged;

        public event Action<CheckableItem<T>> IsCheckedChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
			add => _isCheckedChanged += value;

			[MethodImpl(MethodImplOptions.NoInlining)]
			remove => _isCheckedChanged -= value;
		}

		private bool _isChecked;
        public bool IsChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
			get { return _isChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
			set
            {
                // Assigning the same value again raises nothing, so handlers see only real
                // transitions; the field is stored before invoking, so handlers read the new
                // state.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    _isCheckedChanged?.Invoke(this);
                }
            }
        }

        private T _item;
        public T Item
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
			get { return _item; }
            [MethodImpl(MethodImplOptions.NoInlining)]
			set => _item = value;
		}
    }
}
