/*
 * Exercises the XmlObjects layer: test types derived from XmlItem and XmlItemCollection are
 * written with ToXmlString and read back with FromXmlString or Load. Attributes on the test types
 * control the names, the child-element form, skipped members and the key member. Further tests
 * cover XmlMessagePack wrapping an item's XML, XmlHelper lookup, formatting and node replacement
 * in a file, and PropertyList values that are parsed once to a typed value and kept.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using BraraTia.XmlObjects;
using Xunit;

namespace BraraTia.BarCode.Tests
{
    public enum Finish { Plain, Painted }

    /// <summary>
    /// Plain members are written as attributes (Spare="true"), Name as the attribute "label", Note
    /// as a child element, and Scratch not at all. Code is the key that collection lookups use, and
    /// the tests show those lookups ignore case.
    /// </summary>
    [MappingTo("part"), Key("Code")]
    public class Part : XmlItem
    {
        public string Code = "";
        public int Count;
        public bool Spare;
        public Finish Finish;
        [MappingTo("label")]
        public string Name = "";
        [MappingAsNode]
        public string Note = "";
        [NonPersistent]
        public string Scratch = "";
        public Guid Batch;
        public TimeSpan Lead;
        public int[] Sizes;
        [MappingAsNode, ArrayPropertyName("tag")]
        public string[] Tags;
        [MappingAsNode, ArrayPropertyName("width")]
        public int[] Widths;
        [MappingAsNode]
        public string[] Aliases;
    }

    /// <summary>
    /// Items of this collection are read as Part, and the extra Title member round-trips along with
    /// them.
    /// </summary>
    [MappingTo("parts"), XmlItemType(typeof(Part))]
    public class PartCollection : XmlItemCollection
    {
        public string Title = "";
    }

    /// <summary>
    /// Has no MappingTo of its own, and both members map to the same &lt;order&gt; element name.
    /// The test fills only Left and leaves Right null.
    /// </summary>
    public class Pair : XmlItem
    {
        public Order Left;
        public Order Right;
    }

    [MappingTo("order")]
    public class Order : XmlItem
    {
        public string Id = "";
        public Part Main;
        public PartCollection Parts = new PartCollection();
    }

    public class XmlObjectsTests
    {
        private static Part NewPart(string code, int count)
        {
            Part part = new Part();
            part.Code = code;
            part.Count = count;
            return part;
        }

        /// <summary>
        /// Name holds a quote, a newline, '&amp;' and angle brackets to test attribute escaping
        /// (the newline becomes &amp;#10;), while Note tests the same characters in element text.
        /// The two part codes differ in case so that key lookups can be checked.
        /// </summary>
        private static Order NewOrder()
        {
            Order order = new Order();
            order.Id = "O-7";
            order.Main = NewPart("M1", 1);
            order.Main.Spare = true;
            order.Main.Finish = Finish.Painted;
            order.Main.Name = "Main \"frame\"\n& <arm>";
            order.Main.Note = "handle with care & <tape>";
            order.Main.Scratch = "not saved";
            order.Main.Batch = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
            order.Main.Lead = TimeSpan.FromHours(30);
            order.Main.Sizes = new int[] { 3, 5 };
            order.Main.Tags = new string[] { "a&b", "<c>" };
            order.Main.Widths = new int[] { 12, 40 };
            order.Main.Aliases = new string[] { "arm" };
            order.Parts.Add(NewPart("B1", 4));
            order.Parts.Add(NewPart("b2", 8));
            return order;
        }

        [Fact]
        public void ItemRoundTripsThroughAFile()
        {
            string xml = NewOrder().ToXmlString();
            Assert.StartsWith("<order Id=\"O-7\">", xml);
            Assert.Contains("label=\"Main &quot;frame&quot;&#10;&amp; &lt;arm&gt;\"", xml);
            Assert.Contains("Spare=\"true\"", xml);
            Assert.Contains("<Note>handle with care &amp; &lt;tape&gt;</Note>", xml);
            Assert.DoesNotContain("Scratch", xml);

            // Load records the path it read in XmlFile.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, xml);
            Order order = new Order();
            Assert.True(order.Load(file));
            Assert.Equal(file, order.XmlFile);
            Assert.Equal("O-7", order.Id);
            Assert.Equal("M1", order.Main.Code);
            Assert.True(order.Main.Spare);
            Assert.Equal(Finish.Painted, order.Main.Finish);
            Assert.Equal("Main \"frame\"\n& <arm>", order.Main.Name);
            Assert.Equal("handle with care & <tape>", order.Main.Note);
            // Scratch was never written, so it keeps its field initializer.
            Assert.Equal("", order.Main.Scratch);
            Assert.Equal(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), order.Main.Batch);
            Assert.Equal(TimeSpan.FromHours(30), order.Main.Lead);
            Assert.Equal(new int[] { 3, 5 }, order.Main.Sizes);
            Assert.Equal(new string[] { "a&b", "<c>" }, order.Main.Tags);
            Assert.Equal(new int[] { 12, 40 }, order.Main.Widths);
            Assert.Equal(new string[] { "arm" }, order.Main.Aliases);
            Assert.Equal(2, order.Parts.Count);
            Assert.Equal(8, ((Part)order.Parts.GetItem(1)).Count);
            // A missing file makes Load return false.
            Assert.False(new Order().Load(file + ".missing"));

            // a serialized value is read only as the member's own type
            string other = SerializeHelper.EncodeToString(new Version(1, 2));
            // Sizes is an int[], so an encoded Version placed in its attribute must throw rather
            // than load.
            Assert.Throws<SerializationException>(() => new Part().FromXmlString("<part Sizes=\"" + other + "\" />"));

            // a clone reads and keys its own data
            Part clone = (Part)order.Main.Clone();
            Assert.True(clone.FromXmlString("<part Code=\"C1\" />"));
            Assert.Equal("M1", order.Main.Code);
            PartCollection parts = new PartCollection();
            parts.Add(clone);
            // The collection finds the clone under its new code, not the original's "M1".
            Assert.Equal(0, parts.IndexOf("C1"));

            // members of one mapped type
            Pair pair = new Pair();
            pair.Left = NewOrder();
            Assert.True(pair.FromXmlString(pair.ToXmlString()));
            Assert.Equal("O-7", pair.Left.Id);
        }

        [Fact]
        public void CollectionLoadsAndFindsByKey()
        {
            Order order = NewOrder();
            order.Parts.Title = "R&D \"<2>\"";
            // Title carries '&', quotes and angle brackets to check escaping on the collection
            // element itself.
            string xml = order.Parts.ToXmlString();
            PartCollection parts = new PartCollection();
            Assert.True(parts.FromXmlString(xml));
            Assert.Equal("R&D \"<2>\"", parts.Title);
            Assert.Equal(2, parts.Count);
            Assert.Equal(1, parts.IndexOf("B2"));
            Assert.Equal(-1, parts.IndexOf("B3"));
            Assert.True(parts.Contains("b1"));
            // Removing "B1" by key leaves "b2" at index 0.
            parts.Remove("B1");
            Assert.Equal("b2", ((Part)parts.GetItem(0)).Code);
            parts.Insert(0, new Part { Code = null });
            Assert.Equal(1, parts.IndexOf("b2"));	// an item without a key is passed over

            string file = Path.GetTempFileName();
            File.WriteAllText(file, xml);
            // Loading gives 2 items rather than 4, so Load replaces the current contents instead
            // of appending to them.
            Assert.True(parts.Load(file));
            Assert.Equal(2, parts.Count);
            // A bare XmlItemCollection declares no item type, so it cannot read a <part> child and
            // returns false.
            Assert.False(new XmlItemCollection().FromXmlString("<XmlItemCollection><part/></XmlItemCollection>"));
        }

        [Fact]
        public void MessagePackCarriesAnItem()
        {
            XmlMessagePack pack = new XmlMessagePack();
            pack.From = "a";
            pack.To = "b";
            // The second argument becomes the message Type, and Message later returns the item's
            // XML so that an Order can read it again.
            string message = pack.ToString(NewOrder(), "Order");

            XmlMessagePack received = new XmlMessagePack(message);
            Assert.Equal("a", received.From);
            Assert.Equal("Order", received.Type);
            Order order = new Order();
            Assert.True(order.FromXmlString(received.Message));
            Assert.Equal("O-7", order.Id);
            Assert.Equal(2, order.Parts.Count);
            // Parsing an empty string fails.
            Assert.False(new XmlMessagePack().ParseMessage(""));
            // a message whose item stands as elements, as it was written before values were escaped
            Assert.Equal("<order Id=\"O-8\" />", new XmlMessagePack("<MessagePack><Message><order Id=\"O-8\" /></Message></MessagePack>").Message);
        }

        [Fact]
        public void Helper()
        {
            string xml = NewOrder().ToXmlString();
            // GetNode finds the first element with that name at any depth: "x" under the second
            // branch is passed over for the one in <a>.
            XmlNode parts = XmlHelper.GetNode(xml, "parts");
            Assert.Equal("B1", XmlHelper.GetChildNode(parts, "part").Attributes["Code"].Value);
            Assert.Null(XmlHelper.GetChildNode(parts, "None"));
            Assert.Null(XmlHelper.GetNode(xml, "None"));
            Assert.Equal("1", XmlHelper.GetNode("<r><a><x>1</x></a><b><x>2</x></b></r>", "x").InnerText);
            // GetInnerValue returns the inner XML still escaped, and "" when there is no such
            // element.
            Assert.Equal("handle with care &amp; &lt;tape&gt;", XmlHelper.GetInnerValue(xml, "Note"));
            Assert.Equal("", XmlHelper.GetInnerValue(xml, "None"));
            // FormalXml indents nested elements by two spaces on new lines.
            Assert.Contains(Environment.NewLine + "  <part", XmlHelper.FormalXml(xml));

            string file = Path.GetTempFileName();
            File.WriteAllText(file, xml);
            // ReplaceNode reads the file, swaps the named node for the given XML and returns the
            // document. The second call shows that a declaration and a comment before the new
            // element are accepted, and the third that an unknown node name gives null.
            XmlDocument doc = XmlHelper.ReplaceNode(file, "Note", "<Note>replaced</Note>");
            Assert.Equal("replaced", XmlHelper.GetNode(doc, "Note").InnerText);
            doc = XmlHelper.ReplaceNode(file, "Note", "<?xml version=\"1.0\"?><!-- new --><Note>declared</Note>");
            Assert.Equal("declared", XmlHelper.GetNode(doc, "Note").InnerText);
            Assert.Null(XmlHelper.ReplaceNode(file, "none", "<x />"));
        }

        [Fact]
        public void PropertyListTypedValues()
        {
            PropertyList list = new PropertyList();
            list.Add("count", "42");
            list.Add("on", "True");
            list.Add("when", "2026-12-10");
            // GetValue with an int default parses the stored string, and the parsed int is kept,
            // so the indexer afterwards returns 42 rather than "42".
            Assert.Equal(42, list.GetValue("count", 0));
            Assert.Equal(42, list["count"]);	// parsed once, kept typed
            Assert.True(list.GetValue("on", false));
            Assert.Equal(new DateTime(2026, 12, 10), list.GetValue("when", DateTime.MinValue));
            // A missing key with a value-type default returns the default and does not add the
            // key.
            Assert.Equal(2.5, list.GetValue("ratio", 2.5));
            Assert.False(list.Contains("ratio"));
            Assert.Equal("x", list.GetValue("name", (object)"x"));
            Assert.True(list.Contains("name"));	// an object default is stored

            PropertyList copy = new PropertyList();
            // CopyTo returns true when entries were copied. An empty list returns false.
            Assert.True(list.CopyTo(copy));
            Assert.Equal(list.GetAllKeys(), copy.GetAllKeys());
            PropertyList other = new PropertyList();
            Assert.True(other.CopyFrom(copy));
            Assert.Equal(42, other["count"]);
            Assert.False(new PropertyList().CopyTo(other));
        }

        [Fact]
        public void XmlPropertyListReadsAndWrites()
        {
            XmlPropertyList list = new XmlPropertyList();
            list.Add("a", 1);
            list.Add("b", "x & \"y\"");
            // Entries are written as attributes of <Properties> with XML escaping, and the closing
            // tag goes on its own line.
            Assert.Equal("<Properties a=\"1\" b=\"x &amp; &quot;y&quot;\">" + Environment.NewLine + "</Properties>", list.ToXmlString());

            XmlNode node = XmlHelper.BuildNode("<p c=\"3\"><d>4</d><e>5</e></p>");
            XmlPropertyList read = new XmlPropertyList();
            // FromAttribute reads the node's attributes, and FromNode reads each child element's
            // text. The result holds c = "3" and e = "5", and a node with no children makes
            // FromNode return false.
            Assert.True(read.FromAttribute(node));
            Assert.True(read.FromNode(node));
            Assert.Equal("3", read["c"]);
            Assert.Equal("5", read["e"]);
            Assert.False(read.FromNode(XmlHelper.BuildNode("<p/>")));
        }
    }
}
