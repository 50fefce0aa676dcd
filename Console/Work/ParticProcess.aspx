<%@ Page Inherits="Console.Work.ParticProcess" %>
<%@ Register Assembly="MagicAjax" Namespace="MagicAjax.UI.Controls" TagPrefix="ajax" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>我参与的流程</title></head>
<body>
  <form id="form1" runat="server">
  <ajax:AjaxPanel ID="AjaxPanel1" runat="server">
    <asp:LinkButton ID="bnAll" runat="server" Text="全部" OnClick="bnAll_Click" />
    <asp:LinkButton ID="bnQuery" runat="server" Text="查询" OnClick="bnQuery_Click" />
    <asp:Panel ID="pnView" runat="server" Visible="false">
      流程名称：<asp:TextBox ID="txtName" runat="server" />
      流程定义：<asp:TextBox ID="txtProcessdef" runat="server" />
      状态：<asp:DropDownList ID="ddlState" runat="server">
        <asp:ListItem Value="-1" Text="全部" />
        <asp:ListItem Value="3" Text="运行中" />
        <asp:ListItem Value="4" Text="已完成" />
        <asp:ListItem Value="5" Text="已终止" />
      </asp:DropDownList>
      <asp:ImageButton ID="bnFind" runat="server" ImageUrl="~/images/find.gif" AlternateText="查找" OnClick="bnFind_Click" />
      <asp:ImageButton ID="bnClose" runat="server" ImageUrl="~/images/close.gif" AlternateText="关闭" OnClick="bnClose_Click" />
      <asp:Label ID="lbMessage" runat="server" />
    </asp:Panel>
    <asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false" OnRowCommand="gvList_RowCommand">
      <Columns>
        <asp:BoundField DataField="NAME" HeaderText="流程名称" />
        <asp:BoundField DataField="PROCESSDEFNAME" HeaderText="流程定义" />
        <asp:TemplateField HeaderText="状态"><ItemTemplate><%# GetState(Eval("PROCESSSTATE")) %></ItemTemplate></asp:TemplateField>
        <asp:TemplateField>
          <ItemTemplate>
            <asp:LinkButton runat="server" Text="终止" CommandName="CEL" CommandArgument='<%# Eval("BID") %>' />
            <asp:LinkButton runat="server" Text="挂起" CommandName="SUSPEND" CommandArgument='<%# Eval("BID") %>' />
            <asp:LinkButton runat="server" Text="恢复" CommandName="RESUME" CommandArgument='<%# Eval("BID") %>' />
          </ItemTemplate>
        </asp:TemplateField>
      </Columns>
    </asp:GridView>
    <div>
      共<asp:Label ID="lbrecord" runat="server" />条记录，每页<asp:Label ID="lbpagerecord" runat="server" />条，第<asp:Label ID="lbcurpage" runat="server" />/<asp:Label ID="lballpage" runat="server" />页
      <asp:ImageButton ID="bnFirst" runat="server" ImageUrl="~/images/first.gif" AlternateText="首页" OnClick="bnFirst_Click" />
      <asp:ImageButton ID="bnProv" runat="server" ImageUrl="~/images/prev.gif" AlternateText="上页" OnClick="bnProv_Click" />
      <asp:ImageButton ID="bnNext" runat="server" ImageUrl="~/images/next.gif" AlternateText="下页" OnClick="bnNext_Click" />
      <asp:ImageButton ID="bnEnd" runat="server" ImageUrl="~/images/last.gif" AlternateText="尾页" OnClick="bnEnd_Click" />
      <input id="txtPage" type="text" size="3" runat="server" />
      <asp:ImageButton ID="bngo" runat="server" ImageUrl="~/images/go.gif" AlternateText="转到" OnClick="bngo_Click" />
    </div>
  </ajax:AjaxPanel>
  </form>
</body>
</html>
