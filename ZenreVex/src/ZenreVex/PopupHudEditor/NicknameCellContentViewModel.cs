/*
 * Edits the maximum length of a nickname cell, where 0 in the view model stands for no limit.
 */
using System.Collections.Generic;

using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class NicknameCellContentViewModel : TextCellContentViewModel
    {
        private int maxLength;

        public override void SetModel(TextCellContent model)
        {
            base.SetModel(model);

            // A missing limit (null) shows as 0; the model must be a NicknameCellContent or the
            // cast throws.
            MaxLength = ((NicknameCellContent)model).MaxLength ?? 0;
        }

        /// <summary>
        /// Writes 0 back as null, so an unlimited setting round-trips unchanged.
        /// </summary>
        public override TextCellContent GetModel(TextCellContent model)
        {
            base.GetModel(model);

            ((NicknameCellContent) model).MaxLength = MaxLength == 0 ? null : MaxLength;

            return model;
        }

        public List<int> AvailableLengths { get; set; }

        public int MaxLength
        {
            get => maxLength;
            set
            {
                maxLength = value;
                RaisePropertyChanged(nameof(MaxLength));
            }
        }
    }
}
