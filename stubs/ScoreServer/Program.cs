// Stand-in for RunnuR's online score service, which can't be had: an HttpListener on the address
// given on the command line. A POST at the root keeps one JSON ScoreEntry; a GET answers the kept
// entries as a bare JSON array, best first, at most RunnuRScoreServiceClient.kNumNetEntries. The
// entries live in memory only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using RunnuR.HighScore;
using ScoreEntry = RunnuR.HighScore.HighScore.ScoreEntry;

namespace ScoreServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:8731/runnurscore/";
            DataContractJsonSerializer entrySerializer = new DataContractJsonSerializer(typeof(ScoreEntry));
            DataContractJsonSerializer boardSerializer = new DataContractJsonSerializer(typeof(ScoreEntry[]));
            List<ScoreEntry> entries = new List<ScoreEntry>();

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Console.WriteLine("Score server listening on " + address);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                if (context.Request.HttpMethod == "POST")
                {
                    entries.Add((ScoreEntry)entrySerializer.ReadObject(context.Request.InputStream));
                }
                else
                {
                    context.Response.ContentType = "application/json";
                    boardSerializer.WriteObject(context.Response.OutputStream,
                        entries.OrderByDescending(e => e.Score).Take(RunnuRScoreServiceClient.kNumNetEntries).ToArray());
                }
                context.Response.Close();
            }
        }
    }
}
