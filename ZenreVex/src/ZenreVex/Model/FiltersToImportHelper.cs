/*
 * Lazily collects the filter ids needed by whatever an assigned id refers to: a popup profile with
 * that id, or else a stat page held inside any stored popup profile. The caller's set of visited
 * ids is filled as the sequence is enumerated. Nothing runs, and the set is untouched, until the
 * caller iterates.
 */
using Common;

using ZenreVex.Common;

using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    public class FiltersToImportHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<int> GetFiltersToImportFromAssignedPopup(int assignedPopupId, HashSet<int> importedFiltersIds)
        {
            // An id of 0 yields an empty sequence without any lookup.
            if (assignedPopupId == 0)
            {
                yield break;
            }

            PopupProfile popupEntity = assignedPopupId.GetEntity<PopupProfile>();
            if (popupEntity != null)
            {
                importedFiltersIds.Add(assignedPopupId);
                foreach (var filterId in popupEntity.Popup.GetFiltersToImport(importedFiltersIds))
                {
                    yield return filterId;
                }
            }
            else
            {
                // Scans the stat pages of every profile in the repository, skipping profiles with
                // no popup or no pages, and takes the first page whose id matches.
                StatPage assignedPage = Workflow.Get<Repository<PopupProfile>>().ListObjects.Where(x => x.Popup?.StatPages != null).SelectMany(x => x.Popup.StatPages).FirstOrDefault(x => x.Id == assignedPopupId);
                // A page already in the set is skipped, so a page reached again during the same
                // import adds no filters twice.
                if (assignedPage != null && !importedFiltersIds.Contains(assignedPage.Id))
                {
                    importedFiltersIds.Add(assignedPage.Id);
                    foreach (var filterId in assignedPage.StatPageItems.SelectMany(x => x.GetFiltersToImport(importedFiltersIds)))
                    {
                        yield return filterId;
                    }
                }
            }
        }
    }
}
