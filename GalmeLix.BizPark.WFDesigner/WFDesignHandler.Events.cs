using Visio = Microsoft.Office.Interop.Visio;

namespace GalmeLix.BizPark.WFDesigner
{
    public partial class WFDesignHandler
    {
        /// <summary>
        /// Hooks the handlers to the drawing window's selection and delete events and to shapes
        /// added to the document.
        /// </summary>
        private void RegisterVisioEvents()
        {
            this.vsWindow.SelectionChanged += new Visio.EWindow_SelectionChangedEventHandler(this.OnSelectionChange);
            this.vsWindow.BeforeWindowSelDelete += new Visio.EWindow_BeforeWindowSelDeleteEventHandler(this.OnWindow_BeforeShapeDelete);
            this.vsDoc.ShapeAdded += new Visio.EDocument_ShapeAddedEventHandler(this.OnWindow_Selection);
        }
    }
}
