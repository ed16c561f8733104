/*
 * Provides the dialog form of the popup editor's view model, plus three template view-model types
 * and a selector that picks a WPF DataTemplate for each. When OK runs, the edited popup tree under
 * RootPopup is rebuilt into a Model.Popup and stored in DialogResult. DialogSuccess is raised only
 * after that, so PopupEditorService can close the window and then read the result. SelectTemplate
 * matches items against the three generic TemplateViewModel types, so the empty partial subclasses
 * below are matched through their base types.
 */
namespace ZenreVex.PopupHudEditor
{
    using Common;
    using System;
    using System.Windows;
    using System.Windows.Input;

    public partial class CustomPopupEditorViewModel : EditorViewModel, global::Common.IDialogViewModel<Model.Popup>
    {
        ICommand miOkCommand;
        Model.Popup miDialogResult;
        /// <summary>
        /// Sets DialogResult before raising DialogSuccess, so a handler that closes the window and
        /// then reads DialogResult gets the rebuilt popup rather than a stale value.
        /// </summary>
        void ExecuteOkCommand()
        {
            DialogResult = RootPopup.GetModel();
            DialogSuccess?.Invoke();
        }

        /// <summary>
        /// This override always returns false, so preview cannot run from the dialog form of the
        /// editor.
        /// </summary>
        public override bool PreviewCanExecute()
        {
            return false;
        }

        #region Properties

        public ICommand OkCommand
        {
            get
            {
                return miOkCommand;
            }

            set
            {
                miOkCommand = value;
            }
        }

        public event Action DialogSuccess;

        public event Action DialogCanceled;

        public Model.Popup DialogResult
        {
            get
            {
                return miDialogResult;
            }

            set
            {
                miDialogResult = value;
            }
        }

        #endregion Properties
    }

    public partial class FontTemplateViewModel : TemplateViewModel<FontOptions, FontOptionsViewModel>
    {
    }

    public partial class BorderTemplateViewModel : TemplateViewModel<BorderOptions, BorderOptionsViewModel>
    {
    }

    public partial class CellBackgroundTemplateViewModel : TemplateViewModel<Model.CellBackground, Model.CellBackgroundViewModel>
    {
    }

    #region DataTemplate selector

    /// <summary>
    /// Each template property starts as null, so SelectTemplate returns null for an item type whose
    /// template was never assigned.
    /// </summary>
    public class TemplatesDataTepmlateSelector : System.Windows.Controls.DataTemplateSelector
    {
        DataTemplate miFontpOptionsTemplate;
        DataTemplate miBorderOptionsTemplate;
        DataTemplate miCellBackgroundTemplate;

        public DataTemplate FontpOptionsTemplate
        {
            get
            {
                return miFontpOptionsTemplate;
            }

            set
            {
                miFontpOptionsTemplate = value;
            }
        }

        public DataTemplate BorderOptionsTemplate
        {
            get
            {
                return miBorderOptionsTemplate;
            }

            set
            {
                miBorderOptionsTemplate = value;
            }
        }

        public DataTemplate CellBackgroundTemplate
        {
            get
            {
                return miCellBackgroundTemplate;
            }

            set
            {
                miCellBackgroundTemplate = value;
            }
        }

        /// <summary>
        /// Checks font, border and cell background in that order; an item that matches none of
        /// them, including null, goes to the base selector.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is TemplateViewModel<FontOptions, FontOptionsViewModel>)
            {
                return FontpOptionsTemplate;
            }
            else if (item is TemplateViewModel<BorderOptions, BorderOptionsViewModel>)
            {
                return BorderOptionsTemplate;
            }
            else if (item is TemplateViewModel<Model.CellBackground, Model.CellBackgroundViewModel>)
            {
                return CellBackgroundTemplate;
            }

            return base.SelectTemplate(item, container);
        }
    }

    #endregion DataTemplate selector
}
