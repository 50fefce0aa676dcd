// Stand-in for Microsoft.Office.Interop.Visio (Visio, a host program): a plain stand-in. A document keeps its pages,
// shapes, cells and connects in memory; SaveAs writes them to a small XML file of its own and OpenEx (or the
// control's Src) reads it back. Visio's own file formats are not read.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// A shape drawn on a page raises that page's ShapeAdded and then the document's; Pages, Shapes
    /// and Connects wrap the page lists, and Shapes and Connects enumerate a copy of them.
    /// </summary>
    public delegate void EDocument_ShapeAddedEventHandler(Shape Shape);

    public delegate void EPage_ShapeAddedEventHandler(Shape Shape);

    public class Document
    {
        internal readonly List<Page> pages = new List<Page>();

        internal Document()
        {
            Clear();
        }

        public event EDocument_ShapeAddedEventHandler ShapeAdded;

        public Pages Pages => new Pages(pages);

        public Shape DocumentSheet { get; private set; }

        internal void OnShapeAdded(Shape shape) => ShapeAdded?.Invoke(shape);

        /// <summary>Empties the document to one blank page; page objects are kept so their event handlers stay.</summary>
        internal void Clear()
        {
            DocumentSheet = new Shape { NameU = "ThePage" };
            if (pages.Count == 0)
                pages.Add(new Page(this));
            pages.RemoveRange(1, pages.Count - 1);
            pages[0].Clear();
        }

        public short SaveAs(string FileName)
        {
            using (XmlWriter w = XmlWriter.Create(FileName, new XmlWriterSettings { Indent = true }))
            {
                w.WriteStartElement("Document");
                w.WriteStartElement("Sheet");
                WriteCells(w, DocumentSheet);
                w.WriteEndElement();
                foreach (Page page in pages)
                {
                    w.WriteStartElement("Page");
                    foreach (Shape s in page.shapes)
                    {
                        w.WriteStartElement("Shape");
                        w.WriteAttributeString("ID", XmlConvert.ToString(s.id));
                        w.WriteAttributeString("NameU", s.NameU);
                        if (s.Text != null)
                            w.WriteAttributeString("Text", s.Text);
                        w.WriteAttributeString("Box", string.Join(" ", new[] { s.left, s.bottom, s.right, s.top }.Select(XmlConvert.ToString)));
                        WriteCells(w, s);
                        w.WriteEndElement();
                    }
                    foreach (Connect c in page.connects)
                    {
                        w.WriteStartElement("Connect");
                        w.WriteAttributeString("From", XmlConvert.ToString(c.FromSheet.id));
                        w.WriteAttributeString("To", XmlConvert.ToString(c.ToSheet.id));
                        w.WriteAttributeString("Part", XmlConvert.ToString(c.FromPart));
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return 0;
        }

        private static void WriteCells(XmlWriter w, Shape s)
        {
            foreach (Cell c in s.cells.Values)
            {
                w.WriteStartElement("Cell");
                w.WriteAttributeString("N", c.Name);
                w.WriteAttributeString("F", c.FormulaU);
                w.WriteEndElement();
            }
        }

        internal void Read(string fileName)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(fileName);
            Clear();
            ReadCells(xml.DocumentElement["Sheet"], DocumentSheet);
            Page first = pages[0];
            pages.Clear();
            foreach (XmlElement p in xml.DocumentElement.GetElementsByTagName("Page"))
            {
                Page page = pages.Count == 0 ? first : new Page(this);
                pages.Add(page);
                foreach (XmlElement e in p.GetElementsByTagName("Shape"))
                {
                    double[] box = e.GetAttribute("Box").Split(' ').Select(XmlConvert.ToDouble).ToArray();
                    Shape s = new Shape
                    {
                        page = page, id = XmlConvert.ToInt32(e.GetAttribute("ID")), NameU = e.GetAttribute("NameU"),
                        Text = e.HasAttribute("Text") ? e.GetAttribute("Text") : null,
                        left = box[0], bottom = box[1], right = box[2], top = box[3]
                    };
                    ReadCells(e, s);
                    page.shapes.Add(s);
                    page.lastId = System.Math.Max(page.lastId, s.id);
                }
                foreach (XmlElement e in p.GetElementsByTagName("Connect"))
                    page.connects.Add(new Connect(page.shapes.First(s => s.id == XmlConvert.ToInt32(e.GetAttribute("From"))),
                        page.shapes.First(s => s.id == XmlConvert.ToInt32(e.GetAttribute("To"))), XmlConvert.ToInt16(e.GetAttribute("Part"))));
            }
        }

        private static void ReadCells(XmlElement e, Shape s)
        {
            foreach (XmlElement c in e.ChildNodes.OfType<XmlElement>().Where(c => c.Name == "Cell"))
                s.cells[c.GetAttribute("N")] = new Cell(s, c.GetAttribute("N")) { FormulaU = c.GetAttribute("F") };
        }
    }

    public class Documents
    {
        internal readonly List<Document> documents = new List<Document>();

        /// <summary>
        /// Flags is ignored here, so a document is never opened read-only or docked; Visio applies
        /// visOpenRO and visOpenDocked when they are passed.
        /// </summary>
        public Document OpenEx(string FileName, short Flags)
        {
            Document doc = new Document();
            doc.Read(FileName);
            documents.Add(doc);
            return doc;
        }
    }

    public class Pages
    {
        private readonly List<Page> pages;

        internal Pages(List<Page> pages)
        {
            this.pages = pages;
        }

        public Page this[int index] => pages[index - 1];
    }

    public class Page
    {
        internal readonly List<Shape> shapes = new List<Shape>();
        internal readonly List<Connect> connects = new List<Connect>();
        internal int lastId;
        private readonly Document document;

        internal Page(Document document)
        {
            this.document = document;
        }

        public event EPage_ShapeAddedEventHandler ShapeAdded;

        public Shapes Shapes => new Shapes(shapes);

        public Connects Connects => new Connects(connects);

        /// <summary>Adds a shape named Sheet.&lt;id&gt; with the given box and raises ShapeAdded.</summary>
        public Shape DrawRectangle(double x1, double y1, double x2, double y2)
        {
            Shape s = new Shape
            {
                page = this, id = ++lastId, NameU = "Sheet." + (lastId),
                left = System.Math.Min(x1, x2), right = System.Math.Max(x1, x2),
                bottom = System.Math.Min(y1, y2), top = System.Math.Max(y1, y2)
            };
            shapes.Add(s);
            ShapeAdded?.Invoke(s);
            document.OnShapeAdded(s);
            return s;
        }

        internal void Remove(Shape s)
        {
            shapes.Remove(s);
            connects.RemoveAll(c => c.FromSheet == s || c.ToSheet == s);
            s.page = null;
        }

        internal void Clear()
        {
            foreach (Shape s in shapes.ToArray())
                Remove(s);
            lastId = 0;
        }
    }

    public class Shapes : IEnumerable
    {
        private readonly List<Shape> shapes;

        internal Shapes(List<Shape> shapes)
        {
            this.shapes = shapes;
        }

        public int Count => shapes.Count;

        public IEnumerator GetEnumerator() => shapes.ToArray().GetEnumerator();
    }

    public class Connects : IEnumerable
    {
        private readonly List<Connect> connects;

        internal Connects(List<Connect> connects)
        {
            this.connects = connects;
        }

        public IEnumerator GetEnumerator() => connects.ToArray().GetEnumerator();
    }
}
