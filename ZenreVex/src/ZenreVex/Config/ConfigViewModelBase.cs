/*
 * Base for config view models: it keeps a cloned snapshot of the model to detect edits, saves only
 * when the current model differs, and resets to defaults after a yes answer.
 */
namespace ZenreVex.Config
{
	using System;
	using System.Windows;
	using System.Windows.Input;

	using KellermanSoftware.CompareNetObjects;

	using global::Common;
	using global::Common.CompositeEvents;

	using ZenreVex.Common;

	public abstract class ConfigViewModelBase<T> : ViewModelBase<T>
		where T : SingleFileObject<T>, ICloneable<T>, new()
	{
		protected T InitialModel;

		protected ConfigViewModelBase(T model, bool setModel = true, object parent = null)
			: base(model, setModel, parent)
		{
			this.InitialModel = model.Clone();
			// The snapshot is replaced with a clone whenever SingletonChanged<T> publishes a new
			// instance, so later comparisons run against that instance.
			Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Subscribe(this.OnSingletonChanged);
		}

		public virtual bool SaveIfChanged()
		{
			var model = GetModel();
			if (!CompareHelper.Compare(this.InitialModel, model).AreEqual)
			{
				model.Save();
				return true;
			}

			return false;
		}

		public ComparisonResult CompareIfChanged()
		{
			var model = GetModel();

			return CompareHelper.Compare(this.InitialModel, model);
		}

		public ICommand ResetToDefaultCommand => new RelayCommand(ResetToDefaultExecute);

		public void ResetToDefaultExecute()
		{
			if (Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(Properties.Common.AreYouSure) == MessageBoxResult.Yes)
			{
				this.ResetToDefault();
			}
		}

		public void ResetToDefault()
		{
			// Types implementing IHasDefault supply their own Default(); others fall back to a new
			// T from its parameterless constructor.
			if (!(this.InitialModel is IHasDefault<T>))
			{
				SetModel((T) Activator.CreateInstance(typeof(T)));
			}
			else
			{
				SetModel(this.InitialModel.Cast<IHasDefault<T>>().Default());
			}
		}

		private void OnSingletonChanged(T x)
		{
			this.InitialModel = x.Clone();
		}
	}
}
