namespace ZenreVex.Import
{
	/// <summary>Told of each hand history file once its hands are read.</summary>
	public interface IProcessedFileObserver
	{
		void OnFileProcessed(string filePath);
	}
}
