<%@ Page Inherits="Console.Work.LoginLog" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>用户登陆日志</title></head>
<body>
  <form id="form1" runat="server">
    <asp:GridView ID="gvList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PagerSettings-Visible="false">
      <Columns>
        <asp:BoundField DataField="Sender" HeaderText="用户" />
        <asp:BoundField DataField="IP" HeaderText="IP地址" />
        <asp:BoundField DataField="Remark" HeaderText="浏览器" />
        <asp:BoundField DataField="SendDate" HeaderText="登陆时间" />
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
  </form>
</body>
</html>
