/*
 * Marks the logical operator placed between sibling items of a card.
 */
using ZenreVex.Common;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class HandStrengthCardOperator : ProtoObject
    {
        [ProtoMember(1)]
        public HandStrengthOperators Operator;
    }
}
