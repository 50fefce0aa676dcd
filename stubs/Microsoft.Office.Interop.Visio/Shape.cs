// Stand-in for Microsoft.Office.Interop.Visio (Visio, a host program): a plain stand-in. A shape holds its cells
// (formula text as given), its text and its box in memory. Cells named "Section.Row" exist once added (AddNamedRow
// adds User.<row>); a plain name such as LineColor or BeginX is a fixed cell every shape has.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Visio
{
    public interface IVShape
    {
        short AddNamedRow(short Section, string RowName, short RowTag);
        Cell get_Cells(string localName);
        Cell get_CellsU(string localName);
        short get_CellExistsU(string localName, short fExistsLocally);
    }

    public class Shape : IVShape
    {
        internal readonly Dictionary<string, Cell> cells = new Dictionary<string, Cell>(StringComparer.OrdinalIgnoreCase);
        internal Page page;
        internal int id;
        internal double left, bottom, right, top;

        public string NameU { get; set; }

        public string Text { get; set; }

        public short AddNamedRow(short Section, string RowName, short RowTag)
        {
            // Only the User section (242) is used; its row holds one cell, User.<row>.
            string name = "User." + RowName;
            if (!cells.ContainsKey(name))
                cells[name] = new Cell(this, name);
            return (short)(cells.Count - 1);
        }

        public Cell get_Cells(string localName)
        {
            return get_CellsU(localName);
        }

        public Cell get_CellsU(string localName)
        {
            Cell cell;
            if (!cells.TryGetValue(localName, out cell))
            {
                if (localName.IndexOf('.') >= 0)
                    throw new ArgumentException("No such cell: " + localName);
                cells[localName] = cell = new Cell(this, localName);
            }
            return cell;
        }

        public short get_CellExistsU(string localName, short fExistsLocally)
        {
            return (short)(cells.ContainsKey(localName) || localName.IndexOf('.') < 0 ? -1 : 0);
        }

        public void BoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
        {
            lpr8Left = left;
            lpr8Bottom = bottom;
            lpr8Right = right;
            lpr8Top = top;
        }

        public void Delete()
        {
            if (page != null)
                page.Remove(this);
        }
    }

    public class Cell
    {
        private readonly Shape shape;

        internal Cell(Shape shape, string name)
        {
            this.shape = shape;
            Name = name;
            FormulaU = string.Empty;
        }

        internal string Name { get; }

        public string FormulaU { get; set; }

        /// <summary>Glues a connector's BeginX/EndX cell to another shape, which adds a Connect to the page.</summary>
        public void GlueTo(Cell CellObject)
        {
            short part = (short)(Name.StartsWith("Begin", StringComparison.OrdinalIgnoreCase) ? VisFromParts.visBegin : VisFromParts.visEnd);
            shape.page.connects.RemoveAll(c => c.FromSheet == shape && c.FromPart == part);
            shape.page.connects.Add(new Connect(shape, CellObject.shape, part));
        }
    }

    public class Connect
    {
        internal Connect(Shape from, Shape to, short part)
        {
            FromSheet = from;
            ToSheet = to;
            FromPart = part;
        }

        public Shape FromSheet { get; }

        public Shape ToSheet { get; }

        public short FromPart { get; }
    }
}
