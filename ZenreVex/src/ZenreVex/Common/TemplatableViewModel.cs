/*
 * Edits a value that is either a custom instance or a reference to a saved template, exposing it
 * as one child view model in Value. A non-zero templateId means a template is in use, and GetModel
 * then stores only the id; zero means the custom value is stored. Once a saved template is
 * selected, the instance subscribes to template save and delete events. A save rebuilds Value from
 * the saved template, and a delete turns the current value into a custom copy. SetValuesUndoable
 * pushes the previous state onto the undo manager before switching.
 */
using System;

using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

using ProtoBuf;

namespace ZenreVex.Common
{
	public class TemplatableViewModel<TModel, TViewModel> : ViewModelBase<Templatable<TModel>> where TModel : class where TViewModel : ViewModelBase<TModel>
	{
		private readonly Func<TModel, TViewModel> viewModelConstructor;

		private int templateId;
		private bool wasSubscribed;
		private TViewModel value;
		private UndoRedoManager undoRedoManager;

		public UndoRedoManager UndoRedoManager
		{
			get
			{
				return undoRedoManager;
			}
			set
			{
				undoRedoManager = value;
			}
		}

		public event Action<TViewModel> ValueChanged;

		public TemplatableViewModel(Templatable<TModel> model, Func<TModel, TViewModel> viewModelConstructor, UndoRedoManager undoRedoManager, object parent = null) : base(model, false, parent)
		{
			UndoRedoManager = undoRedoManager;
			this.viewModelConstructor = viewModelConstructor;
			
			SetModel(model);
		}

		public override void SetModel(Templatable<TModel> model)
		{
			if (model == null)
				throw new ArgumentNullException("model");
			
			// The template is cloned before being wrapped, and a missing custom value is replaced
			// by a newly created TModel.
			if (model.TemplateId != 0)
				SetTemplate(MultyEntityExtensions.GetEntityOrThrow<Template<TModel>>(model.TemplateId).CloneByProto());
			else
			{
				SetCustomValue(model.CustomValue ?? Activator.CreateInstance<TModel>());
			}
		}

		public override Templatable<TModel> GetModel(Templatable<TModel> model)
		{
			model.TemplateId = templateId;
			model.CustomValue = (templateId != 0 || Value == null) ? null : Value.GetModel();
			return model;
		}
		
		public Templatable<TModel> GetModelOrNull()
		{
			var result = GetModel();
			
			return (result.IsDefault()) ? null : result;
		}

		public TViewModel Value
		{
			get { return value; }
			set
			{
				if (this.value != value)
				{
					this.value = value;
					RaisePropertyChanged();
					ValueChanged?.Invoke(value);
				}
			}
		}

		public void SetTemplate(Template<TModel> template)
		{
			if (template != null)
			{
				templateId = template.Id;
				Value = CreateViewModel(template.Value);
				
				// wasSubscribed keeps the handlers from being added twice, and a template with id
				// 0 adds no subscription.
				if (template.Id != 0 && !wasSubscribed)
				{
					wasSubscribed = true;
					Workflow.EventAggregator.GetEvent<MultiEntitySaved<Template<TModel>>>().Subscribe(onTemplateSaved);
					Workflow.EventAggregator.GetEvent<MultiEntityDeleted<Template<TModel>>>().Subscribe(onTemplateDeleted);
				}
			}
			else templateId = 0;
		}

		public void SetCustomValue(TModel value)
		{
			templateId = 0;
			Value = viewModelConstructor(value);
		}

		public void SetValuesUndoable(TModel customValue, Template<TModel> template)
		{
			if (undoRedoManager == null)
				throw new InvalidOperationException("UndoRedoManager is null");

			var templateIdBuf = templateId;
			// The current value is cloned so the undo entry holds a snapshot rather than the live
			// model.
			var value = (Value == null) ? default(TModel) : Value.GetModel().CloneByProto();
			
			// Undoing calls this method again with the old state: the old custom value if no
			// template was used, otherwise the template looked up by its old id. That call then
			// pushes its own entry in turn.
			undoRedoManager.Push(new UndoRedoOperation<TemplatableViewModel<TModel, TViewModel>>(x => x.SetValuesUndoable((templateIdBuf == 0) ? value : default(TModel), templateIdBuf.GetEntity<Template<TModel>>())), this, "");
			
			// customValue takes precedence over template when both are given.
			if (customValue != null)
				SetCustomValue(customValue.CloneByProto());
			else
				SetTemplate(template.CloneByProto());
		}

		protected virtual TViewModel CreateViewModel(TModel model)
		{
			return viewModelConstructor(model);
		}
		
		private void onTemplateSaved(Template<TModel> x)
		{
			if (templateId == x.Id)
				Value = CreateViewModel(x.Value.CloneByProto());
		}
		
		private void onTemplateDeleted(Template<TModel> x)
		{
			if (templateId == x.Id)
				SetCustomValue(Value.GetModel().CloneByProto());
		}
	}
}
