namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// User row of the document sheet that holds the saved process handler.
    /// </summary>
    public class SH_AssignUserCell
    {
        public const string AssemblyName = WFDesignConstants.VIS_SHAPE_ASSEMBLY;
    }

    /// <summary>
    /// User rows of an activity shape: its type token, and for a custom activity its assembly file
    /// and class (or, for a saved activity, its serialized form).
    /// </summary>
    public class SH_ActiveUserCell
    {
        public const string ActTypeName = WFDesignConstants.VIS_SHAPE_TOKEN;
        public const string AssemblyName = WFDesignConstants.VIS_SHAPE_ASSEMBLY;
        public const string CLRType = WFDesignConstants.VIS_SHAPE_CLASS;
    }

    /// <summary>
    /// A connector shows its type by its line colour: ConnType is the full cell name, the values
    /// are formulas.
    /// </summary>
    public class SH_ConnectorUserCell
    {
        public const string ConnType = WFDesignConstants.VIS_SHAPE_LINECOLOR;
        public const string ExceptionValue = "RGB(255,0,0)";
        public const string NormalValue = "RGB(0,0,0)";
    }
}
