using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView;

public partial class NicknameCellContentViewLogical
{
    /// <summary>
    /// The player's nickname in the cell's font and alignment, cut to the cell's longest length when it has one.
    /// </summary>
    public NicknameCellContentViewLogical(NicknameCellContent nicknameCellContent, StatisticsViewData data, StatisticsViewContext context)
    {
        this.nicknameCellContent = nicknameCellContent;
        this.data = data;
        this.context = context;
        // A missing nickname shows as empty text rather than failing on Length.
        string nickname = data.Nickname ?? string.Empty;
        int? maxLength = nicknameCellContent.MaxLength;
        // The name is cut only for a positive MaxLength; null, zero or negative keeps it whole.
        // E.g. MaxLength 5 turns "Alexander" into "Alexa".
        Text = maxLength.HasValue && maxLength.Value > 0 && nickname.Length > maxLength.Value
            ? nickname.Substring(0, maxLength.Value)
            : nickname;
        // A cell with no font setting falls back to FontOptions.Default.
        FontOptions = (nicknameCellContent.FontOptions ?? ZenreVex.Common.FontOptions.Default).Clone();
        HorizontalAlignment = nicknameCellContent.HorizontalAlignment;
        VerticalAlignment = nicknameCellContent.VerticalAlignment;
    }
}
