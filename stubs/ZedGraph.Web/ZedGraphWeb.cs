// Stand-in for ZedGraph.Web (the web control of ZedGraph, not in the ZedGraph NuGet package): ZedGraphWeb lets the page
// fill a MasterPane in RenderGraph and shows it as a PNG in an <img> with a data: URI.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZedGraph.Web
{
    public delegate void ZedGraphWebControlEventHandler(ZedGraphWeb webObject, Graphics g, MasterPane pane);

    public class ZedGraphWeb : WebControl
    {
        public string Title { get; set; } = "";

        // Minutes a temporary image file is kept; the picture is sent inline, so no file is made.
        public double TmpImageDuration { get; set; }

        public event ZedGraphWebControlEventHandler RenderGraph;

        protected override void Render(HtmlTextWriter writer)
        {
            int w = Width.IsEmpty ? 400 : (int)Width.Value, h = Height.IsEmpty ? 300 : (int)Height.Value;
            RectangleF rect = new RectangleF(0, 0, w, h);
            MasterPane master = new MasterPane("", rect);
            master.Add(new GraphPane(rect, Title, "", ""));
            using (Bitmap bmp = new Bitmap(w, h))
            using (Graphics g = Graphics.FromImage(bmp))
            using (MemoryStream ms = new MemoryStream())
            {
                RenderGraph?.Invoke(this, g, master);
                master.AxisChange(g);
                master.Draw(g);
                bmp.Save(ms, ImageFormat.Png);
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
                writer.AddAttribute(HtmlTextWriterAttribute.Src, "data:image/png;base64," + Convert.ToBase64String(ms.ToArray()));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, Title);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
        }
    }
}
