/*
 * Observable wrapper that pairs an entity with a selection flag. When IsSelected actually changes,
 * the optional observer is told first and then PropertyChanged is raised.
 */
using Common;

namespace ZenreVex.Common {
    public class SelectableEntityViewModel<T> : ObservableObject {
		private readonly ISelectableEntityViewModelObserver<T> observer;

		private T entity;
		public T Entity {
			get { return entity; }
			set { entity = value; }
		}

		public SelectableEntityViewModel(T entity, bool isSelected, ISelectableEntityViewModelObserver<T> observer) {
			// Runs before observer is assigned, so the initial selection never reaches the
			// observer.
			IsSelected = isSelected;
			Entity = entity;
			this.observer = observer;
		}

		private bool isSelected;
		public bool IsSelected {
			get { return isSelected; }
			set {
				if (isSelected != value) {
					isSelected = value;
					if (observer != null)
						observer.OnSelectedChanged(this);

					RaisePropertyChanged(nameof(IsSelected));
				}
			}
		}
    }
}
