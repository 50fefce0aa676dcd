/*
 * Checks InkPictureControl's round trip. SetInkPictures takes a base64 background image, base64
 * GIF ink and a size, and GetInkData returns base64 GIF ink spanning the whole control, or an
 * empty string when it was given none.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BravoRo.InkPicture;
using Microsoft.Ink;
using Xunit;

namespace GalmeLix.BizPark.Tests.InkPicture
{
    public class InkPictureControlTests
    {
        [Fact]
        public void GetInkData_ReturnsGifOfTheLoadedInkOverTheWholeControl()
        {
            InkPictureControl control = new InkPictureControl();
            control.CreateControl(); // raises Load, which makes the overlay
            MemoryStream png = new MemoryStream();
            new Bitmap(4, 4).Save(png, ImageFormat.Png);
            // A separate overlay supplies the Ink used to make the strokes.
            Ink pen = new InkOverlay(control).Ink;
            pen.CreateStroke(new Point[] { new Point(100, 100), new Point(2000, 1500) });
            pen.CreateStroke(new Point[] { new Point(9000, 9000), new Point(9500, 9000) }); // outside the control

            // A 4 by 4 background, the two strokes and a 200 by 100 control size.
            control.SetInkPictures(Convert.ToBase64String(png.ToArray()), Convert.ToBase64String(pen.Save(PersistenceFormat.Gif)), 200, 100);
            byte[] gif = Convert.FromBase64String(control.GetInkData());

            Image image = Image.FromStream(new MemoryStream(gif));
            Assert.InRange(image.Width, 200, 201); // spans the control, not just the ink
            Assert.InRange(image.Height, 100, 101);
            // The GIF carries ink data, so it loads back into an Ink.
            Ink saved = new InkOverlay(control).Ink;
            saved.Load(gif);
            Assert.Equal(3, saved.Strokes.Count); // the inner stroke and the two corner strokes
        }

        [Fact]
        public void GetInkData_ReturnsEmptyWithoutInk()
        {
            InkPictureControl control = new InkPictureControl();
            control.CreateControl();

            control.SetInkPictures("", "", 200, 100);

            Assert.Equal("", control.GetInkData());
        }
    }
}
