namespace ZenreVex.FilterEditor
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using JetBrains.Annotations;


    /// <summary>
    /// Представление списка выбранных фильтров
    /// </summary>
    public partial class SelectedFilterGroupsView : UserControl
    {
        /// <summary>
        /// Константа, определяющая класс прокси для свойства Title
        /// и указывающая на то, что свойство не доступно только
        /// для чтения. Класс DependencyProperty имеющий имя Title
        /// и значение типа String.
        /// </summary>
        [UsedImplicitly] public static readonly DependencyProperty TitleProperty;

        /// <summary>
        /// Константа, определяющая класс прокси для свойства ItemsToAdd
        /// и указывающая на то, что свойство не доступно только
        /// для чтения. Класс DependencyProperty имеющий имя ItemsToAdd
        /// и значение типа IList.
        /// </summary>
        [UsedImplicitly] public static readonly DependencyProperty ItemsToAddProperty;

        /// <summary>
        /// Свойство Title
        /// </summary>
        [UsedImplicitly]
        public string Title
        {
            // The wrapper only forwards to GetValue and SetValue, so values set by bindings or
            // styles are read and written the same way.
            get { return (string) GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Свойство ItemsToAdd
        /// </summary>
        [UsedImplicitly]
        public IList ItemsToAdd
        {
            // The value is null until set, as registered in the metadata below.
            get { return (IList) GetValue(ItemsToAddProperty); }
            set { SetValue(ItemsToAddProperty, value); }
        }

        public SelectedFilterGroupsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both properties are registered once per type, before any instance is created. The
        /// registered names must match the wrapper properties for XAML to bind them.
        /// </summary>
        static SelectedFilterGroupsView()
        {
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SelectedFilterGroupsView),
                                                        new PropertyMetadata(null));

            ItemsToAddProperty = DependencyProperty.Register("ItemsToAdd", typeof(IList), typeof(SelectedFilterGroupsView),
                                                             new PropertyMetadata(null));
        }
    }
}
