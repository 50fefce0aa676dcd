<%@ Page Inherits="Util_ProcessView" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>流程图</title></head>
<body>
  <form id="form1" runat="server">
    <asp:Label ID="lbName" runat="server" />
    <div style="position:relative">
      <asp:Image ID="ProcessGraphic" runat="server" usemap="#ActivityStates" />
      <asp:PlaceHolder ID="PlaceHolder" runat="server" />
    </div>
    <map name="ActivityStates"><asp:Literal ID="ActivityStatePlace" runat="server" /></map>
  </form>
</body>
</html>
