/*
 * Static helpers over System.Xml: finding nodes by name, cutting an element's raw inner text out
 * of a string, pretty-printing, parsing a string into a detached element, and swapping a named
 * node in a file-loaded document for new markup. XmlItem and XmlItemCollection reach XmlDocument
 * through here, since ToXmlNode turns their ToXmlString output back into nodes. Each parse sets
 * XmlResolver to null before loading, so external entities and DTDs are not fetched.
 */
using System;
using System.Collections.Generic;
using System.Xml;       // xml
using System.IO;        // 文件


namespace BraraTia.XmlObjects
{
    /// <summary>
    /// Its setting is a static field shared by the whole process, so changing it affects every
    /// caller at once.
    /// </summary>
    public class XmlMappingBehavior
    {
        public XmlMappingBehavior()
        {

        }
        /// <summary>
        /// 是否使用小写true or false
        /// </summary>
        public static bool BoolValueLowerCase = true;
    }
    public class XmlHelper
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated; all its members are
        /// static.
        /// </summary>
        private XmlHelper()
        {
        }

        #region 获取节点

        /// <summary>
        /// 根据节点名称获取节点
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static XmlNode GetNode(XmlDocument xmlDoc, string nodeName)
        {
            //先进后出 
            Stack<XmlNode> nodeStack = new Stack<XmlNode>();
            // Depth-first search in document order without recursion: children are pushed in
            // reverse so the first child is popped first. For <a><b/><c><b/></c></a> the outer b
            // is found before the one inside c. Names compare exactly, prefix and case included,
            // and any node type can match, so "#text" or "#comment" also work as names. Null comes
            // back when nothing matches.
            for (int i = xmlDoc.ChildNodes.Count - 1; i >= 0; i--)
            {
                nodeStack.Push(xmlDoc.ChildNodes[i]);
            }
            while (nodeStack.Count > 0)
            {
                XmlNode node = nodeStack.Pop();
                // 当前节点名称
                if (node.Name == nodeName)
                {
                    nodeStack.Clear();
                    nodeStack = null;
                    return node;
                }
                else
                {
                    for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
                    {
                        nodeStack.Push(node.ChildNodes[i]);
                    }
                    continue;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据节点名称获取节点
        /// </summary>
        /// <param name="sXml"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static XmlNode GetNode(string sXml, string nodeName)
        {
            // Malformed input throws XmlException from LoadXml; the returned node belongs to the
            // new document.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(sXml);
            return GetNode(xmlDoc, nodeName);
        }

        /// <summary>
        /// 跟据节点自身名称获取节点
        /// </summary>
        /// <param name="node"></param>
        /// <param name="childNodeName"></param>
        /// <returns></returns>
        public static XmlNode GetChildNode(XmlNode node, string childNodeName)
        {
            // Checks only direct children and returns the first match; a null parent or no match
            // gives null.
            if (node != null)
            {
                foreach (XmlNode item in node.ChildNodes)
                {
                    if (item.Name.Equals(childNodeName))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 是否是元数节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static bool IsElementNode(XmlNode node)
        {
            // The node must not be null.
            return node.NodeType == XmlNodeType.Element;
        }
        #endregion

        #region 读取节点值
        /// <summary>
        /// 读取指节点的内容
        /// </summary>
        /// <param name="sXml"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static string GetInnerValue(string sXml, string nodeName)
        {

            // Plain text search, no XML parsing, so the tag must appear exactly as "<name>" with
            // no attributes or spaces. Example: "<a><b>x</b></a>" with name "b" gives iIndex 3,
            // the substring starts at 3+1+2 = 6 ("x</b></a>"), the closing tag is at 1, and the
            // result is "x". A missing tag or empty content gives ""; entities stay unescaped, and
            // nested same-named tags end at the first closing tag.
            int iIndex = sXml.IndexOf("<" + nodeName + ">");
            if (iIndex == -1)
            {
                return "";
            }
            string mResult = sXml.Substring(iIndex + nodeName.Length + 2);
            int iRetVal;
            iRetVal = mResult.IndexOf("</" + nodeName + ">");
            if (iRetVal == -1)
            {
                return "";
            }
            if (iRetVal == 0)
            {
                return "";
            }
            mResult = mResult.Substring(0, iRetVal);
            return mResult;
        }
        #endregion

        #region 美化输出
        /// <summary>
        /// 美化Xml
        /// </summary>
        /// <param name="sXml"></param>
        /// <returns></returns>
        public static string FormalXml(string sXml)
        {
            XmlDocument doc = null;
            StringWriter sw = null;
            XmlTextWriter xtw = null;

            doc = new XmlDocument();
            doc.XmlResolver = null;

            // A parse failure throws out of the try, but the finally block still closes whichever
            // writers were created.
            try
            {
                doc.LoadXml(sXml);
                sw = new StringWriter();
                xtw = new XmlTextWriter(sw);
                // Indented formatting puts each element on its own line.
                xtw.Formatting = Formatting.Indented;
                doc.WriteTo(xtw);
                xtw.Flush();
                return sw.ToString();
            }
            finally
            {
                //关闭流
                if (xtw != null)
                {
                    xtw.Close();
                }
                if (sw != null)
                {
                    sw.Close();
                }
                doc = null;

            }
        }

        #endregion

        #region 转化
        /// <summary>
        /// 将自有字符串转化为Node对象
        /// </summary>
        /// <param name="sXml"></param>
        /// <returns></returns>
        public static XmlNode BuildNode(string sXml)
        {
            // The returned root element still belongs to the new document, so it must go through
            // ImportNode before it can be inserted into another document, as ReplaceNode does.
            XmlDocument xNode = new XmlDocument();
            xNode.XmlResolver = null;
            xNode.LoadXml(sXml);
            return xNode.DocumentElement;
        }

        /// <summary>
        /// 将集合转化为XML节点
        /// </summary>
        /// <param name="xmlItemCollection"></param>
        /// <returns></returns>
        public static XmlNode ToXmlNode(XmlItemCollection xmlItemCollection)
        {
            // Serializes the collection to text and parses it back, so the node captures the
            // collection at call time and later changes on either side do not carry over.
            return BuildNode(xmlItemCollection.ToXmlString());
        }
        /// <summary>
        /// 将内容转换为节点
        /// </summary>
        /// <param name="xmlItem"></param>
        /// <returns></returns>
        public static XmlNode ToXmlNode(XmlItem xmlItem)
        {
            return BuildNode(xmlItem.ToXmlString());
        }
        #endregion

        #region 替换节点
        /// <summary>
        /// 替换节点
        /// </summary>
        /// <param name="xmlFile"></param>
        /// <param name="oldNodeName"></param>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        public static XmlDocument ReplaceNode(string xmlFile, string oldNodeName, string xmlString)
        {
            // 读取File
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Replaces the first node named oldNodeName anywhere in the file (per GetNode) with
            // the parsed xmlString, and returns the changed document without saving it; the caller
            // must save. Null comes back when no such node exists.
            xmlDoc.Load(xmlFile);
            // 读取原始节点
            XmlNode oldNode = GetNode(xmlDoc, oldNodeName);
            if (oldNode == null)
            {
                return null;
            }
            // 生成新节点
            XmlNode newNode = BuildNode(xmlString);
            if (newNode == null)
            {
                return null;
            }

            // 引用节点
            newNode = xmlDoc.ImportNode(newNode, true);
            // 替换节点
            oldNode.ParentNode.ReplaceChild(newNode, oldNode);

            return xmlDoc;
        }

        #endregion
    }
}
