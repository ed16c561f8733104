/*
 * Quick notes settings window whose button saves the view model held in DataContext and then
 * closes, and which exposes a bindable NoteGroupName string.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Properties;
using ObteTia;
using ZenreVex.Common;
using JalriVo;

namespace ZenreVex.DataView {
  public partial class QuickNotesSettingsWindow : MaterialWindow {
    public QuickNotesSettingsWindow()
    {
      InitializeComponent();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
      // The cast assumes DataContext is a QuickNotesSettingsViewModel; saving happens before the
      // window closes.
      DataContext.Cast<QuickNotesSettingsViewModel>().Save();
      Close();
    }

    public string NoteGroupName
    {
      get => (string)GetValue(NoteGroupNameProperty);
      set => SetValue(NoteGroupNameProperty, value);
    }

    /// <summary>
    /// The default is null, so NoteGroupName stays null until a binding or caller sets it.
    /// </summary>
    public static readonly DependencyProperty NoteGroupNameProperty = DependencyProperty.Register(nameof(NoteGroupName), typeof(string), typeof(QuickNotesSettingsWindow), new PropertyMetadata(null));
  }
}
