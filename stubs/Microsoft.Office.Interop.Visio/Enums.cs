// Stand-in for Microsoft.Office.Interop.Visio (Visio, a host program): a plain stand-in. Only the constants the
// designer uses, with Visio's values.
namespace Microsoft.Office.Interop.Visio
{
    public enum VisWindowStates { visWSDockedRight = 8 }

    public enum VisUICmds { visCmdDRConnectorTool = 1136, visCmdDRPointerTool = 1155 }

    public enum VisOpenSaveArgs { visOpenRO = 2, visOpenDocked = 4 }

    public enum VisFromParts { visBegin = 9, visEnd = 12 }

    public enum VisBoundingBoxArgs { visBBoxUprightWH = 1 }
}
