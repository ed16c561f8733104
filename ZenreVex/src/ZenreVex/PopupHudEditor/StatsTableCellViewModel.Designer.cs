using System;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel : IDisposable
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

        /// <summary>Lets go of the cell's model and table when its table is cleared away.</summary>
        public void Dispose()
        {
            OnMouseOverChanged = null;
            ClearReferences();
        }

        /// <summary>Names the cell's model (StatsTableCell.LinkGuid): the table finds which view model stands for which model's cell by it.</summary>
        public Guid LinkGuid => Model?.LinkGuid ?? Guid.Empty;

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
