/*
 * Declares Prism event types whose payload is T for save, creation, deletion and pool selection
 * changes; the clone event instead carries a source and clone pair.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
	/// <summary>
	/// Only this event restricts T to MultiEntity; the others accept any payload type.
	/// </summary>
	public class MultiEntitySaved<T> : CompositePresentationEvent<T> where T: MultiEntity
	{
	}

	public class MultiEntityCloned<T> : CompositePresentationEvent<MultiEntityClonedEventArgs<T>>
	{
	}

	public class MultiEntityCreated<T> : CompositePresentationEvent<T>
	{
	}

	public class MultiEntityDeleted<T> : CompositePresentationEvent<T>
	{
	}

	public class MultiEntityClonedEventArgs<T>
	{
		public T Source;
		public T Clon;

		public MultiEntityClonedEventArgs(){}
		  
		public MultiEntityClonedEventArgs(T source,T clon)
		{
			Source = source;
			Clon = clon;
		}
	}

	public class SelectedItemChangedInItemsPool<T> : CompositePresentationEvent<T>
	{
	}
}
