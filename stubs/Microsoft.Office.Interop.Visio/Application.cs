// Stand-in for Microsoft.Office.Interop.Visio (Visio, a host program): a plain stand-in. No drawing canvas: the
// application, its windows and the selection are kept in memory, and the window raises SelectionChanged and
// BeforeWindowSelDelete when its selection changes or is deleted.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("AxMicrosoft.Office.Interop.VisOcx")]

namespace Microsoft.Office.Interop.Visio
{
    public delegate void EWindow_SelectionChangedEventHandler(Window Window);

    public delegate void EWindow_BeforeWindowSelDeleteEventHandler(Window Window);

    public class Application
    {
        /// <summary>Makes the application with one drawing window showing a blank document, drawn into host.</summary>
        internal Application(Control host)
        {
            Document doc = new Document();
            Documents.documents.Add(doc);
            Windows = new Windows(this, null);
            Windows.windows.Add(new Window(this, null) { document = doc, host = host });
        }

        public Documents Documents { get; } = new Documents();

        public Windows Windows { get; }

        public Window ActiveWindow => Windows[1];

        public string StencilPaths { get; set; }

        public ApplicationSettings Settings { get; } = new ApplicationSettings();

        /// <summary>A command that names an anchored window shows or hides it; tools have nothing to act on here.</summary>
        public void DoCmd(short CommandID)
        {
            Window w = ActiveWindow.Windows.windows.Find(x => x.id == CommandID);
            if (w != null)
                w.Visible = !w.Visible;
        }
    }

    public class ApplicationSettings
    {
        public uint StencilBackgroundColor { get; set; }

        public uint StencilBackgroundColorGradient { get; set; }
    }

    public class Windows
    {
        internal readonly List<Window> windows = new List<Window>();
        private readonly Application application;
        private readonly Window parent;

        internal Windows(Application application, Window parent)
        {
            this.application = application;
            this.parent = parent;
        }

        public Window this[short Index] => windows[Index - 1];

        /// <summary>An anchored window by its ID; a built-in one is made hidden on first use.</summary>
        public Window get_ItemFromID(int nID)
        {
            Window w = windows.Find(x => x.id == nID);
            if (w == null)
                windows.Add(w = new Window(application, parent) { id = nID });
            return w;
        }

        /// <summary>
        /// Only the caption, width and height are kept; the flags, type, position and merge
        /// arguments are ignored, whereas Visio uses them to create and place the window.
        /// </summary>
        public Window Add(object bstrCaption, object nFlags, object nType, object nLeft, object nTop, object nWidth,
            object nHeight, object bstrMergeID, object bstrMergeClass, object nMergePosition)
        {
            Window w = new Window(application, parent) { Caption = bstrCaption as string };
            if (nWidth is int width)
                w.width = width;
            if (nHeight is int height)
                w.height = height;
            windows.Add(w);
            return w;
        }
    }

    public class Window
    {
        internal int id;
        internal Document document;
        internal Control host;
        internal int width, height;
        private readonly Window parent;
        private List<Shape> selected = new List<Shape>();

        internal Window(Application application, Window parent)
        {
            Application = application;
            this.parent = parent;
            Windows = new Windows(application, this);
        }

        public event EWindow_SelectionChangedEventHandler SelectionChanged;

        public event EWindow_BeforeWindowSelDeleteEventHandler BeforeWindowSelDelete;

        public Application Application { get; }

        public Windows Windows { get; }

        public short ShowRulers { get; set; }

        public short ShowGrid { get; set; }

        public short ShowGuides { get; set; }

        public short ShowPageBreaks { get; set; }

        public bool ShowPageOutline { get; set; }

        public bool ShowPageTabs { get; set; }

        public double Zoom { get; set; }

        public bool Visible { get; set; }

        public string Caption { get; set; }

        private Control Host => parent == null ? host : parent.Host;

        public int WindowHandle32 => Host.Handle.ToInt32();

        /// <summary>
        /// Left and top are always 0 here, and the size comes from the Add arguments or else the
        /// host control, whereas Visio reports the window's actual position and size.
        /// </summary>
        public void GetWindowRect(out int pnLeft, out int pnTop, out int pnWidth, out int pnHeight)
        {
            pnLeft = 0;
            pnTop = 0;
            pnWidth = width > 0 ? width : Host.Width;
            pnHeight = height > 0 ? height : Host.Height;
        }

        /// <summary>
        /// Only hides the window and drops it from its parent's list, so a top-level window stays
        /// in Application.Windows, unlike Visio, where Close closes the window.
        /// </summary>
        public void Close()
        {
            Visible = false;
            parent?.Windows.windows.Remove(this);
        }

        /// <summary>The selected shapes that are still on the page.</summary>
        public Selection Selection => new Selection(this, selected.Where(s => s.page != null).ToList());

        public void SelectAll() => SetSelection(document.pages[0].shapes);

        public void DeselectAll() => SetSelection(new Shape[0]);

        private void SetSelection(IEnumerable<Shape> shapes)
        {
            List<Shape> next = shapes.ToList();
            if (next.SequenceEqual(selected))
                return;
            selected = next;
            SelectionChanged?.Invoke(this);
        }

        internal void DeleteSelection(List<Shape> shapes)
        {
            BeforeWindowSelDelete?.Invoke(this);
            foreach (Shape s in shapes)
                s.Delete();
            SetSelection(selected.Except(shapes));
        }
    }

    public class Selection
    {
        private readonly Window window;
        private readonly List<Shape> shapes;

        internal Selection(Window window, List<Shape> shapes)
        {
            this.window = window;
            this.shapes = shapes;
        }

        public int Count => shapes.Count;

        public Shape this[int Index] => shapes[Index - 1];

        public void Delete() => window.DeleteSelection(shapes);

        /// <summary>
        /// Flags is ignored and the box is always the union of the shapes' stored edges, whereas in
        /// Visio the flags choose which kind of bounding box is measured.
        /// </summary>
        public void BoundingBox(short Flags, out double lpr8Left, out double lpr8Bottom, out double lpr8Right, out double lpr8Top)
        {
            bool any = shapes.Count > 0;
            lpr8Left = any ? shapes.Min(s => s.left) : 0;
            lpr8Bottom = any ? shapes.Min(s => s.bottom) : 0;
            lpr8Right = any ? shapes.Max(s => s.right) : 0;
            lpr8Top = any ? shapes.Max(s => s.top) : 0;
        }

        /// <summary>
        /// Visio gives an IPictureDisp; this stand-in gives a System.Drawing.Bitmap of the selection at 96 dpi
        /// (page units are inches), each shape drawn as its box and text.
        /// </summary>
        public object Picture
        {
            get
            {
                double l, b, r, t;
                BoundingBox(0, out l, out b, out r, out t);
                Bitmap bmp = new Bitmap(System.Math.Max(1, (int)((r - l) * 96) + 1), System.Math.Max(1, (int)((t - b) * 96) + 1));
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    foreach (Shape s in shapes)
                    {
                        RectangleF box = new RectangleF((float)((s.left - l) * 96), (float)((t - s.top) * 96),
                            (float)((s.right - s.left) * 96), (float)((s.top - s.bottom) * 96));
                        g.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
                        g.DrawString(s.Text ?? string.Empty, SystemFonts.DefaultFont, Brushes.Black, box);
                    }
                }
                return bmp;
            }
        }
    }
}
