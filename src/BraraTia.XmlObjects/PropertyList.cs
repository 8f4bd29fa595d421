/*
 * A named-value bag built on NameObjectCollectionBase, with XmlPropertyList adding XML reading and
 * writing. Values go in through the Add overloads or the name indexer. They come out through typed
 * GetValue overloads, which turn a stored value of another type into the requested type and write
 * the converted value back, so text read from XML becomes typed on first read. XmlPropertyList
 * fills the list from a node's attributes or child nodes, and writes it back as one element whose
 * attributes are the entries, named by NodeName. CopyTo and CopyFrom replace one list's contents
 * with another's.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Xml;

namespace BraraTia.XmlObjects
{
    /// <summary>
    /// 属性列表
    /// </summary>
    public class PropertyList : NameObjectCollectionBase, IDisposable
    {
        /// <summary>
        /// The base default constructor compares keys case-insensitively, so "Name" and "name"
        /// reach the same entry.
        /// </summary>
        public PropertyList()
            : base()
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes every value that implements IDisposable, then empties the list through the
        /// virtual Clear, so a subclass override of Clear also runs; the list can still be used
        /// afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            for (int i = 0; i < Count; i++)
            {
                object item = this[i];
                if (item is IDisposable)
                {
                    ((IDisposable)item).Dispose();
                }
            }
            Clear();
        }

        #endregion

        #region 属性
        /// <summary>
        /// Default element name used by XmlPropertyList.ToXmlString; it is written without checks
        /// or escaping, so it must be a valid XML name.
        /// </summary>
        private string mNodeName = "Properties";
        /// <summary>
        /// 存储时使用的节点名称
        /// </summary>
        public virtual string NodeName
        {
            get { return mNodeName; }
            set { mNodeName = value; }
        }
        #endregion

        #region AddItem
        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        public void Add(string name)
        {
            // Stores an empty string rather than null, so Contains reports the name as present.
            BaseAdd(name, "");
        }
        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        public void Add(string name, object value)
        {
            // BaseAdd does not replace: adding a name already present appends a second entry. The
            // name indexer and GetValue then see only the first of them, while index access and
            // GetAllKeys see both.
            BaseAdd(name, value);
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        public virtual void Add(string name, string value)
        {
            BaseAdd(name, value);
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        public void Add(string name, int value)
        {
            // The value is boxed, and the int GetValue overload returns it without parsing because
            // its type matches.
            BaseAdd(name, value);
        }


        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        public virtual void Add(string name, long value)
        {
            BaseAdd(name, value);
        }
        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        public void Add(string name, double value)
        {
            BaseAdd(name, value);
        }
        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        public void Add(string name, bool value)
        {
            BaseAdd(name, value);
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="value">值</param>
        public void Add(string name, decimal value)
        {
            BaseAdd(name, value);
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="name">键</param>
        /// <param name="dateTime">值</param>
        public void Add(string name, DateTime dateTime)
        {
            BaseAdd(name, dateTime);
        }

        #endregion

        #region 移除属性

        /// <summary>
        /// 移除属性
        /// </summary>
        /// <param name="name"></param>
        public void Remove(string name)
        {
            // Removes every entry with this name, duplicates included; an absent name is ignored.
            BaseRemove(name);
        }

        /// <summary>
        /// 移除属性
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // The index must lie in 0..Count-1, otherwise the base throws
            // ArgumentOutOfRangeException.
            BaseRemoveAt(index);
        }
        /// <summary>
        /// 清除
        /// </summary>
        public virtual void Clear()
        {
            // Virtual so subclasses can hook clearing; Dispose, CopyTo and CopyFrom all clear
            // through this method.
            BaseClear();
        }
        #endregion

        #region 取属性

        /// <summary>
        /// 取属性
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object this[string name]
        {
            get
            {
                // Returns the first entry with this name, or null when the name is absent, so a
                // missing name and a stored null look the same to callers.
                return BaseGet(name);
            }
            set
            {
                // Overwrites the first entry with this name, or appends a new entry when none
                // exists; setting null keeps the entry with a null value.
                BaseSet(name, value);
            }
        }
        /// <summary>
        /// 按索引取属性
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public object this[int index]
        {
            get
            {
                // Index access ignores names and also reaches duplicate entries.
                return BaseGet(index);
            }
            set
            {
                BaseSet(index, value);
            }
        }
        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetValue(string name, object value)
        {
            // Same as the name indexer setter: updates the first match or appends.
            this[name] = value;
        }

        /// <summary>
        /// 读取值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object GetValue(string name, object defaultValue)
        {
            // Unlike the typed overloads, this one stores the default when the value is missing,
            // so later reads return it. GetValue(name, null) binds to the string overload, not
            // this one, because string is the more specific match for a null argument.
            object mValObj = this[name];
            if (mValObj == null)
            {
                mValObj = defaultValue;
                this[name] = mValObj;
            }
            return mValObj;
        }

        /// <summary>
        /// 读取布尔值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public bool GetValue(string name, bool defaultValue)
        {
            // Three cases: a missing or null value gives the default without storing it, a boxed
            // bool is returned as is, and anything else is parsed from its ToString. bool.Parse
            // accepts "true" or "false" in any case and throws FormatException on text such as
            // "1", leaving the entry untouched.
            object mValObj = this[name];
            bool mValue;
            if (mValObj == null)
            {
                mValue = defaultValue;
            }
            else if (mValObj is bool)
            {
                mValue = (bool)mValObj;
            }
            else
            {
                mValue = bool.Parse(mValObj.ToString());
                // The parsed value replaces the stored text, so the next read of this entry takes
                // the type-match branch.
                this[name] = mValue;
            }
            return mValue;
        }


        /// <summary>
        /// 读取整型值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetValue(string name, int defaultValue)
        {
            object mValObj = this[name];
            int mValue;
            if (mValObj == null)
            {
                mValue = defaultValue;
            }
            else if (mValObj is int)
            {
                mValue = (int)mValObj;
            }
            else
            {
                // For example, a stored "42" read from XML parses to 42 and is written back as a
                // boxed int. "4.2" or a number above int.MaxValue throws instead, and nothing is
                // written.
                mValue = int.Parse(mValObj.ToString());
                this[name] = mValue;
            }
            return mValue;
        }

        /// <summary>
        /// 长整型
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public long GetValue(string name, long defaultValue)
        {
            object mValObj = this[name];
            long mValue;
            if (mValObj == null)
            {
                mValue = defaultValue;
            }
            else if (mValObj is long)
            {
                mValue = (long)mValObj;
            }
            else
            {
                // A boxed int stored by Add(name, int) does not match long, so it goes through
                // ToString and long.Parse and is then replaced by a long.
                mValue = long.Parse(mValObj.ToString());
                this[name] = mValue;
            }
            return mValue;
        }
        /// <summary>
        /// 读取小数值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public double GetValue(string name, double defaultValue)
        {
            object mValObj = this[name];
            double mValue;
            if (mValObj == null)
            {
                mValue = defaultValue;
            }
            else if (mValObj is double)
            {
                mValue = (double)mValObj;
            }
            else
            {
                // double.Parse uses the current culture, so text such as "1.5" may not read as one
                // and a half where the decimal separator is a comma.
                mValue = double.Parse(mValObj.ToString());
                this[name] = mValue;
            }
            return mValue;
        }

        /// <summary>
        /// 读取字符串
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetValue(string name, string defaultValue)
        {
            object mValObj = this[name];
            string mValue;
            if (mValObj == null)
            {
                mValue = defaultValue;
            }
            else if (mValObj is string)
            {
                mValue = (string)mValObj;
            }
            else
            {
                // A non-string value is stored back as its ToString text. For example, an int 5
                // becomes "5" after this call, and the int overload must parse it again later.
                mValue = mValObj.ToString();
                this[name] = mValue;
            }
            return mValue;


        }
        public decimal GetValue(string name, decimal defaultValue)
        {
            object mValObj = this[name];
            decimal mValue;
            if (mValObj == null)
            {
                mValue = defaultValue;
            }
            else if (mValObj is decimal)
            {
                mValue = (decimal)mValObj;
            }
            else
            {
                // decimal.Parse also follows the current culture.
                mValue = decimal.Parse(mValObj.ToString());
                this[name] = mValue;
            }
            return mValue;
        }

        public DateTime GetValue(string name, DateTime defaultValue)
        {
            object mValObj = this[name];
            DateTime mValue;
            if (mValObj == null)
            {
                mValue = defaultValue;
            }
            else if (mValObj is DateTime)
            {
                mValue = (DateTime)mValObj;
            }
            else
            {
                // DateTime.Parse follows the current culture, and the parsed value replaces the
                // text.
                mValue = DateTime.Parse(mValObj.ToString());
                this[name] = mValue;
            }
            return mValue;
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 是否有属性
        /// </summary>
        public bool HasKeys
        {
            get
            {
                // True when at least one entry has a non-null name.
                return base.BaseHasKeys();
            }
        }

        /// <summary>
        /// 是否包含指定的属性
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            // A name stored with a null value counts as absent here.
            return this[name] != null;
        }

        /// <summary>
        /// 取指定属索引的名称
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetKey(int index)
        {
            return base.BaseGetKey(index);
        }
        /// <summary>
        /// 取所有的属性名称
        /// </summary>
        /// <returns></returns>
        public string[] GetAllKeys()
        {
            // Keys come back in entry order, duplicates included, and match the integer indexer
            // position by position; CopyTo and CopyFrom rely on that alignment.
            return base.BaseGetAllKeys();
        }

        /// <summary>
        /// 返回所有值
        /// </summary>
        /// <returns></returns>
        public object[] GetAllValues()
        {
            return BaseGetAllValues();
        }
        #endregion

        #region 拷贝相关方法
        /// <summary>
        /// 拷贝到其它实例
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public virtual bool CopyTo(PropertyList p)
        {
            // Returns false and leaves p untouched when p is null or this list is empty; otherwise
            // p is cleared first, so its old entries are lost.
            if (p == null)
            {
                return false;
            }
            if (this.Count == 0)
            {
                return false;
            }
            p.Clear();
            string[] NameArr = this.GetAllKeys();
            for (int i = 0; i < NameArr.Length; i++)
            {
                // SetValue is used rather than Add, so duplicate names here collapse into one
                // entry in p holding the last value. Values are copied as object references, so p
                // shares any reference-type values with this list.
                p.SetValue(NameArr[i], this[i]);
            }
            Array.Clear(NameArr, 0, NameArr.Length);
            return true;
        }

        /// <summary>
        /// 从其它实例拷贝
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public virtual bool CopyFrom(PropertyList p)
        {
            if (p == null)
            {
                return false;
            }
            // Mirrors CopyTo: when p is null or empty this returns false and this list keeps its
            // current entries.
            if (p.Count == 0)
            {
                return false;
            }
            this.Clear();
            string[] NameArr = p.GetAllKeys();
            for (int i = 0; i < NameArr.Length; i++)
            {
                this.SetValue(NameArr[i], p[i]); ;
            }
            Array.Clear(NameArr, 0, NameArr.Length);
            return true;
        }

        #endregion
    }
    #region XmlPropertyList

    /// <summary>
    /// 键值属性列表
    /// </summary>
    public class XmlPropertyList : PropertyList 
    {      

        /// <summary>
        /// 从XML 节点属性中读取数据
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool FromAttribute(XmlNode node)
        {
            // Non-element nodes have a null Attributes collection, so they return false. Entries
            // are added or overwritten by attribute name, and entries with other names stay, since
            // the list is not cleared first.
            if (node == null || node.Attributes == null)
            {
                return false;
            }
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                XmlAttribute attr = node.Attributes[i];
                // Values with the "Object:" prefix are passed whole to
                // SerializeHelper.DecodeToObject and the result is stored; all other values stay
                // strings for the typed GetValue overloads to convert.
                if (attr.Value.StartsWith("Object:"))
                {
                    object valObj = SerializeHelper.DecodeToObject(attr.Value);
                    this[attr.Name] = valObj;
                }
                else
                {
                    this[attr.Name] = attr.Value;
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
            // Returns false on a null node or one without children.
            if (node == null || node.ChildNodes.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                // Every child node is stored, not only elements, under its Name with its InnerXml.
                // For example, <P><x>1</x></P> stores x = "1", and a text child would be stored
                // under "#text".
                this[node.ChildNodes[i].Name] = node.ChildNodes[i].InnerXml;
            }
            return true;
        }

        /// <summary>
        /// 输出对象的XML字符串
        /// </summary>
        /// <returns></returns>
        public string ToXmlString()
        {
            // The output is the opening tag with all attributes, a line break, then the closing
            // tag, so an empty list still gives "<Properties>", a newline and "</Properties>".
            StringBuilder mBuilder = new StringBuilder();
            string itemattr = GetItemAttributes(this.NodeName);
            mBuilder.Append(itemattr);
            mBuilder.AppendLine();
            mBuilder.Append("</" + this.NodeName + ">");
            return mBuilder.ToString();
        }


        /// <summary>
        /// 输出对象XML属性
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        private string GetItemAttributes(string nodeName)
        {
            object PropTypeInfoValue;
            StringBuilder AttrBuilder = new StringBuilder();
            AttrBuilder.Append("<" + nodeName);
            string[] PropNames = GetAllKeys();
            for (int i = 0; i < PropNames.Length; i++)
            {
                PropTypeInfoValue = this[PropNames[i]];
                // Entries whose serialized value comes back null are left out. Values are escaped
                // with EscapeXml but names are written as they are, so each key must be a valid
                // attribute name.
                PropTypeInfoValue = SerializeHelper.GetSerializeValue(PropTypeInfoValue);
                if (PropTypeInfoValue != null)
                {
                    AttrBuilder.AppendFormat(" {0}=\"{1}\"", PropNames[i],
                        SerializeHelper.EscapeXml(PropTypeInfoValue.ToString()));
                }

            }

            AttrBuilder.Append(">");
            return AttrBuilder.ToString();
        }


    }
    #endregion
}
