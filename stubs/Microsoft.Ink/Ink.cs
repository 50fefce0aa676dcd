// Stand-in for Microsoft.Ink (pen input device): a plain stand-in. Save(Gif) draws the strokes with System.Drawing
// at 96 dpi and keeps their points in a GIF comment block, which Load reads back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Ink
{
    public enum PersistenceFormat { InkSerializedFormat, Base64InkSerializedFormat, Gif, Base64Gif }

    public class DrawingAttributes
    {
        public byte Transparency { get; set; }
    }

    public class Stroke
    {
        internal Point[] Points;

        public DrawingAttributes DrawingAttributes { get; } = new DrawingAttributes();
    }

    public class Strokes
    {
        internal List<Stroke> List = new List<Stroke>();

        public int Count => List.Count;

        // Cuts each stroke to the parts with points inside the rectangle.
        public void Clip(Rectangle r)
        {
            List<Stroke> kept = new List<Stroke>();
            foreach (Stroke s in List)
            {
                List<Point> run = new List<Point>();
                foreach (Point p in s.Points.Concat(new[] { new Point(r.Right + 1, r.Bottom + 1) }))
                {
                    if (p.X >= r.Left && p.X <= r.Right && p.Y >= r.Top && p.Y <= r.Bottom)
                    {
                        run.Add(p);
                    }
                    else if (run.Count > 0)
                    {
                        Stroke part = new Stroke { Points = run.ToArray() };
                        part.DrawingAttributes.Transparency = s.DrawingAttributes.Transparency;
                        kept.Add(part);
                        run.Clear();
                    }
                }
            }
            List = kept;
        }
    }

    public class Ink
    {
        public Strokes Strokes { get; } = new Strokes();

        public Stroke CreateStroke(Point[] points)
        {
            Stroke s = new Stroke { Points = (Point[])points.Clone() };
            Strokes.List.Add(s);
            return s;
        }

        /// <summary>
        /// The format argument is ignored and every format gives the GIF built below, unlike
        /// Microsoft.Ink, where InkSerializedFormat gives serialized ink and the Base64 formats
        /// give base64 text.
        /// </summary>
        public byte[] Save(PersistenceFormat format)
        {
            List<Point> all = Strokes.List.SelectMany(s => s.Points).ToList();
            Func<int, float> px = v => v * 96f / 2540f;
            int x0 = all.Min(p => p.X), y0 = all.Min(p => p.Y);
            Bitmap bmp = new Bitmap((int)px(all.Max(p => p.X) - x0) + 1, (int)px(all.Max(p => p.Y) - y0) + 1);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                foreach (Stroke s in Strokes.List)
                {
                    Color c = Color.FromArgb(255 - s.DrawingAttributes.Transparency, Color.Black);
                    PointF[] pts = s.Points.Select(p => new PointF(px(p.X - x0), px(p.Y - y0))).ToArray();
                    if (pts.Length > 1)
                        g.DrawLines(new Pen(c, 2f), pts);
                    else
                        g.FillEllipse(new SolidBrush(c), pts[0].X - 1, pts[0].Y - 1, 2, 2);
                }
            }
            MemoryStream gif = new MemoryStream();
            bmp.Save(gif, ImageFormat.Gif);
            byte[] data = gif.ToArray();
            byte[] text = Encoding.ASCII.GetBytes(string.Join("|", Strokes.List.Select(s =>
                s.DrawingAttributes.Transparency + ":" + string.Join(" ", s.Points.Select(p => p.X + "," + p.Y)))));

            // A comment extension (0x21 0xFE, sub-blocks of up to 255 bytes, 0) right after the colour table;
            // extensions need version 89a.
            data[4] = (byte)'9';
            MemoryStream result = new MemoryStream();
            int at = CommentOffset(data);
            result.Write(data, 0, at);
            result.WriteByte(0x21);
            result.WriteByte(0xFE);
            for (int i = 0; i < text.Length; i += 255)
            {
                int n = Math.Min(255, text.Length - i);
                result.WriteByte((byte)n);
                result.Write(text, i, n);
            }
            result.WriteByte(0);
            result.Write(data, at, data.Length - at);
            return result.ToArray();
        }

        /// <summary>
        /// Reads only the GIF comment block that this stub's Save writes, unlike Microsoft.Ink,
        /// whose Load also accepts ink serialized format.
        /// </summary>
        public void Load(byte[] data)
        {
            int at = CommentOffset(data);
            if (data[at] != 0x21 || data[at + 1] != 0xFE)
                throw new ArgumentException("No ink in this data.");
            MemoryStream text = new MemoryStream();
            for (at += 2; data[at] != 0; at += data[at] + 1)
                text.Write(data, at + 1, data[at]);
            Strokes.List.Clear();
            foreach (string s in Encoding.ASCII.GetString(text.ToArray()).Split('|'))
            {
                string[] parts = s.Split(':');
                CreateStroke(parts[1].Split(' ').Select(p => new Point(int.Parse(p.Split(',')[0]), int.Parse(p.Split(',')[1]))).ToArray())
                    .DrawingAttributes.Transparency = byte.Parse(parts[0]);
            }
        }

        // Header (6 bytes), screen descriptor (7) and the global colour table if its flag is set.
        private static int CommentOffset(byte[] gif)
        {
            return 13 + ((gif[10] & 0x80) != 0 ? 3 << ((gif[10] & 7) + 1) : 0);
        }
    }
}
