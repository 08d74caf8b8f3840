/*
 * Fault entry under a wearing part. The ID, name, code, reason, investigate and solve texts are
 * fixed by the constructor. The related parts, animations and images start as empty lists, and
 * SWearingPartReader replaces them through the setters. The getters return the live lists, so
 * callers share them with this object.
 */
using System.Collections.Generic;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 故障
    /// </summary>
    public class SProblem
    {
        /// <summary>
        /// ID
        /// </summary>
        private int ID;

        public int GetID()
        {
            return ID;
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string name;
        /// <summary>
        /// 代码
        /// </summary>
        private string code;
        /// <summary>
        /// 原因
        /// </summary>
        private string reason;
        /// <summary>
        /// 调查
        /// </summary>
        private string investigate;
        /// <summary>
        /// 解决方案
        /// </summary>
        private string solve;


        public string GetName()
        {
            return name;
        }

        public string GetCode()
        {
            return code;
        }

        public string GetReason()
        {
            return reason;
        }

        public string GetInvestigate()
        {
            return investigate;
        }

        public string GetSolve()
        {
            return solve;
        }

        /// <summary>
        /// 关联零件
        /// </summary>
        private List<SPart> relationPartList = new List<SPart>();
        /// <summary>
        /// 关联动画
        /// </summary>
        private List<SRelationAnimation> relationAnimationList = new List<SRelationAnimation>();
        /// <summary>
        /// 关联图片
        /// </summary>
        private List<SRelationImage> relationImageList = new List<SRelationImage>();


        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public List<SRelationAnimation> GetRelationAnimationList()
        {
            return relationAnimationList;
        }



        /// <summary>
        /// Replaces the list reference. Passing null leaves the getter returning null.
        /// </summary>
        public void SetRelationAnimationList(List<SRelationAnimation> relationAnimationList)
        {
            this.relationAnimationList = relationAnimationList;
        }


        public List<SRelationImage> GetRelationImageList()
        {
            return relationImageList;
        }


        /// <summary>
        /// Replaces the list reference as the other setters do.
        /// </summary>
        public void SetRelationImageList(List<SRelationImage> relationImageList)
        {
            this.relationImageList = relationImageList;
        }

        public List<SPart> GetRelationPartList()
        {
            return relationPartList;
        }

        /// <summary>
        /// The reader passes SPart objects taken from its own partList, so the same instances can
        /// appear under several problems.
        /// </summary>
        public void SetRelationPartList(List<SPart> relationPartList)
        {
            this.relationPartList = relationPartList;
        }


        /// <summary>
        /// The reader passes empty strings for Reason, Investigate or Solve when those child
        /// elements are absent.
        /// </summary>
        public SProblem(int id, string name, string code, string reason, string investigate, string solve)
        {
            ID = id;
            this.name = name;
            this.code = code;
            this.reason = reason;
            this.investigate = investigate;
            this.solve = solve;
        }
    }
}
