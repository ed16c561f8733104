/*
 * Extension helpers for tree items: find the root folder, move or bin an item's files on disk with
 * an undo step, build absolute paths, clone a multi-entity tree, and rebuild a tree from disk.
 * MoveFile pushes an undo operation that calls MoveFile again with the directories swapped;
 * DeleteFile is a MoveFile into a bin directory. LoadTree and LoadDirectory recurse into
 * subdirectories before loading a directory's own entity files. They share one Id set, so an
 * entity found in several places is added only at the first place visited.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.Common
{
	public static class TreeHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static RootFolder GetRootFolder(this ITreeItem item)
		{
			if (item is RootFolder) return item as RootFolder;
			if (item.ParentFolder == null && item is RootFolder) return item as RootFolder;

			// Walks up parent links to the top folder. That folder is cast to RootFolder, so a top
			// that is not a RootFolder gives null. An item with no parent that is not itself a
			// RootFolder throws below.
			var curFolder = item.ParentFolder;
			if (curFolder != null)
				while(curFolder.ParentFolder != null)
					curFolder = curFolder.ParentFolder;

			//Do not return null as it leads to crashes and should not normally happen
			if (curFolder == null) throw new InvalidOperationException();

			return curFolder as RootFolder;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void MoveFile(this ITreeItem item, string sourceDirectory, string destinationDirectory, UndoRedoManager undoRedoManager, bool toPushUndo = true)
		{
			if (toPushUndo)
			{
				// The undo step swaps source and destination, moving the item back to where it
				// came from.
				undoRedoManager.Push(new UndoRedoOperation<object>(o => item.MoveFile(destinationDirectory, sourceDirectory, undoRedoManager)), null, "MoveFile");
			}

			if (!Directory.Exists(destinationDirectory))
				Directory.CreateDirectory(destinationDirectory);

			if (item is FolderTreeItem)
			{
				// A folder is moved by creating the target, copying its whole subtree across, then
				// deleting the source recursively.
				DirectoryHelper.CreateIfNotExists(destinationDirectory + "\\" + item.GetPartialPath());
				DirectoryHelper.CopyFiles(sourceDirectory + "\\" + item.GetPartialPath(), destinationDirectory + "\\" + item.GetPartialPath(), SearchOption.AllDirectories);
				Directory.Delete(sourceDirectory + "\\" + item.GetPartialPath(), true);
				return;
			}

			// Items that are not folders are moved as a single file; File.Move throws if the
			// target file already exists.
			File.Move(sourceDirectory + "\\" + item.GetPartialPath(), destinationDirectory + "\\" + item.GetPartialPath());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DeleteFile(this ITreeItem item, UndoRedoManager undoRedoManager, bool toPushUndo = true)
		{
			// The bin path mirrors the parent's path with the current directory stripped out, e.g.
			// a parent at CurrentDirectory + "\a\b" goes to Root + BinDirectory + "\a\b".
			item.MoveFile(item.ParentFolder.GetFullPath(), Directories.Root + PathsProvider.BinDirectory + item.ParentFolder.GetFullPath().Replace(Environment.CurrentDirectory, ""), undoRedoManager, toPushUndo);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetAbsolutePath(this ITreeItem item)
		{
			// With a parent, the result is the parent's full path, a backslash, then the partial
			// path; without one, it is the partial path alone.
			if (item.ParentFolder != null)
				return item.ParentFolder?.GetFullPath() + "\\" + item.GetPartialPath();
			else
				return item.GetPartialPath();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MultiEntityRootFolder<T> CloneMultiEntityTree<T>(MultiEntityRootFolder<T> treeToClone = null, ITreeObserver observer = null) where T : MultiEntity
		{
			// Without an explicit tree, the tree registered in Workflow is cloned.
			var baseTree = treeToClone ?? Workflow.Get<MultiEntityRootFolder<T>>();
			// The clone shares the source tree's undo manager; with no observer given, it uses a
			// proxy that forwards to both the file sync and tree sync managers.
			var clonedTree = new MultiEntityRootFolder<T>(PathsProvider.GetRelativeDir<T>(), baseTree.UndoRedoManager, 
				observer ?? new TreeItemObserverProxy(new ITreeObserver[] { Workflow.Get<TreesFilesSyncManager<T>>(), Workflow.Get<TreesSyncManager<T>>() }));
			// Only a clone using the default observer is registered with the tree sync manager.
			if (observer == null)
				Workflow.Get<TreesSyncManager<T>>().Add(clonedTree);

			// Each top-level child is cloned against the new tree and its observer, so clones hang
			// from clonedTree rather than the original.
			baseTree.Children.ForEach(x => clonedTree.AddItem(x.Clone(baseTree.UndoRedoManager, clonedTree, clonedTree.Observer), false));
			return clonedTree;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MultiEntityRootFolder<T> LoadTree<T>(MultiEntityRootFolder<T> tree, Session log = null) where T : MultiEntity
		{
			var addedEntitiesDuringLoad = new HashSet<int>();
			// The root directory is created if missing, so the enumeration below does not throw on
			// first use.
			DirectoryHelper.CreateIfNotExists(tree.GetFullPath());
			foreach (var dir in Directory.GetDirectories(tree.GetFullPath()))
				tree.AddItem(LoadDirectory<T>(Path.GetFileName(dir), dir, tree, addedEntitiesDuringLoad), false);

			foreach (var file in LockedObjectHelper.GetMultiEntityFiles<T>(tree.GetFullPath(), SearchOption.TopDirectoryOnly))
			{
				try
				{
					var item = LockedObjectHelper.DecryptAndLoad<T>(file);
					if (item == null)
						continue;

					// An Id already loaded, for example from a subdirectory visited earlier, is
					// skipped, keeping the first copy.
					if (addedEntitiesDuringLoad.Contains(item.Id))
						continue;

					// PathDirectory records the directory the file was read from.
					item.PathDirectory = tree.GetFullPath();
					tree.AddItem(new MultiEntityTreeItem<T>(item, tree, tree.UndoRedoManager), false);
					addedEntitiesDuringLoad.Add(item.Id);
				}
				catch (FileLoadException e)
				{
					log?.LogException($"FileLoadException while loading {file}", e);
				}
				catch (System.Security.Cryptography.CryptographicException e)
				{
					log?.LogException($"CryptographicException while loading {file}", e);
				}
				catch (ProtoBuf.ProtoException e)
				{
					log?.LogException($"ProtocolException while loading {file}", e);
				}
			}

			return tree;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FolderTreeItem LoadDirectory<T>(string dirName, string dirAbsolutePath, FolderTreeItem parentFolder, HashSet<int> addedEntitiesDuringLoad, Session log = null) where T : MultiEntity
		{
			// The folder inherits the parent's undo manager and observer, so every level of the
			// loaded tree shares them.
			var folder = new FolderTreeItem(dirName, parentFolder, parentFolder.UndoRedoManager, parentFolder.Observer)
			{
				ParentFolder = parentFolder
			};

			foreach (var dir in Directory.GetDirectories(dirAbsolutePath))
				folder.AddItem(LoadDirectory<T>(Path.GetFileName(dir), dir, folder, addedEntitiesDuringLoad), false);

			foreach (var file in LockedObjectHelper.GetMultiEntityFiles<T>(dirAbsolutePath, SearchOption.TopDirectoryOnly))
			{
				try
				{
					var item = LockedObjectHelper.DecryptAndLoad<T>(file);
					if (item == null)
						continue;

					if (addedEntitiesDuringLoad.Contains(item.Id))
						continue;

					item.PathDirectory = dirAbsolutePath;
					folder.AddItem(new MultiEntityTreeItem<T>(item, folder, parentFolder.UndoRedoManager), false);
					addedEntitiesDuringLoad.Add(item.Id);
				}
				catch (FileLoadException e)
				{
					log?.LogException($"FileLoadException while loading {file}", e);
				}
				catch (System.Security.Cryptography.CryptographicException e)
				{
					log?.LogException($"CryptographicException while loading {file}", e);
				}
				catch (ProtoBuf.ProtoException e)
				{
					log?.LogException($"ProtocolException while loading {file}", e);
				}
			}

			return folder;
		}
	}
}
