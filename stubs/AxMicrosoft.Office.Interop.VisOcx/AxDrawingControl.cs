// Stand-in for AxMicrosoft.Office.Interop.VisOcx (Visio's drawing ActiveX control): a plain stand-in. A Control, not
// an AxHost, with no drawing canvas: it holds the Visio stand-in's application, drawing window and document.
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;

namespace AxMicrosoft.Office.Interop.VisOcx
{
    public class AxDrawingControl : Control, ISupportInitialize
    {
        private string src = string.Empty;

        public AxDrawingControl()
        {
            Window = new Microsoft.Office.Interop.Visio.Application(this).ActiveWindow;
        }

        public Window Window { get; }

        public Document Document => Window.document;

        public AxHost.State OcxState { get; set; }

        /// <summary>The file shown: setting a path reads that file into the document, an empty string blanks it.</summary>
        public string Src
        {
            get { return src; }
            set
            {
                Window.DeselectAll();
                if (string.IsNullOrEmpty(value))
                    Document.Clear();
                else
                    Document.Read(value);
                src = value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
