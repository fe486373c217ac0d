/*
 * Holds one line of top-call statistics: start, end and elapsed times, network bytes in and out,
 * wait and I/O times, the operation and its target, and client details, plus fields for a remapped
 * target, file name, timestamp and a flag.
 */
using System;
using System.Collections.Generic;

namespace PelriTia
{
    public class TopCallStatsLine
    {
        public string timestampString = "";

        public string startTime = "";

        public string endTime = "";

        public long totalElapsed;

        public string operation = "";

        public string target = "";

        public long networkBytesIn;

        public long networkBytesOut;

        public long elapsedTime;

        public long waitTime;

        public long ioTime;

        public string clientName = "";

        public string clientUser = "";

        public string clientMachine = "";

        public string clientIP = "";

        /// <summary>
        /// Starts empty and the constructor leaves it alone, so each instance has its own
        /// dictionary.
        /// </summary>
        public Dictionary<string, string> targetSequenceDictionary = new Dictionary<string, string>();

        public string targetRemapped = "";

        public long idx = -1L;

        public string fileName = "";

        public DateTime timestamp;

        public bool flagTopItem;

        /// <summary>
        /// Copies the thirteen arguments; clientUser, clientMachine, clientIP, targetRemapped,
        /// fileName and flagTopItem keep their initial values, and timestamp stays at DateTime's
        /// default until assigned.
        /// </summary>
        public TopCallStatsLine(string timestampString, string startTime, string endTime, long totalElapsed, string operation, string target, long networkBytesIn, long networkBytesOut, long elapsedTime, long waitTime, long ioTime, string clientName, long idx)
        {
            this.timestampString = timestampString;
            this.startTime = startTime;
            this.endTime = endTime;
            this.totalElapsed = totalElapsed;
            this.operation = operation;
            this.target = target;
            this.networkBytesIn = networkBytesIn;
            this.networkBytesOut = networkBytesOut;
            this.elapsedTime = elapsedTime;
            this.waitTime = waitTime;
            this.ioTime = ioTime;
            this.clientName = clientName;
            this.idx = idx;
        }
    }
}
