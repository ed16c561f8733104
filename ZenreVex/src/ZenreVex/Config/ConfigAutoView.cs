/*
 * Builds a settings panel at runtime by reflecting over the public instance fields of ConfigType,
 * one row per field that AutoViewAttribute does not mark IsIngored. Each row pairs a label looked
 * up in Property.TextProperty with an editor picked by field type and name suffix: a switch for
 * bool, a fixed size list for names ending in FontSize, a combo box or numeric text box for int
 * and double, and a color picker for strings ending in Brush. Editor bindings name only the field,
 * so they resolve against the inherited DataContext. ConfigType must be set before initialization,
 * because the rows are built once in OnInitialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigAutoView : StackPanel
    {
        public ConfigAutoView()
        {
        }

        /// <summary>
        /// Registers ConfigType with a default of null, so a view that never sets it has no type to
        /// reflect over.
        /// </summary>
        static ConfigAutoView()
        {

            ConfigTypeProperty = DependencyProperty.Register("ConfigType", typeof(Type), typeof(ConfigAutoView),
                new PropertyMetadata(null));
        }
        public static readonly DependencyProperty ConfigTypeProperty;

        public Type ConfigType
        {
            get { return (Type)GetValue(ConfigTypeProperty); }
            set { SetValue(ConfigTypeProperty, value); }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // A field with no AutoViewAttribute is shown; a field that has one is shown only when
            // IsIngored is false.
            ConfigType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Where(x => !x.HasCustomAttribute<AutoViewAttribute>() || !x.GetCustomAttribute<AutoViewAttribute>().IsIngored).ForEach(ShowField);
        }

        private void ShowField(FieldInfo fieldInfo)
        {
            // Puts a Separator only between rows, never before the first one.
            if (Children.Count > 0)
            {
                Children.Add(new Separator());
            }

            Children.Add(ConstructRow(fieldInfo).AlignToStretchCenter());
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins, so a double named OppsFontSize
        /// gets the font size list, never the numeric text box. Any field that matches no branch
        /// throws NotImplementedException.
        /// </summary>
        DockPanel ConstructRow(FieldInfo fieldInfo)
        {

            var textBlock = GetTextBlock(fieldInfo.Name).AlignLeftCenter();
            DockPanel.SetDock(textBlock, Dock.Left);

            var dockPanel = new DockPanel();
            dockPanel.Children.Add(textBlock);

            if (fieldInfo.FieldType == typeof(bool))
            {
                var toggleButton = new ToggleButton
                    {
                        Style = (Style)Application.Current.FindResource("SwitchStyle")
                    }
                    .AlignRightCenter()
                    .WithMargin(left: 20, right: 16)
                    .WithDock(Dock.Right);

                toggleButton.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(fieldInfo.Name)
                    {
                        Mode = BindingMode.TwoWay
                    });

                dockPanel.Children.Add(toggleButton);
                return dockPanel;
            }
            if (fieldInfo.Name.EndsWith("FontSize"))
            {
                // A name ending in FontSize is accepted only on a double field, because the fixed
                // list below holds doubles bound through SelectedItem.
                if (fieldInfo.FieldType != typeof(double))
                    throw new InvalidOperationException(string.Format("Type of {0} should be double", fieldInfo.Name));

                var textBox = new ComboBox().AlignRightCenter().WithMargin(left: 20).WithDock(Dock.Right);

                textBox.ItemsSource = new List<double> { 7, 9, 10, 11, 12, 14, 16, 18, 24, 30, 36, 42 };

                textBox.SetBinding(Selector.SelectedItemProperty,
                    new Binding(fieldInfo.Name)
                    {
                        Mode = BindingMode.TwoWay
                    });

                dockPanel.Children.Add(textBox);
                return dockPanel;

            }
            if (fieldInfo.FieldType == typeof(int) || fieldInfo.FieldType == typeof(double))
            {
                // For ConfigType ConfigDataViewGeneral this looks for
                // ZenreVex.Config.ConfigDataViewGeneralViewModel; if no such type is found, type
                // is null and the code falls through to the text box.
                var type = Type.GetType(string.Format("ZenreVex.Config.{0}ViewModel", ConfigType.Name));

                // For field MaxOppsToShowOpps the view model would need a property
                // AvailableMaxOppsToShowOpps; its value is bound below as the combo box items.
                var editionProperty = type?.GetProperties().FirstOrDefault(x => x.Name == string.Format("Available{0}", fieldInfo.Name));

                if (editionProperty != null)
                {
                    var comboBox = new ComboBox().AlignRightCenter().WithMargin(left: 20).WithDock(Dock.Right);
                    comboBox.SetBinding(ItemsControl.ItemsSourceProperty,
                        new Binding(editionProperty.Name)
                        {
                            Mode = BindingMode.OneWay
                        });

                    comboBox.SetBinding(Selector.SelectedItemProperty,
                        new Binding(fieldInfo.Name)
                        {
                            Mode = BindingMode.TwoWay
                        });

                    dockPanel.Children.Add(comboBox);
                }
                else
                {
                    var textBox = new TextBox().AlignRightCenter().WithMargin(left: 20).WithDock(Dock.Right);

                    if (fieldInfo.FieldType == typeof(double))
                        DoubleTextBoxBehavior.SetEnable(textBox, true);
                    else if (fieldInfo.FieldType == typeof(int))
                        IntTextBoxBehavior.SetEnable(textBox, true);

                    // The binding targets the behavior's Value property instead of Text, so the
                    // field gets a typed number, and PropertyChanged pushes each edit to the
                    // source without waiting for focus loss.
                    textBox.SetBinding(fieldInfo.FieldType == typeof(double) ? DoubleTextBoxBehavior.ValueProperty : IntTextBoxBehavior.ValueProperty,
                        new Binding(fieldInfo.Name)
                        {
                            Mode = BindingMode.TwoWay,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        });

                    textBox.MinWidth = 25;
                    // The check ignores case, so SizeInBB and sizeinbb both get a trailing "bb"
                    // label beside the box.
                    if (fieldInfo.Name.ToLower().EndsWith("inbb"))
                    {
                        var container = new StackPanel() { Orientation = Orientation.Horizontal }.WithChildren(textBox.AlignLeftCenter(),
                            new TextBlock() { Text = "bb" }.AlignLeftCenter().WithMargin(left: 8)
                            ).WithDock(Dock.Right).AlignRightCenter();

                        dockPanel.Children.Add(container);
                    }
                    else
                        dockPanel.Children.Add(textBox);
                }
                return dockPanel;
            }

            if (fieldInfo.FieldType == typeof(string) && fieldInfo.Name.EndsWith("Brush"))
            {
                var selectedColorPicker = new ColorPickerView().AlignRightCenter().WithMargin(left: 20).WithDock(Dock.Right);
                // The picker's DataContext becomes the brush string itself instead of the config
                // object.
                selectedColorPicker.SetBinding(FrameworkElement.DataContextProperty, fieldInfo.Name);

                dockPanel.Children.Add(selectedColorPicker);
                return dockPanel;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each shown field needs a static property named exactly like it on Property.TextProperty,
        /// read with a null target, for its label text.
        /// </summary>
        private FrameworkElement GetTextBlock(string propertyName)
        {
            var type = typeof(Property.TextProperty);

            var textBlock = new TextBlock { Text = (string)type.GetProperty(propertyName).GetValue(null, null), MaxWidth = 450, TextWrapping = TextWrapping.Wrap };
            // An optional static property named like the field plus "Description" adds a help icon
            // whose tooltip holds that text; without it the plain label is returned.
            var description = type.GetProperty(propertyName + "Description");

            if (description == null)
                return textBlock;

            return new StackPanel() { Orientation = Orientation.Horizontal }.WithChildren(
                                                    textBlock,
                                                    new HelpToolTip { ToolTip = description.GetValue(null, null) }.WithMargin(left: 4).AlignLeftCenter()
                                                );
        }
    }
}
