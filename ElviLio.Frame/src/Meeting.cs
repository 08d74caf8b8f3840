using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElviLio.Frame
{
    /// <summary>
    /// Meeting info.
    /// </summary>
    public class Info
    {
        /// <summary>
        /// Info has no [DataContract], so its JSON keys must match the property names exactly.
        /// </summary>
        public string meetingId { get; set; }       ///会议数据
        public string theme { get; set; }          ///会议标题
        public string host { get; set; }            ///会议主持人
        public List<string> attenders { get; set; }  ///与会人列表
        public string starttime { get; set; }        ///开始时间
        public string endtime { get; set; }          ///结束时间
    }

    /// <summary>
    /// One operation.
    /// </summary>
    [DataContract]
    public class Operation
    {

        /// <summary>
        /// The JSON key is "operator", a C# keyword, so the property carries a different name.
        /// </summary>
        [DataMember(Name = "operator")]
        public string operatoror { get; set; }          ///操作者
        [DataMember(Name = "operate")]
        public string operate { get; set; }            ///操作
        [DataMember(Name = "operatetime")]
        public string operatetime { get; set; }        ///操作时间
    }

    /// <summary>
    /// Operations.
    /// </summary>
    public class Operations
    {
        /// <summary>
        /// The JSON key is "operation". It holds a list, and a null list throws when iterated.
        /// </summary>
        public List<Operation> operation { get; set; }
    }

    /// <summary>
    /// Meeting records.
    /// </summary>
    public class Meeting
    {
        public Info info { get; set; }
        public Operations operations { get; set; }
    }
}
