/*
 * Records a column count and a row count through chained setters that each return the same
 * builder.
 */
namespace ZenreVex.Model.Builders
{
    public class StatsTableBuilder
    {
        private int columns;
        private int rows;

        public StatsTableBuilder Columns(int columns)
        {
            this.columns = columns;
            return this;
        }
        public StatsTableBuilder Rows(int rows)
        {
            this.rows = rows;
            return this;
        }
    }
}
