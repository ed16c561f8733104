/*
 * Declares a Prism event with an object payload and no members.
 */
using ZenreVex.Properties;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.PokerMaster
{
	public class PokerMasterKeyNotFound : CompositePresentationEvent<object>
	{
	}
}
