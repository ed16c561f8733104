using System.Collections.Generic;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>
    /// Интерфейс для таких сущностей, как фильтры и шаблоны, устанавлиающий  абстрактный метод
    /// необходимый для создания списка стат, импортируемых и рассчитываемых для данного фильтра.
    /// </summary>
    public interface IHasRequiredStatsToImport
    {
        /// <summary>
        /// Returns the RequiredStats values that must be imported and calculated for this filter or
        /// template.
        /// </summary>
        IEnumerable<RequiredStats> GetRequiredStatsToImport();
    }
}
