using ZenreVex.Common;
using ZenreVex.Controls.Cells;
using ZenreVex.Model.Localization;
using ZenreVex.Model.Localization.Holders;
using ZenreVex.Model.ViewModel.Editing;
using ZenreVex.Tools;
using ProtoBuf;
using System.Runtime.CompilerServices;
using System.Windows;
using HoldemCalsaLia.NotesPopup;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class NotesIconCellContent : ProtoObject, IShouldBeShownAfterFold, IShoudBeShownIfStatisticsProhibited
    {
    }
}
