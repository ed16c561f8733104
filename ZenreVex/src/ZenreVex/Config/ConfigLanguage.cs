/*
 * Stores an optional user-chosen language with protobuf, behind a singleton that is loaded on
 * first access. Language falls back to the default language when no choice is set.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Config
{
	[ProtoContract]
	public class ConfigLanguage : SingleFileObject<ConfigLanguage>
	{
		private static ConfigLanguage _instance;
		[ProtoMember(1)]
		public Languages? CustomLanguage;
		public static ConfigLanguage I
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _instance ?? (_instance = new ConfigLanguage().Load());
			}
		}

		public Languages Language
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				Languages? customLanguage = CustomLanguage;
				// A null CustomLanguage means "follow the default", so setting it back to null
				// undoes a user choice.
				if (!customLanguage.HasValue)
					return LanguageHelper.GetDefaultLanguage();
				return customLanguage.GetValueOrDefault();
			}
		}
	}
}
