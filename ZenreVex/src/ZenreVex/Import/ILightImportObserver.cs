/*
 * Adds per-hand import, duplicate and error reports, plus a per-file completion notice, to the
 * worker lifecycle callbacks.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public interface ILightImportObserver: IWorkerObserver
    {
        void OnDuplicate(HandLightParseResult handLight);
        void OnError(string hh);
        void OnHandImported(HandLightParseResult handLight);
        void OnFileProcessed(string filePath);
    }
}
