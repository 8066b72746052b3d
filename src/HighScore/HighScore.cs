using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace RunnuR.HighScore
{
    /// <summary>
    /// The local top-ten table, best first, kept in a file beside the program.
    /// </summary>
    public class HighScore
    {
        public const int kNumEntries = 10;
        private const string kFileName = "HighScores.json";
        private static readonly string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, kFileName);
        private static readonly DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<ScoreEntry>));

        public static HighScore Instance { get; private set; }

        public List<ScoreEntry> ScoreList { get; private set; }

        /// <summary>
        /// An empty namespace keeps the JSON free of a default namespace.
        /// </summary>
        [DataContract(Namespace = "")]
        public struct ScoreEntry
        {
            [DataMember]
            public string Initials;
            [DataMember]
            public int Score;
            /// <summary>
            /// Marks the player's own rows on the online board.
            /// </summary>
            [DataMember]
            public bool You;

            public ScoreEntry(string initials, int score)
            {
                Initials = initials;
                Score = score;
                You = false;
            }

            public static bool operator ==(ScoreEntry a, ScoreEntry b)
            {
                return a.Initials == b.Initials && a.Score == b.Score;
            }

            public static bool operator !=(ScoreEntry a, ScoreEntry b)
            {
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return obj is ScoreEntry && this == (ScoreEntry)obj;
            }

            public override int GetHashCode()
            {
                return Score;
            }

            public override string ToString()
            {
                return string.Format("{0}   {1}", Initials, Score);
            }
        }

        /// <summary>
        /// The table's rows, best first, for foreach or for MoveNext and Current.
        /// </summary>
        public class ScoreEnumerator
        {
            private List<ScoreEntry>.Enumerator rows;

            internal ScoreEnumerator(List<ScoreEntry> list)
            {
                rows = list.GetEnumerator();
            }

            public ScoreEntry Current
            {
                get { return rows.Current; }
            }

            public bool MoveNext()
            {
                return rows.MoveNext();
            }

            public ScoreEnumerator GetEnumerator()
            {
                return this;
            }
        }

        /// <summary>
        /// Loads the table from its file; without one the table is empty.
        /// </summary>
        public static void Read()
        {
            Instance = new HighScore { ScoreList = new List<ScoreEntry>() };
            if (File.Exists(path))
            {
                using (FileStream file = File.OpenRead(path))
                {
                    Instance.ScoreList = (List<ScoreEntry>)serializer.ReadObject(file);
                }
            }
        }

        /// <summary>
        /// The lowest score in the table, 0 while it is empty.
        /// </summary>
        public int MinScore
        {
            get { return ScoreList.Count == 0 ? 0 : ScoreList[ScoreList.Count - 1].Score; }
        }

        /// <summary>
        /// Puts the entry in its place and saves the table; a new entry ranks above older ones of
        /// the same score. Returns the entry when it made the top ten, else null.
        /// </summary>
        public ScoreEntry? AddScore(ScoreEntry entry)
        {
            int rank = ScoreList.FindIndex(e => e.Score <= entry.Score);
            if (rank == -1)
            {
                rank = ScoreList.Count;
            }
            if (rank >= kNumEntries)
            {
                return null;
            }
            ScoreList.Insert(rank, entry);
            if (ScoreList.Count > kNumEntries)
            {
                ScoreList.RemoveAt(kNumEntries);
            }
            using (FileStream file = File.Create(path))
            {
                serializer.WriteObject(file, ScoreList);
            }
            return entry;
        }

        public ScoreEnumerator GetScores()
        {
            return new ScoreEnumerator(ScoreList);
        }
    }
}
