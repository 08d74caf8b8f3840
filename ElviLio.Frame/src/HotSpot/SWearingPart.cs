/*
 * Maintenance part with an ID, a name, the ID of the SPart it maps to, and its list of faults.
 * SWearingPartReader constructs it from a WearingPart element. The reader then replaces the name
 * with the name of the SPart whose ID matches partID, or with an empty string if none matches. It
 * also sets the problems list.
 */
using System.Collections.Generic;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 维护件
    /// </summary>
    public class SWearingPart
    {
        //ID
        private int ID;
        //维护件名称
        private string name;
        //实际关联零件ID
        private int partID;

        //存储故障的列表
        private List<SProblem> problemList = new List<SProblem>();

        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// The reader calls this after construction, so the Name attribute passed to the
        /// constructor is overwritten.
        /// </summary>
        public void SetName(string name)
        {
            this.name = name;
        }

        public int GetID()
        {
            return ID;
        }

        public void SetID(int ID)
        {
            this.ID = ID;
        }

        public int GetPartID()
        {
            return partID;
        }

        public void SetPartID(int partID)
        {
            this.partID = partID;
        }

        public List<SProblem> GetProblemList()
        {
            return problemList;
        }

        /// <summary>
        /// Replaces the list reference rather than copying into the initial list.
        /// </summary>
        public void SetProblemList(List<SProblem> problemList)
        {
            this.problemList = problemList;
        }

        /// <summary>
        /// The problems list starts empty until SetProblemList is called.
        /// </summary>
        public SWearingPart(int id, string name, int partID)
        {
            ID = id;
            this.name = name;
            this.partID = partID;
        }
    }
}
