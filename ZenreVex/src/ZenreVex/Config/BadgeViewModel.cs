/*
 * Edit-side view model for a badge: SetModel copies a Badge into bindable properties and child
 * view models, and GetModel writes them back into a Badge the caller passes in. Only the image
 * file name goes into the model. The full ImagePath is rebuilt from Directories.Images on every
 * SetModel, and ChangeImageCommand copies a picked file into that folder before updating both.
 * SetModel has to run before GetModel, because GetModel dereferences Expression, Border and
 * FontOptions, which SetModel creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Helpers;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    public partial class BadgeViewModel : MultiEntityViewModel<Badge>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(Badge model)
        {
            // Joins the images folder and the stored file name with a backslash, so a name
            // star.png gives <Root>\Config\Images\star.png.
            ImagePath = Directories.Images + "\\" + model.ImageFileName;

            base.SetModel(model);
            ImageFileName = model.ImageFileName;

            // Child view models are rebuilt from the model on each call rather than updated in
            // place. The expression one is flagged ShouldBeBoolean.
            Expression = new StatisticalExpressionViewModel(model.StatisticalExpression) { ShouldBeBoolean = true };
            Text = model.Text;
            Border = new BorderOptionsViewModel(model.Border);
            FontOptions = new FontOptionsViewModel(model.FontOptions);

            // BackgroundPicker is dereferenced here, so it must be assigned before SetModel runs.
            // The picker and Background both start from the model's colour string.
            BackgroundPicker.SelectedColor = model.Background;
            Background = model.Background;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Badge GetModel(Badge model)
        {
            // Fills the passed model in place and returns that same instance, writing the base
            // fields first and then the badge's own.
            base.GetModel(model);
            model.ImageFileName = ImageFileName;
            model.StatisticalExpression = Expression.GetModel();
            // IsText is derived rather than edited: it is true only when Text has a non-whitespace
            // character. A Text of "  " gives IsText false, while the blanks are still saved in
            // Text.
            model.IsText = !string.IsNullOrWhiteSpace(Text);
            model.Text = Text;
            model.Border = Border.GetModel();
            model.Background = Background;
            model.FontOptions = FontOptions.GetModel();
            return model;
        }

        private string imagePath;

        public string ImagePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return imagePath; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                imagePath = value;
                RaisePropertyChanged(nameof(ImagePath));
            }
        }

        private string imageFileName;

        public string ImageFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return imageFileName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                imageFileName = value;
                RaisePropertyChanged(nameof(ImageFileName));
            }
        }

        private StatisticalExpressionViewModel expression;

        public StatisticalExpressionViewModel Expression
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return expression; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                expression = value;
                RaisePropertyChanged(nameof(Expression));
            }
        }

        private string text;

        public string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return text; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        private ColorPickerViewModel borderBrushPicker;

        public ColorPickerViewModel BorderBrushPicker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return borderBrushPicker; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                borderBrushPicker = value;
                RaisePropertyChanged(nameof(BorderBrushPicker));
            }
        }

        private string background;

        public string Background
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return background; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                background = value;
                RaisePropertyChanged(nameof(Background));
            }
        }

        private ColorPickerViewModel backgroundPicker;

        public ColorPickerViewModel BackgroundPicker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return backgroundPicker; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                backgroundPicker = value;
                RaisePropertyChanged(nameof(BackgroundPicker));
            }
        }

        private FontOptionsViewModel fontOptions;

        public FontOptionsViewModel FontOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fontOptions; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fontOptions = value;
                RaisePropertyChanged(nameof(FontOptions));
            }
        }

        private BorderOptionsViewModel border;

        public BorderOptionsViewModel Border
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return border; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                border = value;
                RaisePropertyChanged(nameof(Border));
            }
        }

        /// <summary>
        /// Each read of this property returns a new RelayCommand wrapping the same steps.
        /// </summary>
        public ICommand ChangeImageCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new RelayCommand(() =>
                {
                    var filenames = Workflow.Get<IFileDialogs>().ChooseFiles(false, FileDialogHelper.ImageFilter);
                    // No file chosen (a null result or an empty list) ends the command with
                    // nothing changed.
                    var filename = filenames?.FirstOrDefault();
                    if(filename == null)
                        return;

                    string path;
                    // Target path for the chosen file under the images folder. Its directory is
                    // created if missing so the copy has somewhere to land.
                    path = FileHelper.GetFilePathInAnotherDir(filename, Directories.Images);
                    DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(path));

                    try
                    {
                        // Both paths are compared fully resolved and case-insensitively, so
                        // picking a file already in the images folder skips the copy, since
                        // File.Copy of a file onto itself throws. An existing file with the target
                        // name is overwritten.
                        if(!string.Equals(Path.GetFullPath(filename), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
                            File.Copy(filename, path, true);
                    }
                    catch(Exception exception)
                    {
                        // A failed copy is shown to the user and leaves ImagePath and
                        // ImageFileName as they were.
                        MessageBox.Show(exception.Message);
                        return;
                    }
                    // ImageFileName is the value GetModel persists. ImagePath is never written to
                    // the model.
                    ImagePath = path;
                    ImageFileName = FileHelper.GetJustFileName(path);
                });
            }
        }

        public ICommand OpenExpressionHelperCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new RelayCommand(OpenExpressionHelperExecute); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenExpressionHelperExecute()
        {
            UrlHelper.OpenUrl(ConfigLanguage.I.Language == Languages.Русский
                                  ? "http://help.example/Help/Index/ExpressionSyntax"
                                  : "http://help.example/Help/Index/ExpressionSyntax", LogSessions.Main);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeBackgroundExecute(string color)
        {
            Background = color;
        }

    }
}
