/*
 * Caches popup proxies per popup profile id, each built from that profile's Popup.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Import;

namespace ZenreVex.Model
{
    public class PopupProfileProxyProvider : MultiEntityProxyProvider<PopupProfile, PopupProxy>
    {
        public PopupProfileProxyProvider() : base(new Converter<PopupProfile, PopupProxy>(x => new PopupProxy(x.Popup)))
        {
        }
    }
}
