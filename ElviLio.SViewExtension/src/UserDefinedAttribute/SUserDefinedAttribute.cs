/*
 * Plain record for one user-defined attribute: a title/value pair attached to an object by an
 * integer id, tagged with a type and a subtype.
 */
namespace ElviLio.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttribute 
    {
        public enum enumAttributeType
        {
            ATTRIBUTE_TYPE_INSTANCE,
            ATTRIBUTE_TYPE_MODEL,	
        }
        public enum enumAttributeSubType
        {
            ATTRIBUTE_SUBTYPE_INSTANCE,
            ATTRIBUTE_SUBTYPE_MODEL,
            ATTRIBUTE_SUBTYPE_PMI,
            ATTRIBUTE_SUBTYPE_ANNOTATION,
            ATTRIBUTE_SUBTYPE_HOTSPOT,
        };
        public enumAttributeType attributeType { get; set; }	//节点类型
        public enumAttributeSubType attributeSubType { get; set; }	//节点子类型
        /// <summary>
        /// Id of the owning object. The manager sets it to the instance id that it files the
        /// attribute under.
        /// </summary>
        public int objectID { get; set; }
        public string attributeTitle { get; set; }	//属性名称
        public string attributeValue { get; set; }  //属性值

        public SUserDefinedAttribute()
        {
        }
    }
}
