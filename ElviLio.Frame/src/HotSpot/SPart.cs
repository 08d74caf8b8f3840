/*
 * One part from the Parts section of the maintenance XML, holding its ID, tree path, barcode and
 * name. Values are fixed at construction with no setters. SWearingPartReader looks parts up by ID
 * to name wearing parts and to fill a problem's related parts.
 */
namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 零件
    /// </summary>
    public class SPart
    {

        //ID
        private int ID;
        public int GetID()
        {
            return ID;
        }

        /// <summary>
        /// 零件树结构路径
        /// </summary>
        private string plcPath;
        /// <summary>
        /// 条形码
        /// </summary>
        private string barCode;
        /// <summary>
        /// 属性名称
        /// </summary>
        private string name;


        public string GetName()
        {
            return name;
        }

        public string GetPlcPath()
        {
            return plcPath;
        }



        public string GetBarCode()
        {
            return barCode;
        }

        /// <summary>
        /// SWearingPartReader passes the ID, PlcPath, BarCode and Name attributes in this order.
        /// </summary>
        public SPart(int ID, string plcPath, string barCode, string name)
        {
            this.ID = ID;
            this.plcPath = plcPath;
            this.barCode = barCode;
            this.name = name;
        }


    }
}
