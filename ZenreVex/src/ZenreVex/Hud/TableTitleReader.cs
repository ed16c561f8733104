/*
 * Polls a title getter until the verifier accepts the title or the wait runs out, then returns the
 * last title read, which may still be null or unverified.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ZenreVex.Hud
{
    public class TableTitleReader
    {
        public async Task<string> ReadTitleUntilVerifiedAsync(Func<string> getTableTitle, IVerifyTableTitle iVerifyTableTitle, int intervalMs = 50)
        {
            // Runs the blocking loop on a task, with the wait capped at 2000 ms.
            return await Task.Factory.StartNew(() => ReadTitleUntilVerified(getTableTitle, iVerifyTableTitle, intervalMs, 2000));
        }

        public string ReadTitleUntilVerified(Func<string> getTableTitle, IVerifyTableTitle iVerifyTableTitle, int intervalMs = 50, int maxWaitTimeMs = 2000)
        {
            string title = getTableTitle();
            int elapsedMs = 0;
            while (title == null || !iVerifyTableTitle.Verify(title))
            {
                Thread.Sleep(intervalMs);
                elapsedMs += intervalMs;
                title = getTableTitle();
                // The timeout is checked after the re-read, so a late title is still returned.
                // With the defaults the loop stops after the 41st sleep, at 2050 ms, having read
                // the title 42 times.
                if (elapsedMs > maxWaitTimeMs)
                {
                    break;
                }
            }
            return title;
        }
    }
}
