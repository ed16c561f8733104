/*
 * Migrates popup and HUD profiles, and the colour themes they reference, from the old serialized
 * model into the new one. ConvertPopups and ConvertHudProfiles each load the colour files once,
 * then hand every old profile to a callback. The callback rebuilds the profile through a chain of
 * per-type converters (popup, stat page, item, table, cell, cell content). It then writes any
 * colour themes the popup references as background or border templates, and saves the new profile.
 * The old profile directory is deleted only when the bulk conversion reports that every file
 * converted.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Xml.Serialization;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ConvertFrom2_0Lib
{
	public class PopupConverter
	{
		/// <summary>
		/// Converts all popup profiles into new format.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertPopups()
		{
			// The old profiles live under the working directory, so the result depends on the
			// process's current directory at call time.
			string path = Environment.CurrentDirectory + @"\Config\Profiles";

			// LoadColorTemplates returns a lazy query. ToList reads every colour file once here,
			// so the per-profile callback reuses the list instead of reloading the files for each
			// profile.
			var colorTemplates = LoadColorTemplates().ToList();

			// Loading uses a serializer built on the old protobuf model, while the save inside the
			// callback uses a default SaveLoadObjectProto for the new format. The returned flag
			// decides whether the source folder may be removed.
			var allConverted = RefactoredObjectConverter.ConvertAll<Old.PopupProfile>(path, ".profile", oldProfile =>
			{
				var profile = ConvertPopupProfile(oldProfile);

				CreateAndSaveTemplates(profile.Popup, colorTemplates);

				// The file name comes from the new profile itself, so it is placed in the
				// directory the new model registers for PopupProfile.
				new SaveLoadObjectProto().SaveObject(PathsProvider.GetAbsoluteDir<PopupProfile>() + @"\" + profile.GetFileName(), profile);
			}, false, new SaveLoadObjectProto(Old.ProtobufOldModel.Model));

			// Deleting only on full success leaves the old files in place for another attempt if
			// any profile failed.
			if (allConverted)
				DirectoryHelper.DeleteIfExists(Environment.CurrentDirectory + @"\Config\Profiles");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertHudProfiles()
		{
			// Same flow as ConvertPopups, but over HUD profiles with the .hprofile extension and a
			// separate source folder.
			string path = Environment.CurrentDirectory + @"\Config\Hud\Profiles";

			var colorTemplates = LoadColorTemplates().ToList();

			var allConverted = RefactoredObjectConverter.ConvertAll<Old.HudProfile>(path,
				".hprofile", oldProfile =>
				{
					var profile = ConvertHudProfile(oldProfile);

					CreateAndSaveTemplates(profile.Popup, colorTemplates);

					// HUD profiles are saved into the directory registered for HudProfile, not the
					// popup profile directory.
					new SaveLoadObjectProto().SaveObject(PathsProvider.GetAbsoluteDir<HudProfile>() + @"\" + profile.GetFileName(), profile);
				}, false, new SaveLoadObjectProto(Old.ProtobufOldModel.Model));

			if (allConverted)
				DirectoryHelper.DeleteIfExists(Environment.CurrentDirectory + @"\Config\Hud\Profiles");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<Old.ThemeColor> LoadColorTemplates()
		{
			var path = Environment.CurrentDirectory + @"\Config\Colors";

			// With no Colors folder there is nothing to resolve, so an empty sequence is returned
			// and later template lookups simply find no match.
			if (!Directory.Exists(path))
				return new List<Old.ThemeColor>();

			// Each .color file is read as XML, not protobuf. Reading happens only when the caller
			// enumerates the result.
			return Directory.GetFiles(path, "*.color").Select(x => new SaveLoadObjectXML().LoadObject<Old.ThemeColor>(x));
		}

		/// <summary>
		/// Creates and saves templates that are popup colors when popup uses backround and border template ids that
		/// didn't exist in new format
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CreateAndSaveTemplates(Popup popup, List<Old.ThemeColor> colorTemplates)
		{
			// Collects each background template id used by any cell of the popup, once per id,
			// skipping 0, which ConvertStatsTableCell uses for an inline background with no
			// template.
			var backgroundTemplates = popup.GetAllCells().Distinct(x => x.Background.TemplateId).NotEqual(0).ToList();

			foreach (int backgroundTemplateId in backgroundTemplates)
			{
				int bId = backgroundTemplateId;
				// Ids with no matching colour file are skipped silently, so the cell keeps a
				// template reference with no saved template behind it.
				var colorTemplate = colorTemplates.FirstOrDefault(x => x.Id == bId);

				if (colorTemplate != null)
				{
					var background = new TemplatesConverter().ConvertColorThemeToBackground(colorTemplate);

					// Background templates and border templates go to separate directories, so one
					// colour id used for both is written twice, once in each form.
					new SaveLoadObjectProto().SaveObject(PathsProvider.GetAbsoluteDir<Template<CellBackground>>() + @"\" + background.GetFileName(), background);
				}
			}

			// Second pass over the same cells for border template ids, again dropping 0.
			var bordersTemplates = popup.GetAllCells().Distinct(x => x.Border.TemplateId).NotEqual(0).ToList();

			foreach (int borderTemplateId in bordersTemplates)
			{
				int bId = borderTemplateId;
				var colorTemplate = colorTemplates.FirstOrDefault(x => x.Id == bId);

				if (colorTemplate != null)
				{
					var border = new TemplatesConverter().ConvertColorThemeToTemplatedBorder(colorTemplate);

					new SaveLoadObjectProto().SaveObject(PathsProvider.GetAbsoluteDir<Template<BorderOptions>>() + @"\" + border.GetFileName(), border);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HudProfile ConvertHudProfile(Old.HudProfile oldProfile)
		{
			// Only identity fields and the popup carry over; the rest of the new profile keeps its
			// constructor defaults.
			var profile = new HudProfile();

			profile.Id = oldProfile.Id;
			profile.Name = oldProfile.Name;
			profile.IsBase = oldProfile.IsBase;

			// The whole nested structure (pages, items, tables, cells) is rebuilt through
			// ConvertPopup.
			profile.Popup = ConvertPopup(oldProfile.Popup);

			return profile;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PopupProfile ConvertPopupProfile(Old.PopupProfile oldProfile)
		{
			var profile = new PopupProfile();

			profile.Id = oldProfile.Id;
			profile.Name = oldProfile.Name;
			profile.IsBase = oldProfile.IsBase;

			// Identical to ConvertHudProfile apart from the source and target types.
			profile.Popup = ConvertPopup(oldProfile.Popup);

			return profile;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Popup ConvertPopup(Old.Popup oldPopup)
		{
			// Builds the new popup in one initializer. Vertical tabs map to LeftTop and horizontal
			// tabs to TopLeft. The Guid is reduced to an int id by IdHelper. A default background
			// is taken from a fresh new-format Popup rather than copied, so the new default wins
			// over any stored value.
			return new Popup
			{
				StatPages = oldPopup.StatPages.Select(ConvertStatPage).ToList(),
				TabsPlacement = oldPopup.IsVertical ? PopupTabsPlacement.LeftTop : PopupTabsPlacement.TopLeft,
				Id = IdHelper.ToInt(oldPopup.Guid),
                Background = oldPopup.IsBackgroundDefault ? new Popup().Background : oldPopup.CustomBackground,
				IsSmallerTabsSize = oldPopup.IsSmallerTabsSize
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatPage ConvertStatPage(Old.StatPage oldStatPage)
		{
			// Items are converted one by one through ConvertStatPageItem, which can recurse back
			// into ConvertPopup for nested popups.
			return new StatPage
			{
				Id = oldStatPage.Id,
				Name = oldStatPage.Name,
				IsBase = oldStatPage.IsBase,
				Title = oldStatPage.Title,
				StatPageItems = oldStatPage.StatPageItems.Select(ConvertStatPageItem).ToList()
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatPageItem ConvertStatPageItem(Old.StatPageItem oldItem)
		{
			// Checks run in order, and the matching branch wraps the converted child in a
			// StatPageItem. A bare popup and a popup inside a container both end up as a nested
			// converted popup.
			StatPageItem item = null;

			if (oldItem is Old.Popup)
			{
				item = new StatPageItem(ConvertPopup(oldItem as Old.Popup));
			}
			else if (oldItem is Old.StatPageItemContainer<Old.Popup>)
			{
				item = new StatPageItem(ConvertPopup(oldItem.Cast<Old.StatPageItemContainer<Old.Popup>>().Child));
			}
			else if (oldItem is Old.StatPageItemContainer<Old.Table>)
			{
				item = new StatPageItem(ConvertStatsTable(oldItem.Cast<Old.StatPageItemContainer<Old.Table>>().Child));
			}
			else if (oldItem is Old.StatPageItemContainer<Old.PreflopDiagramOptions>)
			{
				item = new StatPageItem(ConvertPreflopDiagram(oldItem.Cast<Old.StatPageItemContainer<Old.PreflopDiagramOptions>>().Child));
			}
			else if (oldItem is Old.StatPageItemContainer<Old.NotesContainer>)
			{
				item = new StatPageItem(ConvertNotesContainer(oldItem.Cast<Old.StatPageItemContainer<Old.NotesContainer>>().Child));
			}
			else if (oldItem is Old.StatPageItemContainer<Old.HandListOptions>)
			{
				item = new StatPageItem(ConvertHandsContainer(oldItem.Cast<Old.StatPageItemContainer<Old.HandListOptions>>().Child));
			}

			// Position, size and display options are taken from the old item itself, not from its
			// child, so they apply whatever the item type.
			item.IdInPage = oldItem.IdInPage;
			if (oldItem is Old.StatPageItemContainer<Old.PreflopDiagramOptions>)
			{
				// Preflop diagrams keep only their start point. For example, a start of (10, 20)
				// gives Rect(10, 20, NaN, NaN), leaving size unset instead of copying the old
				// width and height.
				item.Bounds = new Rect(oldItem.StartPointXY.X, oldItem.StartPointXY.Y, Double.NaN, Double.NaN);
			}
			else
			{
				item.Bounds = new Rect(oldItem.StartPointXY.X, oldItem.StartPointXY.Y, oldItem.Width, oldItem.Height);
			}
			// May store null, because ConvertDisplayOptions returns null for default options.
			item.DisplayOptions = ConvertDisplayOptions(oldItem.DisplayOptions);

			return item;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PreflopDiagramOptions ConvertPreflopDiagram(Old.PreflopDiagramOptions oldDiagram)
		{
			// Only the filter and size ids carry over.
			return new PreflopDiagramOptions
			{
				FilterId = oldDiagram.FilterId,
				SizeId = oldDiagram.SizeId,
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NotesContainer ConvertNotesContainer(Old.NotesContainer oldNotesContainer)
		{
			// The old NoteGroup value becomes NoteGroupTitle.
			return new NotesContainer
			{
				Id = oldNotesContainer.Id,
				NoteGroupTitle = oldNotesContainer.NoteGroup,
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandsContainer ConvertHandsContainer(Old.HandListOptions oldHands)
		{
			return new HandsContainer
			{
				FilterId = oldHands.FilterId
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatsTable ConvertStatsTable(Old.Table oldTable)
		{
			// Row and column counts are copied as given, and each cell is converted independently.
			// Spans are not checked against the counts.
			return new StatsTable
			{
				RowCount = oldTable.RowCount,
				ColumnCount = oldTable.ColumnCount,
				DisplayAsTableInHud = oldTable.DisplayAsTableInHud,
				Cells = oldTable.Cells.Select(ConvertStatsTableCell).ToList()
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatsTableCell ConvertStatsTableCell(Old.TableCell oldCell)
		{
			// A theme id of 0 means an inline value built from the old brush. Any other id becomes
			// a bare template reference whose template is written later by CreateAndSaveTemplates.
			// Inline borders always get EdgeValue 1. BorderThickness reads indexes 0 to 3, so the
			// old array must hold at least four values.
			StatsTableCell cell = new StatsTableCell {
				Row = oldCell.Row,
				Column = oldCell.Column,
				RowSpan = oldCell.RowSpan, 
				ColumnSpan = oldCell.ColumnSpan,
				Background = oldCell.ThemeBackgroundId == 0 ? new Templatable<CellBackground>(new CellBackground
				{
					Background = oldCell.Backrgound
				}) 
				: 
				new Templatable<CellBackground>
				{
					TemplateId = oldCell.ThemeBackgroundId
				},
				Border = oldCell.ThemeBorderBrushId == 0 ? new Templatable<BorderOptions>(new BorderOptions
				{
					Brush = oldCell.BorderBrush, 
					EdgeValue = 1,
				}) : new Templatable<BorderOptions>
				{
					TemplateId = oldCell.ThemeBorderBrushId
				},
				BorderThickness = new SerializableThickness(oldCell.BorderThickness[0], oldCell.BorderThickness[1],
										oldCell.BorderThickness[2], oldCell.BorderThickness[3]),
				DisplayOptions = ConvertDisplayOptions(oldCell.DisplayOptions),

			};

			// Content is chosen by runtime type in this order. A type matching none of the
			// branches leaves Content as the initializer left it.
			if(oldCell.Content is Old.PostflopDiagramCell)
			{
				cell.Content = ConverPostflopDiagramCellContent(oldCell.Content.Cast<Old.PostflopDiagramCell>(), oldCell);
			}
			else if (oldCell.Content is Old.FilterCell)
			{
				cell.Content = ConvertFilterCellContent(oldCell.Content.Cast<Old.FilterCell>(), oldCell);
			}
			else if (oldCell.Content is Old.TextCellContent)
			{
				cell.Content = ConvertTextCellContent(oldCell.Content.Cast<Old.TextCellContent>(), oldCell);
			}
			else if (oldCell.Content is Old.NotesIcon)
			{
				cell.Content = ConvertNotesIcon(oldCell.Content.Cast<Old.NotesIcon>());
			}

			return cell;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StatCellContent ConvertFilterCellContent(Old.FilterCell oldFilterCell, Old.TableCell oldCell)
		{
			// The font template id is read from the enclosing cell, not the filter content. An
			// OnHoverContentId of 0 means no popup, while 7 gives AssignedPopupId 7 and
			// IsPopupAssigned true.
			var content = new StatCellContent<Filter>
			{
				EntityId = oldFilterCell.FilterId,
				ColorRanges = oldFilterCell.ColorRanges.Select(ConvertColorRange).ToList(),
				ColorRangesDependancyId = oldFilterCell.ColorRangesDependancyId,
				DoNotShowVsHeroStatInScopes = oldFilterCell.DoNotShowVsHeroStatInScopes,
				DoNotSubstituteByVsHeroStat = oldFilterCell.DoNotSubstituteByVsHeroStat,
				TemplatableFontOptions = oldCell.ThemeFontId == 0 ? new Templatable<FontOptions>(ConvertFontOptions(oldFilterCell.FontOptions))
				:
				new Templatable<FontOptions>{
					TemplateId = oldCell.ThemeFontId
				},
				AssignedPopupId = oldCell.OnHoverContentId,
				IsPopupAssigned = oldCell.OnHoverContentId != 0,
			};

			return content;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextCellContent ConvertTextCellContent(Old.TextCellContent oldTextCell, Old.TableCell oldCell)
		{
			// Follows the same font-template and hover-popup rules as ConvertFilterCellContent,
			// but carries text instead of a filter.
			var content = new TextCellContent
			{
				Text = oldTextCell.Text,
				TemplatableFontOptions = oldCell.ThemeFontId == 0 ? new Templatable<FontOptions>(ConvertFontOptions(oldTextCell.FontOptions))
				:
				new Templatable<FontOptions>
				{
					TemplateId = oldCell.ThemeFontId
				},
				AssignedPopupId = oldCell.OnHoverContentId,
				IsPopupAssigned = oldCell.OnHoverContentId != 0,
			};

			return content;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PostflopDiagramCellContent ConverPostflopDiagramCellContent(Old.PostflopDiagramCell oldDiagramCell, Old.TableCell oldCell)
		{
			// Only the filter id moves over from the old diagram cell.
			return new PostflopDiagramCellContent
			{
				FilterId = oldDiagramCell.FilterId
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NotesIconCellContent ConvertNotesIcon(Old.NotesIcon oldIcon)
		{
			// The notes icon carries no data, so a fresh instance is enough.
			return new NotesIconCellContent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ColorRange ConvertColorRange(Old.ColorRange oldColorRange)
		{
			// The colour is copied as is, and the range goes through the same
			// FilterConverter.ConvertRange used for display options.
			return new ColorRange
			{
				Color = oldColorRange.Color,
				Range = FilterConverter.ConvertRange(oldColorRange.Range),
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FontOptions ConvertFontOptions(Old.FontOptions oldFontOptions)
		{
			// The old ForegroundStr string is assigned straight to Foreground.
			return new FontOptions
			{
				FontSize = oldFontOptions.FontSize,
				Foreground = oldFontOptions.ForegroundStr,
				IsBold = oldFontOptions.IsBold,
				IsUnderlined = oldFontOptions.IsUnderlined
			};
		}

		/// <summary>
		/// Converts display options that filter hand history hands.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DisplayOptions ConvertDisplayOptions(Old.DisplayOptions oldOptions)
		{
			// Copies every old option, renaming several (for example PlayersRange to
			// InitialPlayersRange and EstimatedPosition to Position). Range fields pass through
			// FilterConverter.ConvertRange.
			DisplayOptions options = new DisplayOptions
			{
				InitialPlayersRange = FilterConverter.ConvertRange(oldOptions.PlayersRange),
				BBRange = FilterConverter.ConvertRange(oldOptions.BBRange),
				InitialStacksizeInMRange = FilterConverter.ConvertRange(oldOptions.StacksizeInMRange),
				EffInitialStacksizeInMRange = FilterConverter.ConvertRange(oldOptions.EffStacksizeInMRange),
				InitialStacksizeInBBRange = FilterConverter.ConvertRange(oldOptions.StacksizeInBBRange),
				EffInitialStacksizeInBBRange = FilterConverter.ConvertRange(oldOptions.EffStacksizeInBBRange),
				HandsRange = FilterConverter.ConvertRange(oldOptions.HandsRange),
				Position = oldOptions.EstimatedPosition,
				HerosPosition = oldOptions.EstimatedPositionOfHero,
				IsInPositionToHero = oldOptions.InPositionToHero,
				IsOutOfPositionToHero = oldOptions.OutOfPositionToHero,
				IsReg = oldOptions.IsReg,
				IsFish = oldOptions.IsFish,
				FiltersToHit = oldOptions.FiltersToHit,
				ShowOnPreflop = oldOptions.ShowOnPreflop,
				ShowOnFlop = oldOptions.ShowOnFlop,
				ShowOnTurn = oldOptions.ShowOnTurn,
				ShowOnRiver = oldOptions.ShowOnRiver,
				HerosInitialStacksizeInBBRange = FilterConverter.ConvertRange(oldOptions.HerosStacksizeInBBRange),
				HerosInitialStacksizeInMRange = FilterConverter.ConvertRange(oldOptions.HerosStacksizeInMRange),
				IsInPositionToHeroPreflop = oldOptions.IsInPositionToHeroPreflop,
				IsOutOfPositionToHeroPreflop = oldOptions.IsOutOfPositionToHeroPreflop,
				ExcludingFilters = oldOptions.ExcludingFilters,
				PlayersLeftRange = FilterConverter.ConvertRange(oldOptions.PlayersLeftRange),
				IsZoom = oldOptions.IsZoom,
				IsPacific = oldOptions.IsPacific,
				Ante = FilterConverter.ConvertRange(oldOptions.Ante),
				EffInitialStackVsHeroInBB = FilterConverter.ConvertRange(oldOptions.EffStackVsHeroInBB),
				EffInitialStackVsHeroInM = FilterConverter.ConvertRange(oldOptions.EffStackVsHeroInM),
				Chipsum = FilterConverter.ConvertRange(oldOptions.Chipsum),
				IsNotPacific = oldOptions.IsNotPacific,
				IsIncludingFiltersOR = oldOptions.IsIncludingFiltersOR,
				IsExcludingFiltersOR = oldOptions.IsExcludingFiltersOR,
			};

			// Options equal to the defaults become null, so callers store null instead of a
			// default object and any reader of DisplayOptions must accept null.
			if (options.IsDefault())
				return null;

			return options;
		}
	}
}
