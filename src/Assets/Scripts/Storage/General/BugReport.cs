/*
 * Holds a bug report: identifying strings, a DateTime named Version, and a list of log entries,
 * each with a condition, a stack trace and a log type kept as plain strings.
 */
using System;
using System.Collections.Generic;

namespace Assets.Storage.General
{
    public class BugReport
    {
        public string Passcode = string.Empty;
        public string GameName = string.Empty;
        public string Context = string.Empty;
        public string Message = string.Empty;
        public DateTime Version;
        public List<DebugInfo> errors = new List<DebugInfo>();

        public class DebugInfo
        {
            public string Condition;
            public string StackTrace;
            public string LogType;

            public DebugInfo() { }

            /// <summary>
            /// LogType is a string here, so a UnityEngine.LogType has to be converted by the
            /// caller.
            /// </summary>
            public DebugInfo(string Condition, string StackTrace, string LogType)
            {
                this.Condition = Condition;
                this.StackTrace = StackTrace;
                this.LogType = LogType;
            }
        }
    }
}
