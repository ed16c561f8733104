/*
 * Protobuf-serializable record of one folder path, serialized as field 1.
 */
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	[ProtoContract]
	[ViewModel(typeof(FolderViewModel))]
	public class FolderModel
	{
		[ProtoMember(1)]
		public string Path;

		public FolderModel()
		{
		}
	}
}
