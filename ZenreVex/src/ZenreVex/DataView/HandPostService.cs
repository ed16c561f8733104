/*
 * Posts a hand history as a form-encoded request to the hand site's PostHand endpoint. It returns
 * the absolute URI of the final request message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
    public class HandPostService
    {
        public static async Task<string> Post(string handHistory)
        {
            var httpClient = new HttpClient();
            var content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                {"HandHistory", handHistory},
                {"PostHandSource", "1" },
            });

            var response = await httpClient.PostAsync(ServersProvider.HandSite + "/Hands/PostHand", content);
            // The URI is read from the response's request message, not from the body. After an
            // automatic redirect, it names the redirected address.
            var postUrl = response.RequestMessage.RequestUri.AbsoluteUri;

            return postUrl;
        }
    }
}
