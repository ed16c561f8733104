/*
 * Wraps a preferred seat setting for one table size, exposing the size, the chosen seat and the
 * seats to choose from. SetModel copies both values in and builds the seat list; GetModel writes
 * only the two values back.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.Config
{
    public class PreferedSeatOptionViewModel : ViewModelBase<PreferedSeatOption>
    {
        public PreferedSeatOptionViewModel(PreferedSeatOption model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {}

        public override void SetModel(PreferedSeatOption model)
        {
            TableSize = model.TableSize;
            PreferedSeat = model.PreferedSeat;

            // Seats run from 1 to TableSize, so a size of 6 gives 1 to 6 and a size of 0 gives an
            // empty list. The list is built only here, so a later TableSize change does not update
            // it.
            AvailableSeats = new List<int>();
            for (int i = 1; i <= this.TableSize; i++)
            {
                AvailableSeats.Add(i);
            }
        }

        public override PreferedSeatOption GetModel(PreferedSeatOption model)
        {
            model.TableSize = this.TableSize;
            model.PreferedSeat = this.PreferedSeat;

            return model;
        }

        private List<int> availableSeats;
        public List<int> AvailableSeats
        {
            get { return availableSeats; }
            set { availableSeats = value; }
        }

        int tableSize;
        public int TableSize
        {
            get { return tableSize; }
            set { tableSize = value; this.RaisePropertyChanged("TableSize"); }
        }

        int preferedSeat;
        public int PreferedSeat
        {
            get { return preferedSeat; }
            set { preferedSeat = value; this.RaisePropertyChanged("PreferedSeat"); }
        }
    }
}
