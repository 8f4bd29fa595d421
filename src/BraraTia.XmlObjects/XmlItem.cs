/*
 * Base class that maps an object's own fields and properties to XML and back by reflection, with
 * ItemType doing member lookup, naming and value setting. Reading runs FromXmlString, then
 * XmlHelper.GetNode, then FromNode, which applies attributes and then each element child. A child
 * may be a nested XmlItem or XmlItemCollection (created if null, filled recursively), an array, or
 * a plain value, where text starting "Object:" is decoded by SerializeHelper. Writing runs
 * ToXmlString to GetXmlString: opening tag with attributes and node-mapped values, then nested
 * XmlItem members, then collections, then the closing tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;           //  使用xml
using System.Reflection;

namespace BraraTia.XmlObjects
{
    public class XmlItem : ICloneable, IDisposable, IXmlObject
    {
        /// <summary>
        /// Reflection wrapper bound to this instance; Clone must rebind it, or a clone would read
        /// and write the original's members.
        /// </summary>
        protected ItemType InnerItemType;
        public XmlItem()
        {
            InnerItemType = new ItemType(this);
        }

        private string mXmlFile = "";
        [NonPersistent]
        public string XmlFile
        {
            get { return mXmlFile; }
            // Load sets this, before parsing, to the path it read.
            set { mXmlFile = value; }
        }

        [NonPersistent]
        internal virtual string KeyValue
        {
            // Gives an empty string when the type has no key attribute or its name is empty;
            // otherwise it gives the key member's value through Convert.ToString, which also turns
            // null into an empty string.
            get {
                string keyval = string.Empty;
                KeyAttribute keyAttr = InnerItemType.GetKeyAttribute();
                if (keyAttr != null && keyAttr.Name != "")
                {
                    keyval = Convert.ToString(InnerItemType.GetValue(keyAttr.Name));
                }
                return keyval;
            }
        }
        #region 转化

        /// <summary>
        /// 根据XML Attribute 字符串生成对象
        /// </summary>
        /// <param name="sXml"></param>
        /// <returns></returns>
        public bool FromXmlString(string sXml)
        {
            // The type's mapping name is the node to look for, and the first node with that name
            // anywhere in the document is used, not only the root.
            return FromXmlString(sXml, InnerItemType.GetMappingName());
        }

        /// <summary>
        /// 根据XML Attribute 字符串生成对象
        /// </summary>
        /// <param name="sXml"></param>
        /// <returns></returns>
        public bool FromXmlString(string sXml, string nodeName)
        {
            // Malformed XML throws from the parse; a missing node returns false and leaves the
            // object unchanged.
            XmlNode node = XmlHelper.GetNode(sXml, nodeName);
            if (node == null)
            {
                return false;
            }
            return FromNode(InnerItemType, node);
        }

        /// <summary>
        /// 从XML 节点属性中读取数据
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool FromAttribute(XmlNode node)
        {
            return FromAttribute(InnerItemType, node);
        }

        /// <summary>
        /// 内部属性处理方法
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        internal bool FromAttribute(ItemType itemType, XmlNode node)
        {
            if (node == null || node.Attributes == null)
            {
                return false;
            }
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                XmlAttribute attr = node.Attributes[i];
                if (attr.Value.StartsWith("Object:"))
                {
                    // For "Object:" values the member's declared type from itemType.GetType goes
                    // to the decoder through ExpectedTypeBinder; other values reach SetValue as
                    // strings.
                    object valObj = SerializeHelper.DecodeToObject(attr.Value, new ExpectedTypeBinder(itemType.GetType(attr.Name)));
                    itemType.SetValue(attr.Name, valObj);
                }
                else
                {
                    itemType.SetValue(attr.Name, attr.Value);
                }
            }
            return true;
        }  

        /// <summary>
        /// 根据XML节点生成对象
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool FromNode(XmlNode node)
        {
            return FromNode(InnerItemType, node);
        }

        /// <summary>
        /// 内部节点处理方法
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        internal bool FromNode(ItemType itemType, XmlNode node)
        {
            // 属性
            FromAttribute(itemType, node);
            // Only element children count as members; text, comments and whitespace are skipped.
            // Each child's name is taken as the member name, and the method returns true whichever
            // members were found.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];
                if (XmlHelper.IsElementNode(childNode))
                {
                    object fieldProperObj;
                    Type fieldProperType;
                    bool isDirectCollection = false;
                    string itemPropertyName = childNode.Name;

                    fieldProperType = itemType.GetType(itemPropertyName);
                    fieldProperObj = itemType.GetValue(itemPropertyName);
                    #region 处理数据集合类型
                    // When no member of that name has a type or value, the child may be an item of
                    // a collection whose items sit directly under this node. GetCollectionType can
                    // rewrite itemPropertyName to that collection member's name; children matching
                    // neither case are ignored.
                    if (fieldProperType == null && fieldProperObj == null)
                    {
                        // 尝试获取集合类型
                        fieldProperType = itemType.GetCollectionType(ref itemPropertyName);
                        if (fieldProperType == null)
                        {
                            continue;
                        }
                        isDirectCollection = true;
                    }
                    #endregion

                    #region 处理未实例化的成员
                    if (fieldProperObj == null)
                    {
                        // Only XmlItem, XmlItemCollection or a class derived directly from one of
                        // them is created here, since BaseType is checked one level only.
                        // InvokeMember needs a public parameterless constructor on that type.
                        if (fieldProperType.BaseType == typeof(XmlItem) ||
                            fieldProperType == typeof(XmlItem) ||
                            fieldProperType.BaseType == typeof(XmlItemCollection) ||
                            fieldProperType == typeof(XmlItemCollection)
                            )
                        {
                            // 实例化这个类型
                            fieldProperObj = fieldProperType.InvokeMember(null,
                                BindingFlags.CreateInstance, null, null, null);
                            // The new instance is stored first and then filled below through the
                            // same reference.
                            itemType.SetValue(itemPropertyName, fieldProperObj);
                        }
                    }
                    #endregion

                    #region 处理XmlItem 类型
                    if (fieldProperObj is XmlItem)
                    {
                        // Nested items recurse with their own ItemType, so their attributes and
                        // children are matched against their own members.
                        ItemType ItemPropTypeProper = new ItemType(fieldProperObj);
                        FromNode(ItemPropTypeProper, childNode);
                    #endregion

                        #region 处理XmlItemCollection类型
                    }
                    else if (fieldProperObj is XmlItemCollection)
                    {
                        ((XmlItemCollection)fieldProperObj).FromAttribute(childNode);
                        // Without an XmlItemTypeAttribute on the collection type, only the
                        // collection's own attributes are read and its items are skipped.
                        XmlItemTypeAttribute ItemTypeAttr =
    itemType.GetXmlItemTypeAttribute(fieldProperType);
                        if (!(fieldProperObj is XmlItemCollection) ||
                            ItemTypeAttr == null
                            )
                        {
                            continue;
                        }

                        // Existing items are removed by reflection before loading, so reading
                        // replaces the collection's contents rather than adding to them.
                        fieldProperType.InvokeMember("Clear", BindingFlags.InvokeMethod,
                            null, fieldProperObj, null);
                        XmlNode srcNode;
                        // For a direct collection the items are the element children of the
                        // current node itself, and childNode is merely the first of them.
                        if (isDirectCollection)
                        {
                            srcNode = node;
                        }
                        else
                        {
                            srcNode = childNode;
                        }
                        for (int iChild = 0; iChild < srcNode.ChildNodes.Count; iChild++)
                        {
                            if (XmlHelper.IsElementNode(srcNode.ChildNodes[iChild]))
                            {
                                // Each element becomes a fresh instance of the type named by the
                                // attribute, is filled recursively, and is appended with the
                                // collection's Add method.
                                object newObject = ItemTypeAttr.XmlItemType.InvokeMember(null,
                                    BindingFlags.CreateInstance,
                                    null, null, null);
                                ItemType newItemType = new ItemType(newObject);
                                FromNode(newItemType, srcNode.ChildNodes[iChild]);
                                fieldProperType.InvokeMember("Add", BindingFlags.InvokeMethod,
                                    null, fieldProperObj, new object[] { newObject });
                            }
                        }
                        if (isDirectCollection)
                        {
                            // A direct collection has taken every element child of this node as an
                            // item, so the outer loop ends here.
                            break;
                        }
                        #endregion
                        #region 处理数组
                    }
                    else if (fieldProperType.IsArray && !(childNode.FirstChild is XmlText))     // an array without ArrayPropertyName is written as serialized text
                    {
                        // The array length is the number of child nodes, and each child's
                        // InnerText goes through Convert.ChangeType. For an int[] member,
                        // <Nums><v>1</v><v>2</v></Nums> yields new int[] { 1, 2 }; text that does
                        // not convert throws.
                        Array itemsArray = Array.CreateInstance(fieldProperType.GetElementType(), childNode.ChildNodes.Count);
                        for (int iChild = 0; iChild < childNode.ChildNodes.Count; iChild++)
                        {
                            itemsArray.SetValue(Convert.ChangeType(childNode.ChildNodes[iChild].InnerText, fieldProperType.GetElementType()), iChild);
                        }
                        itemType.SetValue(itemPropertyName, itemsArray);
                        #endregion
                        #region 处理其他类型
                    }
                    else
                    {
                        // a node written before values were escaped holds its XML as elements
                        string nodeText = (childNode.FirstChild is XmlElement ? childNode.InnerXml : childNode.InnerText).Trim();
                        if (nodeText.StartsWith("Object:"))
                        {
                            // The member's declared type goes to ExpectedTypeBinder, as for
                            // attributes; plain text is stored trimmed through SetValue.
                            fieldProperObj = SerializeHelper.DecodeToObject(nodeText, new ExpectedTypeBinder(fieldProperType));
                            itemType.SetValue(itemPropertyName, fieldProperObj);
                        }
                        else
                        {
                            itemType.SetValue(itemPropertyName, nodeText);
                        }
                    }
                    #endregion


                }
            }
            return true;
        }  
        #endregion

        #region 输出
        /// <summary>
        /// 输出对象的XML字符串
        /// </summary>
        /// <returns></returns>
        public string ToXmlString()
        {
            // The root element name is the type's mapping name, the same name FromXmlString
            // searches for, so one instance's output can be read back by another of the same type.
            return GetXmlString(InnerItemType.GetMappingName(), this);
        }

        /// <summary>
        /// 生成XML串
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetXmlString(string nodeName, object item)
        {
            StringBuilder mBuilder = new StringBuilder();

            // GetItemAttributes returns the opening tag already closed with '>' plus any
            // node-mapped child elements, so nested members can be appended straight after it.
            string itemattr = GetItemAttributes(nodeName, item);
            mBuilder.Append(itemattr);
            object fieldPropertyObj;

            string xmlString, collXmlString;
            ItemType ItemPropType = new ItemType(item);
            // XmlItem-valued fields, then properties, are each written recursively under their
            // mapping names; null members produce no element, so on reading they keep whatever
            // value they had.
            FieldInfo[] fieldArr = ItemPropType.GetXmlItemFields();
            for (int i = 0; i < fieldArr.Length; i++)
            {
                fieldPropertyObj = ItemPropType.GetValue(fieldArr[i]);
                if (fieldPropertyObj != null)
                {
                    string itemKeyName = ItemPropType.GetMappingName(fieldArr[i].Name);
                    xmlString = GetXmlString(itemKeyName, fieldPropertyObj);
                    mBuilder.Append(xmlString);
                }
            }
            PropertyInfo[] propertyInfos = ItemPropType.GetXmlItemProperties();
            for (int i = 0; i < propertyInfos.Length; i++)
            {
                fieldPropertyObj = ItemPropType.GetValue(propertyInfos[i]);
                if (fieldPropertyObj != null)
                {
                    string itemKeyName = ItemPropType.GetMappingName(propertyInfos[i].Name);
                    xmlString = GetXmlString(itemKeyName, fieldPropertyObj);
                    mBuilder.Append(xmlString);
                }
            }

            PropertyList PropList = GetCollectionObjectList(item);
            string[] keyArr = PropList.GetAllKeys();
            for (int i = 0; i < PropList.Count; i++)
            {
                // Collections are written last; keyArr and PropList line up index by index because
                // both come from the same PropertyList.
                collXmlString = GetCollectionXmlString(ItemPropType, keyArr[i], PropList[i]);
                mBuilder.Append(collXmlString);
            }
            mBuilder.Append("</" + nodeName + ">");
            return mBuilder.ToString();
        }

        /// <summary>
        /// 输出对象XML属性
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="itemObject"></param>
        /// <returns></returns>
        private string GetItemAttributes(string nodeName, object itemObject)
        {
            ItemType ItemPropType = new ItemType(itemObject);
            PropertyInfo[] PropTypeInfoArr = ItemPropType.GetPersistentProperties();
            FieldInfo[] FieldInfoArr = ItemPropType.GetPersistentFields();
            object PropTypeInfoValue;
            StringBuilder AttrBuilder = new StringBuilder();
            Hashtable mNodesHash = new Hashtable();
            AttrBuilder.Append("<" + nodeName);
            for (int i = 0; i < PropTypeInfoArr.Length; i++)
            {
                try
                {
                    // Indexers cannot be read without arguments, so they are skipped.
                    if (PropTypeInfoArr[i].GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    // GetValueEx supplies the value to write; null values produce neither
                    // attribute nor element, and collections are left for GetCollectionXmlString.
                    PropTypeInfoValue = ItemPropType.GetValueEx(PropTypeInfoArr[i]);
                    if (PropTypeInfoValue == null)
                    {
                        continue;
                    }
                    if (IsCollectionObject(PropTypeInfoValue))      // 忽略集合
                    {
                        continue;
                    }
                    string attrKey = ItemPropType.GetMappingName(PropTypeInfoArr[i].Name);
                    // Members flagged as nodes go into a Hashtable and become child elements after
                    // '>', the rest become attributes. Two such members with the same mapping name
                    // make Hashtable.Add throw ArgumentException.
                    if (ItemPropType.IsMappingAsNode(PropTypeInfoArr[i]))
                    {
                        mNodesHash.Add(attrKey, PropTypeInfoValue.ToString());
                    }
                    else
                    {
                        AttrBuilder.AppendFormat(" {0}=\"{1}\"", attrKey,
                            PropTypeInfoValue.ToString());
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            for (int i = 0; i < FieldInfoArr.Length; i++)
            {
                try
                {
                    PropTypeInfoValue = ItemPropType.GetValueEx(FieldInfoArr[i]);
                    if (PropTypeInfoValue == null)
                    {
                        continue;
                    }
                    if (IsCollectionObject(PropTypeInfoValue))      // 忽略集合
                    {
                        continue;
                    }
                    string attrKey = ItemPropType.GetMappingName(FieldInfoArr[i].Name);
                    if (ItemPropType.IsMappingAsNode(FieldInfoArr[i]))
                    {
                        mNodesHash.Add(attrKey, PropTypeInfoValue.ToString());
                    }
                    else
                    {
                        AttrBuilder.AppendFormat(" {0}=\"{1}\"", attrKey,
                            PropTypeInfoValue.ToString());
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            AttrBuilder.Append(">");
            if (mNodesHash.Count > 0)
            {
                // These child elements follow Hashtable key order, not declaration order, so their
                // sequence is not fixed; the reader matches them by name.
                string[] CDATAKeys=new string[mNodesHash.Count];
                mNodesHash.Keys.CopyTo(CDATAKeys,0);
                for (int i = 0; i < mNodesHash.Count; i++)
                {
                    AttrBuilder.AppendFormat("<{0}>{1}</{0}>", CDATAKeys[i],
                         mNodesHash[CDATAKeys[i]].ToString());
                }
            }


            return AttrBuilder.ToString();
        }

        /// <summary>
        /// Inverse filter of GetItemAttributes: keeps only non-null persistent members that are
        /// XmlItemCollection, keyed by mapping name. It reads with GetValue, not GetValueEx,
        /// because the collection object itself is needed for the reflective Count and GetItem
        /// calls.
        /// </summary>
        private PropertyList GetCollectionObjectList(object itemObject)
        {
            ItemType objectType = new ItemType(itemObject);
            PropertyInfo[] PropTypeInfoArr = objectType.GetPersistentProperties();

            FieldInfo[] FieldInfoArr = objectType.GetPersistentFields();
            PropertyList PropList = new PropertyList();
            object PropTypeInfoValue;
            for (int i = 0; i < PropTypeInfoArr.Length; i++)
            {
                if (PropTypeInfoArr[i].GetIndexParameters().Length > 0)
                {
                    continue;
                }
                PropTypeInfoValue = objectType.GetValue(PropTypeInfoArr[i]);
                if (PropTypeInfoValue == null)
                {
                    continue;
                }
                if (!IsCollectionObject(PropTypeInfoValue))
                {
                    continue;
                }
                string attrKey = objectType.GetMappingName(PropTypeInfoArr[i].Name);
                PropList.Add(attrKey, PropTypeInfoValue);
            }
            for (int i = 0; i < FieldInfoArr.Length; i++)
            {
                PropTypeInfoValue = objectType.GetValue(FieldInfoArr[i]);
                if (PropTypeInfoValue == null)
                {
                    continue;
                }
                if (!IsCollectionObject(PropTypeInfoValue))
                {
                    continue;
                }
                string attrKey = objectType.GetMappingName(FieldInfoArr[i].Name);
                PropList.Add(attrKey, PropTypeInfoValue);
            }
            return PropList;
        }

        /// <summary>
        /// 输出集合XML属性
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="propertyName"></param>
        /// <param name="collectionObject"></param>
        /// <returns></returns>
        private string GetCollectionXmlString(ItemType itemType, string propertyName, object collectionObject)
        {
            if (collectionObject != null && !IsCollectionObject(collectionObject))
            {
                return "";
            }
            Type collType;
            StringBuilder mBuilder = new StringBuilder();
            // Count and GetItem are called by name through reflection, so a collection written
            // here must expose a readable Count property and a GetItem(int) method.
            collType = collectionObject.GetType();
            // 读取集合的数目
            int numInt = (int)collType.InvokeMember("Count",
                          BindingFlags.GetProperty, null, collectionObject, null);
            string itemattr;
            // A direct collection gets no wrapper element, so its items sit straight under the
            // parent, matching the reader's direct-collection path; otherwise the wrapper carries
            // the collection's own attributes.
            bool IsDirectCollection = itemType.IsDirectCollection(collType);
            if (!IsDirectCollection)
            {
                itemattr = GetItemAttributes(propertyName, collectionObject);
                mBuilder.Append(itemattr);
            }

            for (int i = 0; i < numInt; i++)
            {
                object thisPropObj = collType.InvokeMember("GetItem", BindingFlags.InvokeMethod,
                               null, collectionObject, new object[] { i });
                // Each item is named by its runtime type's mapping name and written as its
                // attributes and node-mapped values plus its nested collections, each handled by a
                // recursive call; this path does not go through GetXmlString.
                string folderNodeName = ItemType.GetMappingName(thisPropObj.GetType());
                itemattr = GetItemAttributes(folderNodeName, thisPropObj);
                mBuilder.Append(itemattr);
                // 处理集合
                PropertyList collProps = GetCollectionObjectList(thisPropObj);
                string[] propNames = collProps.GetAllKeys();
                for (int j = 0; j < collProps.Count; j++)
                {
                    ItemType propItemType = new ItemType(collProps[j]);
                    string collectionXMLString = GetCollectionXmlString(propItemType, propNames[j], collProps[j]);
                    mBuilder.Append(collectionXMLString);
                }

                mBuilder.Append("</" + folderNodeName + ">");
            }
            if (!IsDirectCollection)
            {
                mBuilder.Append("</" + propertyName + ">");
            }

            return mBuilder.ToString();
        }

        /// <summary>
        /// 是否是集合
        /// </summary>
        /// <param name="collectionObject"></param>
        /// <returns></returns>
        private bool IsCollectionObject(object collectionObject)
        {
            return collectionObject is XmlItemCollection;
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: reference members are shared with the original.
            XmlItem clone = (XmlItem)this.MemberwiseClone();
            clone.InnerItemType = new ItemType(clone);
            return clone;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Does nothing here; it is virtual so subclasses can release their own resources.
        /// </summary>
        public virtual void Dispose()
        {

        }
        #endregion

        #region OpenFile
        public bool Load(string xmlFile)
        {
            
            return Load(xmlFile, Encoding.UTF8);
        }

        public bool Load(string xmlFile, Encoding encoding)
        {
            // A missing file returns false before XmlFile is touched; otherwise XmlFile is set
            // even if parsing then fails.
            if (!System.IO.File.Exists(xmlFile))
            {
                return false;
            }
            this.XmlFile = xmlFile;

            // The whole file is read as text in the given encoding, UTF-8 by default, and parsed
            // from the string.
            System.IO.StreamReader reader = new System.IO.StreamReader(xmlFile, encoding);
            string fileContent = reader.ReadToEnd();
            reader.Close();
            return this.FromXmlString(fileContent);
        }
        #endregion
    }
}
