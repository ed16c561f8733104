using ZenreVex.Model.Interfaces;
using System.Collections.Generic;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Интерфейс для таких блоков отображения, как попапы и панели статистики
    /// устанавливающий абстрактные методы, необходимые для них,
    /// в том числе получения номеров всех отображений блоковах всплывающего окна
    /// /// </summary>
    public interface IHasDisplayFilters
    {
        /// <summary>
        /// Returns the ids of all display filters used by this popup or stats panel block.
        /// </summary>
        IEnumerable<int> GetDisplayFiltersIds();
    }
}
