using System.Drawing;
using System.Windows.Forms;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// Reaches AxHost's protected picture conversion.
    /// </summary>
    public class AxHostConverter : AxHost
    {
        private AxHostConverter()
            : base(string.Empty)
        {
        }

        /// <summary>
        /// Visio gives an IPictureDisp; an object that already is an image (the Visio stand-in's) is
        /// returned as it is.
        /// </summary>
        public static Image IPictureDispToImage(object pictureDisp)
        {
            return pictureDisp as Image ?? GetPictureFromIPictureDisp(pictureDisp);
        }
    }
}
