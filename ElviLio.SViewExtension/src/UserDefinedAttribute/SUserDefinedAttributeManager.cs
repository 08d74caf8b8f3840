/*
 * Process-wide store of user-defined attributes, grouped first by instance id and then by
 * attribute title, and obtained through the lazily created GetUserDefinedAttributeManager. The
 * reader fills it from a model archive, and the writer serializes the whole map back; both use
 * this shared instance. Adding an attribute raises addUserDefinedAttributeEvent with the instance
 * id, and deleting one raises deleteUserDefinedAttributeEvent. Clearing raises neither event.
 */
using System.Collections.Generic;

namespace ElviLio.SViewExtension.UserDefinedAttribute
{
    public class SUserDefinedAttributeManager
    {
        private static SUserDefinedAttributeManager _suserDefinedAttributeManager;
        /// <summary>
        /// Maps instance id to a second map from title to attribute. Titles are keys, so an
        /// instance has at most one attribute per title, and titles are compared case-sensitively.
        /// </summary>
        private Dictionary<int, Dictionary<string, SUserDefinedAttribute>> dicInstancesAttributes = new Dictionary<int, Dictionary<string, SUserDefinedAttribute>>();

        public event AddUserDefinedAttributeHandler addUserDefinedAttributeEvent;
        public event DeleteUserDefinedAttributeHandler deleteUserDefinedAttributeEvent;

        public static SUserDefinedAttributeManager GetUserDefinedAttributeManager()
        {
            if (_suserDefinedAttributeManager == null)
            {
                _suserDefinedAttributeManager = new SUserDefinedAttributeManager();
            }
            return _suserDefinedAttributeManager;
        }
        /// <summary>
        /// Works as an upsert. It creates the inner dictionary for a new instance, then either
        /// overwrites the value of an existing title (keeping its type fields) or adds a new
        /// attribute typed as an instance. The add event fires in both cases. For example, adding
        /// "Color" twice to id 5 fires the event twice and leaves one entry holding the latest
        /// value.
        /// </summary>
        public void AddInstanceAttribute(int instanceId, string strAttributeTitle, string strAtrributeValue)
        {
            Dictionary<string, SUserDefinedAttribute> dicInstanceAttributes;
            if (dicInstancesAttributes.ContainsKey(instanceId))
            {
                dicInstanceAttributes = dicInstancesAttributes[instanceId];
            }
            else
            {
                dicInstanceAttributes = new Dictionary<string, SUserDefinedAttribute>();
                dicInstancesAttributes.Add(instanceId, dicInstanceAttributes);
            }
            SUserDefinedAttribute userDefinedAttribute;
            if (dicInstanceAttributes.ContainsKey(strAttributeTitle))
            {
                userDefinedAttribute = dicInstanceAttributes[strAttributeTitle];
                userDefinedAttribute.attributeValue = strAtrributeValue;
            }
            else
            {
                userDefinedAttribute = new SUserDefinedAttribute();
                userDefinedAttribute.attributeType = SUserDefinedAttribute.enumAttributeType.ATTRIBUTE_TYPE_INSTANCE;
                userDefinedAttribute.attributeSubType = SUserDefinedAttribute.enumAttributeSubType.ATTRIBUTE_SUBTYPE_INSTANCE;
                userDefinedAttribute.objectID = instanceId;
                userDefinedAttribute.attributeTitle = strAttributeTitle;
                userDefinedAttribute.attributeValue = strAtrributeValue;
                dicInstanceAttributes.Add(strAttributeTitle, userDefinedAttribute);
            }

            if (addUserDefinedAttributeEvent != null)
                addUserDefinedAttributeEvent(instanceId);
     
        }
        /// <summary>
        /// Returns the live inner dictionary, or null for an unknown id. An instance emptied by
        /// ClearInstanceAttributes returns an empty dictionary instead of null.
        /// </summary>
        public Dictionary<string, SUserDefinedAttribute> GetInstanceAttributes(int instanceId)
        {
            if (dicInstancesAttributes.ContainsKey(instanceId))
            {
                return dicInstancesAttributes[instanceId];
            }
            return null;
        }
        /// <summary>
        /// 获取实例属性
        /// </summary>
        /// <param name="iInstanceId"></param>
        /// <param name="strPropertyName"></param>
        /// <returns></returns>
        public string GetInstanceAttribute(int iInstanceId, string strPropertyName)
        {
            // A missing instance and a missing title both give an empty string, so neither can be
            // told apart from a stored empty value.
            if (dicInstancesAttributes.ContainsKey(iInstanceId))
            {
                if (dicInstancesAttributes[iInstanceId].ContainsKey(strPropertyName))
                {
                    return dicInstancesAttributes[iInstanceId][strPropertyName].attributeValue;
                }
                return "";
            }
            return "";
        }
        /// <summary>
        /// 删除实例属性
        /// </summary>
        /// <param name="iInstanceId"></param>
        /// <param name="strPropertyName"></param>
        public void DeleteInstanceAttribute(int iInstanceId, string strPropertyName)
        {
            // The delete event fires whenever the instance exists, even if the title was not
            // present. An unknown instance raises nothing. Emptied inner dictionaries are kept.
            if (dicInstancesAttributes.ContainsKey(iInstanceId))
            {
                if (dicInstancesAttributes[iInstanceId].ContainsKey(strPropertyName))
                {
                    dicInstancesAttributes[iInstanceId].Remove(strPropertyName);
                }

                if (deleteUserDefinedAttributeEvent != null)
                    deleteUserDefinedAttributeEvent(iInstanceId);
            }
        }
        public Dictionary<int, Dictionary<string, SUserDefinedAttribute>> GetInstancesAttributes()
        {
            return dicInstancesAttributes;
        }
        public void ClearInstanceAttributes(int instanceId)
        {
            // Empties the instance's attributes but keeps its entry, so the writer still emits an
            // object holding only its id. Raises no event.
            if (dicInstancesAttributes.ContainsKey(instanceId))
            {
                dicInstancesAttributes[instanceId].Clear();
            }
        }

        /// <summary>
        /// Drops every instance. The reader calls this before loading unless it is in insert mode.
        /// </summary>
        public void Clear()
        {
            dicInstancesAttributes.Clear();
        }
    }
}
