using System;
using System.Text;
using Common;
using Gurock.SmartInspect;
using Npgsql;

namespace ZenreVex.Database
{
    /// <summary>
    /// Subclasses append each object's text to BulkStr in GetBulkStr and produce the batch command
    /// in GetQuery.
    /// </summary>
    public abstract class DbOpetationsCash<T>
    {
        /// <summary>
        /// Both Add and Execute lock on this builder.
        /// </summary>
        protected StringBuilder BulkStr;

        protected int SaveInterval;

        protected int CountAdded;

        /// <param name="saveInterval">the count of added objects at which they are written; 0: only on Execute</param>
        protected DbOpetationsCash(int saveInterval = 0)
        {
            SaveInterval = saveInterval;
            BulkStr = new StringBuilder();
        }

        public abstract string GetQuery();

        public abstract void GetBulkStr(T obj);

        public virtual void Add(T obj)
        {
            try
            {
                lock (BulkStr)
                {
                    CountAdded++;
                    GetBulkStr(obj);
                }

                // With SaveInterval 3, the third Add flushes the batch; with 0, rows wait for an
                // explicit Execute.
                if (CountAdded >= SaveInterval && SaveInterval != 0)
                {
                    Execute();
                }
            }
            catch (Exception e)
            {
                // Failures are logged as warnings and not rethrown to the caller.
                Logger.Main.LogExceptionUnique("in AddToOpCash", e, level: Level.Warning);
            }
        }

        public virtual void Execute()
        {
            string query = null;

            lock (BulkStr)
            {
                // An empty batch returns early and never opens a connection.
                if (CountAdded <= 0) { return; }

                // The query is taken and the buffer reset under the lock, so concurrent Adds start
                // the next batch while the database call runs unlocked.
                query = GetQuery();

                BulkStr.Clear();
                CountAdded = 0;
            }

            try
            {
                using(var conn = ConnectionProvider.GetOpened())
                using (var cmd = new NpgsqlCommand(query, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // The buffer was already cleared, so a failed batch is not retried.
                Logger.Main.LogExceptionUnique("in ExecuteOperationCash", e, "operationCash", level: Level.Warning);
            }
        }
    }
}
