/*
 * Declares a Prism event with an object payload and no own members.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.PokerMaster
{
	public class PokerMasterPacketBodyDecrypted : CompositePresentationEvent<object>
	{
	}
}
