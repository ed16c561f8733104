/*
 * Edits one filter group's abbreviation, linked filter, colour and weak flag, and saves the group
 * whenever the linked filter or the colour changes. SetModel copies the model's values into these
 * properties, building a filter selector and a colour picker, and then subscribes to their change
 * events. Each of those events calls Save, which writes the properties back through GetModel and
 * persists the entity. The _forDeletion flag is true for the whole of SetModel, so any Save
 * reached while the properties are being filled does nothing.
 */
namespace ZenreVex.FilterEditor
{
    using System.ComponentModel;
    using global::Common;
    using ZenreVex.Common;
    using JetBrains.Annotations;
    using Model;


    /// <summary>
    /// Представление группы фильтра
    /// </summary>
    public partial class FilterGroupViewModel : ViewModelBase<FilterGroup>, ISelectable
    {
        #region Fields

        /// <summary>
        /// While true, Save does nothing; SetModel raises it before filling the properties and
        /// clears it afterwards.
        /// </summary>
        private bool _forDeletion;
        private string _abbreviation;
        private SelectableMultiEntityViewModel<Filter> _filter;
        private ColorPickerViewModel _colorPicker;
        private bool _isWeak;
        private bool _isSelected;

        #endregion

        #region Properties
        /// <summary>
        /// Аббревиатура
        /// </summary>
        public string Abbreviation
        {
            get { return _abbreviation; }
            set
            {
                _abbreviation = value;
                RaisePropertyChanged("Abbreviation");
            }
        }

        /// <summary>
        /// Фильтр
        /// </summary>
        [UsedImplicitly]
        public SelectableMultiEntityViewModel<Filter> Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                RaisePropertyChanged("Filter");
            }
        }

        /// <summary>
        /// Цвет
        /// </summary>
        [UsedImplicitly]
        public ColorPickerViewModel ColorPicker
        {
            get { return _colorPicker; }
            set
            {
                _colorPicker = value;
                RaisePropertyChanged("ColorPicker");
            }
        }

        /// <summary>
        /// Является ли слабым
        /// </summary>
        [UsedImplicitly]
        public bool IsWeak
        {
            get { return _isWeak; }
            set
            {
                // Only a real change raises IsWeak, so setting the same value again sends no
                // notification.
                if (_isWeak != value)
                {
                    _isWeak = value;
                    RaisePropertyChanged("IsWeak");
                }
            }
        }

        /// <summary>
        /// Выбран ли данный элемент
        /// </summary>
        [UsedImplicitly]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        [UsedImplicitly]
        public FilterGroupViewModel()
            : base(null)
        {

        }

        /// <summary>
        /// Заполнение представления данными модели
        /// </summary>
        [UsedImplicitly]
        public override void SetModel(FilterGroup model)
        {
            // Any Save triggered while the new values are being assigned is suppressed until the
            // last line of this method.
            _forDeletion = true;

            Abbreviation = model.Abbreviation;

            // The stored FilterId is resolved to its Filter entity, which becomes the selector's
            // current value.
            Filter = new SelectableMultiEntityViewModel<Filter>(model.FilterId.GetEntity<Filter>(), true);
            ColorPicker = new ColorPickerViewModel(model.Color);
            IsWeak = model.IsWeak;
            // Handlers are attached only after both objects exist, so building them does not cause
            // a save.
            Filter.PropertyChanged += PlayerOnPropertyChanged;
            ColorPicker.SelectedColorChanged += model_CollectionChanged;

            _forDeletion = false;
        }

        /// <summary>
        /// Записать данные в модель
        /// </summary>
        [UsedImplicitly]
        public override FilterGroup GetModel(FilterGroup model)
        {
            model.Abbreviation = Abbreviation;

            var filterModel = Filter.GetModel();

            // When no filter is selected, FilterId and Name keep whatever values the model already
            // held.
            if (filterModel != null)
            {
                model.FilterId = filterModel.Id;
                // The group's Name is copied from the selected filter rather than edited on its
                // own.
                model.Name = filterModel.Name;
            }

            model.Color = ColorPicker.SelectedColor;
            model.IsWeak = IsWeak;

            return model;
        }

        /// <summary>
        /// Сохраняет модель
        /// </summary>
        [UsedImplicitly]
        public void Save()
        {
            // The parameterless GetModel fills a model from the current properties, and SaveEntity
            // then persists it.
            if (!_forDeletion)
                GetModel().SaveEntity();
        }

        private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A selection change alone is not persisted, while every other property change
            // triggers a save.
            if (e.PropertyName != "IsSelected")
                Save();
        }

        /// <summary>
        /// The colour picker reports a property name, but any colour change saves the group.
        /// </summary>
        private void model_CollectionChanged(string propertyName)
        {
            Save();
        }

        private void PlayerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            Save();
        }
    }
}
