using System;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel
    {
        /// <summary>Raised with the cell when the mouse comes over it or leaves it.</summary>
        public event Action<StatsTableCellViewModel> OnMouseOverChanged;

        private bool m_isMouseOver;
        /// <summary>The mouse is over the cell.</summary>
        public bool IsMouseOver
        {
            get { return m_isMouseOver; }
            set
            {
                if (m_isMouseOver == value)
                    return;
                m_isMouseOver = value;
                RaisePropertyChanged("IsMouseOver");
                OnMouseOverChanged?.Invoke(this);
            }
        }

        /// <summary>The cell's place in its table as a vector (column, row); moving it moves the cell.</summary>
        public Vector Position
        {
            get { return new Vector(Column, Row); }
            set
            {
                Column = (int)Math.Round(value.X);
                Row = (int)Math.Round(value.Y);
            }
        }
    }
}
