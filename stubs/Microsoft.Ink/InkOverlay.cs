// Stand-in for Microsoft.Ink (pen input device): a plain stand-in. No pen is read; the overlay only holds the
// control's Ink, and ink space is HIMETRIC (0.01 mm) as with the real device.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Ink
{
    public enum InkOverlayAttachMode { Behind, InFront }

    public class InkOverlay
    {
        public InkOverlay(Control attachedControl) { }

        public InkOverlayAttachMode AttachMode { get; set; }

        public bool Enabled { get; set; }

        public Ink Ink { get; } = new Ink();

        public Renderer Renderer { get; } = new Renderer();
    }

    public class Renderer
    {
        public void PixelToInkSpace(Graphics graphics, ref Point pt)
        {
            pt = new Point((int)Math.Round(pt.X * 2540f / graphics.DpiX), (int)Math.Round(pt.Y * 2540f / graphics.DpiY));
        }
    }
}
