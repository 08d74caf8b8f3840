/*
 * One row of the meeting history list: display strings for name, id, host and start time, plus
 * StartTime parsed to a DateTime so rows can sort by it.
 */
using System;

namespace ElviLio.Frame
{
    public class ConfRecordData
    {
        public string strName
        {
            get;set;
        }

        public string strId
        {
            get; set;
        }

        public string strHost
        {
            get; set;
        }

        public string strStartTime
        {
            get; set;
        }

        public string strPwd
        {
            get; set;
        }

        public DateTime StartTime
        {
            get;set;
        }
    }
}
