/*
 * Wraps a named template around a child view model built by the supplied factory. Each Changed
 * event from the child and each Name change after construction saves the whole template to its
 * repository, so edits are stored at once. IsInEditMode is switched on through
 * EnableEditModeCommand.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	public class TemplateViewModel<T, TViewModel> : ViewModelBase<Template<T>>, IHasChangedEvent<TViewModel>
		where TViewModel : ViewModelBase<T>, IHasChangedEvent<TViewModel>
	{
		private readonly Func<T, TViewModel> viewModelConstructor;

		private string name;

		private bool isInEditMode;

		private TViewModel value;

		public event Action<TViewModel> Changed;

		/// <summary>
		/// The base is told not to set the model, so SetModel runs here only after the factory
		/// field it needs has been assigned.
		/// </summary>
		public TemplateViewModel(Template<T> model, Func<T, TViewModel> viewModelConstructor)
			: base(model, false)
		{
			this.viewModelConstructor = viewModelConstructor;
			SetModel(model);

			//Saving name changes
			PropertyChanged += base_PropertyChanged;
		}

		public override void SetModel(Template<T> model)
		{
			Value = viewModelConstructor(model.Value);
			Value.Changed += onChildChanged;
			// Name is set after Value, because the save that a Name change triggers calls
			// GetModel, which reads Value.
			Name = model.Name;
		}

		private void onChildChanged(TViewModel obj)
		{
			Workflow.Get<Repository<Template<T>>>().SaveObject(GetModel());
		}

		public override Template<T> GetModel(Template<T> model)
		{
			model.Value = Value.GetModel();
			model.Name = Name;
			return model;
		}

		public string Name
		{
			get { return name; }
			set
			{
				name = value;
				RaisePropertyChanged();
			}
		}

		public bool IsInEditMode
		{
			get { return isInEditMode; }
			set
			{
				isInEditMode = value;
				RaisePropertyChanged();
			}
		}

		public TViewModel Value
		{
			get { return value; }
			set
			{
				this.value = value;
				RaisePropertyChanged();
			}
		}

		public ICommand EnableEditModeCommand
		{
			get
			{
				return new RelayCommand(() =>
				{
					IsInEditMode = true;
				});
			}
		}

		/// <summary>
		/// Changes to any other property, including IsInEditMode, are not saved.
		/// </summary>
		private void base_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Name")
			{
				Workflow.Get<Repository<Template<T>>>().SaveObject(GetModel());
			}
		}
	}
}
