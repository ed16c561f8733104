using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Common
{
	/// <summary>Published (through Workflow.EventAggregator, with no payload) once the main window has loaded.</summary>
	public class ApplicationLoaded : CompositePresentationEvent<object>
	{
	}
}
