using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.Ink;

namespace BravoRo.InkPicture
{
    /// <summary>
    /// Shows InkPictureControl: gives it a background and ink, writes its GIF to the file named
    /// on the command line and closes.
    /// </summary>
    public class InkPictureExample : Form
    {
        private InkPictureControl inkPicture = new InkPictureControl();

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new InkPictureExample(args[0]));
        }

        public InkPictureExample(string gifFile)
        {
            Controls.Add(inkPicture);
            Shown += delegate
            {
                Bitmap background = new Bitmap(300, 200);
                using (Graphics g = Graphics.FromImage(background))
                {
                    g.Clear(Color.LightYellow);
                    g.DrawRectangle(Pens.SteelBlue, 10, 10, 280, 180);
                }
                MemoryStream png = new MemoryStream();
                background.Save(png, ImageFormat.Png);

                // Ink as the pen leaves it, in ink space (0.01 mm).
                Ink ink = new InkOverlay(this).Ink;
                ink.CreateStroke(new Point[] { new Point(500, 3000), new Point(2000, 1000), new Point(3500, 4000), new Point(5000, 1500) });
                ink.CreateStroke(new Point[] { new Point(1000, 4500), new Point(6000, 4500), new Point(9500, 6000) });

                inkPicture.SetInkPictures(Convert.ToBase64String(png.ToArray()), Convert.ToBase64String(ink.Save(PersistenceFormat.Gif)), 300, 200);
                File.WriteAllBytes(gifFile, Convert.FromBase64String(inkPicture.GetInkData()));
                Close();
            };
        }
    }
}
