<%@ Page Inherits="Console.Report.ProcessReport" %>
<%@ Register Assembly="ZedGraph.Web" Namespace="ZedGraph.Web" TagPrefix="zgw" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>流程执行情况</title></head>
<body>
  <form id="form1" runat="server">
    <zgw:ZedGraphWeb ID="ProcessGraph" runat="server" Width="500" Height="350" OnRenderGraph="ZedGraphWeb1_RenderGraph" />
  </form>
</body>
</html>
