/*
 * Writes a report filter to its FileName with SaveLoadObjectProto after creating the target
 * directory. Load reads the filter back and pairs it with the given path.
 */
using System;
using System.IO;
using Common;

namespace ZenreVex.DataView.Reports
{
	public class ReportFilterSaveLoad : IReportFilterSaveLoad
	{
		public void Save(ReportFilterFileInfo filter) {
			if (filter == null) 
				throw new ArgumentNullException(nameof(filter));
			
			// An empty or whitespace-only path throws before any directory is created.
			if (string.IsNullOrWhiteSpace(filter.FileName))
				throw new ArgumentException("ReportFilterFileInfo should have FileName until it can be saved");
			
			DirectoryHelper.CreateIfNotExists(DirectoryHelper.GetDirectoryAbsolutePath(filter.FileName));
			new SaveLoadObjectProto().TrySaveObject(filter.FileName, filter.Filter);
		}

		public ReportFilterFileInfo Load(string path)
		{
			if (path == null)
				throw new ArgumentNullException(nameof(path));

			// A missing file returns null rather than throwing, so callers can drop it.
			if (!File.Exists(path))
				return null;

			var filter = new SaveLoadObjectProto().TryLoadObject<ReportFilter>(path);
			// A file that does not deserialize also gives null.
			return filter == null ? null : new ReportFilterFileInfo { Filter = filter, FileName = path };
		}
	}
}
