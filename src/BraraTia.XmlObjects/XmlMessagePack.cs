/*
 * An XmlItem envelope whose From, To, Type and Message values are written as child elements of a
 * MessagePack root. The ToString overloads set Type and Message, with Message holding the XML of
 * one or more items, then serialize the whole envelope. ParseMessage keeps the raw text and fills
 * the fields back from it.
 */
using System;

namespace BraraTia.XmlObjects
{
    [MappingTo("MessagePack")]
    public class XmlMessagePack : XmlItem
    {
        private string XmlContent = "";
        private string mLastExceptionMessage = "";
        public XmlMessagePack()
        {

        }

        /// <summary>
        /// Parses right away but drops the success flag; call ParseMessage() to learn whether the
        /// stored content parsed.
        /// </summary>
        public XmlMessagePack(string XmlContent)
        {
            ParseMessage(XmlContent);
        }

        public struct PackType
        {
            /// <summary>
            /// Default value of Type until a ToString overload or parsing sets another.
            /// </summary>
            public const string Unknow = "Unknow";
        }

        [MappingAsNode]
        public string From = "";
        [MappingAsNode]
        public string To = "";
        [MappingAsNode]
        public string Type = PackType.Unknow;
        [MappingAsNode]
        public string Message = "";

        public string LastExceptionMessage
        {
            get { return mLastExceptionMessage; }
        }
        public bool ParseMessage(string XmlContent)
        {
            // Empty input returns false and keeps the previous content and fields.
            if (XmlContent == "")
            {
                return false;
            }
            this.XmlContent = XmlContent;
            return this.FromXmlString(XmlContent);
        }


        public bool ParseMessage()
        {
            return ParseMessage(XmlContent);
        }

        public override string ToString()
        {
            return this.ToXmlString();
        }

        public string ToString(XmlItem[] Items, string CommandType)
        {
            Type = CommandType;
            Message = "";


            // Items are serialized one by one and joined with Environment.NewLine, so two items
            // give the first item's XML, a newline, then the second's, all in Message.
            for (int i = 0; i < Items.Length; i++)
            {
                if (i > 0)
                {
                    Message += Environment.NewLine;
                }
                Message += Items[i].ToXmlString();

            }
            return ToString();
        }
        /// <summary>
        /// Each of these overloads changes Type and Message on this instance, and the new values
        /// stay after the call.
        /// </summary>
        public string ToString(XmlItem Item, string CommandType)
        {
            Type = CommandType;
            Message = Item.ToXmlString();
            return ToString();
        }
        public string ToString(XmlItem Item )
        {
            Type = PackType.Unknow;
            Message = Item.ToXmlString();
            return ToString();
        }

        public string ToString(string CommandType)
        {
            Type = CommandType;
            Message = "";
            return ToString();
        }
    }
}
