/*
 * Holds a list of RecordData entries, each carrying a username, a score and a game time.
 */
using System;
using System.Collections.Generic;

namespace Assets.Storage.RapidWordSweeper
{
    class GetRecordDataReturnType
    {
        public List<RecordData> recordDatas = new List<RecordData>();

        public class RecordData
        {
            public string Username;
            public double Score;
            public DateTime GameTime;

            public RecordData() { }

            /// <summary>
            /// Takes its arguments in the order GameTime, Score, Username, which differs from the
            /// field order.
            /// </summary>
            public RecordData(DateTime GameTime, double Score, string Username)
            {
                this.Username = Username;
                this.Score = Score;
                this.GameTime = GameTime;
            }
        }
    }
}
