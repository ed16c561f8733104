using System;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>An editor element that can hold the focus of its stat page.</summary>
    public interface IFocusable
    {
        bool IsFocused { get; set; }
    }

    /// <summary>A focusable element that tells when it gets and loses the focus.</summary>
    public interface IFocusable<T> : IFocusable
    {
        event Action<T> GotFocus;

        event Action<T> LostFocus;
    }
}
