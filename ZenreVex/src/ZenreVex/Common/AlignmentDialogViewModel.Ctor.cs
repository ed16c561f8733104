using System.Windows;

namespace ZenreVex.Common
{
    public partial class AlignmentDialogViewModel
    {
        /// <summary>A dialog with no box checked (several cells selected, none focused).</summary>
        public AlignmentDialogViewModel()
        {
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Checks the box of the alignment given; a box the user checks afterwards raises PreviewAlignmentChanged,
        /// then AlignmentChanged with the alignment it stands for.
        /// </summary>
        public AlignmentDialogViewModel(VerticalAlignment vertical, HorizontalAlignment horizontal)
        {
            Align(vertical, horizontal);
            VerticalAlignment = vertical;
            HorizontalAlignment = horizontal;
            // Hooked last, so neither Align nor setting the alignments above runs
            // OnPropertyChanged.
            PropertyChanged += OnPropertyChanged;
        }
    }
}
