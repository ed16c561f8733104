using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
	/// <summary>Makes the hand being played from a side program's message (PartyPoker's caption messages).</summary>
	public interface IDynamicHandHelper
	{
		/// <summary>The hand the message tells of, or null when it tells of none.</summary>
		Hand OnReceived(string msg);

		/// <summary>The id of the hand the message belongs to.</summary>
		string GetHandDynamicId(string msg);
	}
}
