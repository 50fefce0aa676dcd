/*
 * Holds names and numbers shared by the designer: the stencil folder, the connector base name, the
 * section and tag that ShapeSheetHandler passes to AddNamedRow, and the user-cell names stored on
 * shapes.
 */
using System;

namespace GalmeLix.BizPark.WFDesigner
{
    [Serializable()]
    public class WFDesignConstants
    {
        public const string STENCILS_PATH = "stencils";

        public const string CONNECTORBASENAME = "Dynamic Connector";

        public const short VIS_CELL_USER = 242;
        public const short VIS_TAG_DEFAULT = 00;
        public const string VIS_SHAPE_TOKEN = "Token";              //工作流令牌标识
        public const string VIS_SHAPE_LINECOLOR = "LineColor";      //线条颜色
        public const string VIS_SHAPE_ASSEMBLY = "Assembly";        //程序集
        public const string VIS_SHAPE_CLASS = "Class";              //类名
    }
}
