/*
 * Defines an order model whose fields map to XML through attributes, then carries one order
 * through three round trips. It is written to a temp file and loaded back, wrapped in an
 * XmlMessagePack with sender, receiver and type, and rebuilt from that message text. The XML at
 * each stage is printed through XmlHelper.FormalXml.
 */
using System;
using System.IO;
using BraraTia.XmlObjects;

// Writes an order to a file, loads it back, sends it through a message pack and prints each step's XML.
[MappingTo("line"), Key("Sku")]
public class Line : XmlItem
{
    public string Sku = "";
    public int Quantity;
}

/// <summary>
/// XmlItemType ties this collection to Line items, written under the lines element.
/// </summary>
[MappingTo("lines"), XmlItemType(typeof(Line))]
public class LineCollection : XmlItemCollection
{
}

[MappingTo("customer")]
public class Customer : XmlItem
{
    public string Name = "";
    [MappingAsNode]
    public string Address = "";
}

[MappingTo("order")]
public class Order : XmlItem
{
    public string Id = "";
    public bool Paid;
    public Customer Customer;
    public LineCollection Lines = new LineCollection();
}

static class Program
{
    static void Main()
    {
        Order order = new Order();
        order.Id = "2026-0001";
        order.Customer = new Customer();
        order.Customer.Name = "Brara";
        order.Customer.Address = "1 Main Street";
        foreach (string sku in new string[] { "EAN-5901234123457", "UPC-036000291452" })
        {
            Line line = new Line();
            line.Sku = sku;
            // Quantity is the SKU length, so the two lines get 17 and 16.
            line.Quantity = sku.Length;
            order.Lines.Add(line);
        }

        string file = Path.Combine(Path.GetTempPath(), "order.xml");
        File.WriteAllText(file, order.ToXmlString());
        // A fresh Order is filled from the file, so the printed XML shows what survived the trip.
        Order loaded = new Order();
        loaded.Load(file);
        Console.WriteLine("Loaded from " + file + ":");
        Console.WriteLine(XmlHelper.FormalXml(loaded.ToXmlString()));
        // IndexOf is given a SKU string, the field Line names as its Key.
        Console.WriteLine("Line UPC-036000291452 is at index " + loaded.Lines.IndexOf("UPC-036000291452"));

        XmlMessagePack pack = new XmlMessagePack();
        pack.From = "shop";
        pack.To = "warehouse";
        string message = pack.ToString(loaded, "NewOrder");
        Console.WriteLine("Message:");
        Console.WriteLine(XmlHelper.FormalXml(message));

        // The message text is parsed back into a pack, and only its Message part is handed to
        // FromXmlString.
        XmlMessagePack received = new XmlMessagePack(message);
        Order parsed = new Order();
        parsed.FromXmlString(received.Message);
        Console.WriteLine("Parsed " + received.Type + " from " + received.From + ": order " + parsed.Id
            + " for " + parsed.Customer.Name + ", " + parsed.Lines.Count + " lines");
    }
}
