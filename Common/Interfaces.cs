namespace Common
{
    /// <summary>An object that makes a deep copy of itself.</summary>
    public interface ICloneable<out T>
    {
        T Clone();
    }

    /// <summary>An object that takes over the data of another of its kind.</summary>
    public interface ICopyable<in T>
    {
        void CopyFrom(T other);
    }

    /// <summary>An object that knows its default state: Default() gives a new object in that state.</summary>
    public interface IHasDefault<out T>
    {
        T Default();
    }

    /// <summary>An object known by an int id.</summary>
    public interface IHasId
    {
        int Id { get; }
    }

    /// <summary>An object known by an id of type T.</summary>
    public interface IHasId<out T>
    {
        T Id { get; }
    }

    /// <summary>Turns a TIn into a TOut.</summary>
    public interface IConverter<in TIn, out TOut>
    {
        TOut Convert(TIn value);
    }

    /// <summary>Loads the item of a key for a <see cref="KeyValueCache{TKey,TValue}"/>.</summary>
    public interface IItemLoader<in TKey, out TValue>
    {
        TValue LoadItem(TKey key);
    }
}

namespace Common
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>A dialog's view model: it raises DialogSuccess (with DialogResult set) or DialogCanceled to close the dialog.</summary>
    public interface IDialogViewModel<T>
    {
        event Action DialogSuccess;

        event Action DialogCanceled;

        T DialogResult { get; }
    }

    /// <summary>Told when the window that shows it is closing.</summary>
    public interface IParentWindowClosingObserver
    {
        void OnParentWindowClosing();
    }

    /// <summary>Told when the scroll viewer it is attached to scrolls vertically.</summary>
    public interface IVerticalScrollingObserver
    {
        void OnVerticalScroll(double extentHeight, double verticalOffset, double viewportHeight);
    }

    /// <summary>Shows messages to the user.</summary>
    public interface IMessageDialogService
    {
        void ShowOkDialog(string message);

        MessageBoxResult ShowYesNoCancelDialog(string message, bool withCancel = true);
    }

    /// <summary>The open, save and folder dialogs; null (or an empty choice) when the user cancels.</summary>
    public interface IFileDialogs
    {
        string ChooseDirectory(string initialDirectory = null);

        string ChooseFileToSave(string initialPath, string extension);

        List<string> ChooseFiles(bool multiselect, string filter = null);
    }
}

namespace Common
{
    /// <summary>An object that can tell whether it still holds its default state.</summary>
    public interface IHasIsDefault
    {
        bool IsDefault();
    }
}
