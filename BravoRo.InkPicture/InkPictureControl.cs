/*
 * Hosts a Microsoft.Ink overlay on a user control so a caller can load a base64 background image
 * and base64 ink, let the user draw, and read the ink back as a base64 GIF. The overlay is
 * created, disabled, in the Load handler that InitializeComponent wires up, so the control must be
 * loaded before SetInkPictures or GetInkData is called. SetInkPictures sizes the control, loads
 * the data and turns inking on. GetInkData hands off to SaveInkData, which clips the strokes to
 * the control's area before saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using System.Windows.Forms;
using Microsoft.Ink;
using System.Security.Policy;

namespace BravoRo.InkPicture
{
    /// <summary>
    /// to handle the ink data and provide a interface for the callers
    /// </summary>
    public class InkPictureControl : UserControl
    {
        private IContainer components;

        public InkPictureControl()
        {
            InitializeComponent();
        }

        private InkOverlay inkBox;

        private void InkPictureControl_Load(object sender, EventArgs e)
        {
            inkBox = new InkOverlay(this); //Our target = this control
            // InFront draws the ink above the control's stretched background image.
            inkBox.AttachMode = InkOverlayAttachMode.InFront;
            inkBox.Enabled = false; //Initially disabled, i.e. no Ink-entry
        }

        /// <summary>
        /// An empty string skips the background or the ink. A null or malformed string throws, and
        /// the catch shows the message and stack trace rather than passing the exception on.
        /// </summary>
        public void SetInkPictures(string backgroundData, string inkData, int width, int height)
        {
            try
            {
                this.Width = width;
                this.Height = height;

                if (backgroundData.Length > 0)
                {
                    byte[] bgImgdata = Convert.FromBase64String(backgroundData);
                    MemoryStream mstream = new MemoryStream();
                    mstream.Write(bgImgdata, 0, bgImgdata.Length);
                    mstream.Position = 0;

                    // The stream stays open because a GDI+ bitmap keeps reading from its source
                    // stream for as long as it lives.
                    Bitmap backgroundImg = new Bitmap(mstream);

                    this.BackgroundImageLayout = ImageLayout.Stretch;
                    this.BackgroundImage = backgroundImg;
                }

                //ink...
                if (inkData.Length > 0)
                {
                    byte[] inkdata = Convert.FromBase64String(inkData);
                    inkBox.Ink.Load(inkdata);
                }
                
                // Ink entry is turned on only after any given data has been loaded.
                inkBox.Enabled = true;
                
                
                this.Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        public string GetInkData()
        {
            // No strokes gives an empty string, which SetInkPictures treats as no ink.
            if (inkBox.Ink.Strokes.Count == 0)
            {
                return "";
            }

            return SaveInkData();
        }

        private string SaveInkData()
        {
            Graphics g = this.CreateGraphics();
            Point canvasOrigin = new Point(0, 0);
            // Pixel corners become ink-space units, which are what the strokes and Clip use; at 96
            // DPI, a 100-pixel width maps to about 2646 units.
            inkBox.Renderer.PixelToInkSpace(g, ref canvasOrigin);
            Point canvasSize = new Point(this.Width, this.Height);
            inkBox.Renderer.PixelToInkSpace(g, ref canvasSize);

            Rectangle canvasRect = new Rectangle(canvasOrigin.X, canvasOrigin.Y, canvasSize.X, canvasSize.Y);
            // Clip trims the stored strokes themselves, so any ink outside the control is dropped
            // for good.
            inkBox.Ink.Strokes.Clip(canvasRect);

            // These two single-point strokes are fully transparent and sit at the canvas origin
            // and its far corner. They stretch the saved picture's bounds over the whole canvas,
            // so the GIF lines up with the background rather than cropping to the drawn ink.
            Stroke stroke1 = inkBox.Ink.CreateStroke(new Point[] { new Point(canvasOrigin.X, canvasOrigin.Y) });
            stroke1.DrawingAttributes.Transparency = 0xFF;
            Stroke stroke2 = inkBox.Ink.CreateStroke(new Point[] { new Point(canvasSize.X, canvasSize.Y) });
            stroke2.DrawingAttributes.Transparency = 0xFF;

            //Contains all Strokes entered So Far, this is what we need to save.
            byte[] bytes = inkBox.Ink.Save(PersistenceFormat.Gif);

            MemoryStream mstream = new MemoryStream();
            mstream.Write(bytes, 0, bytes.Length);
            mstream.Position = 0;
            Image img = Image.FromStream(mstream);

            // The base64 GIF text is the same form that SetInkPictures decodes and loads back as
            // ink.
            return Convert.ToBase64String(bytes);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "InkPictureControl";
            this.Load += new EventHandler(this.InkPictureControl_Load);
            this.ResumeLayout(false);
        }
    }
}
