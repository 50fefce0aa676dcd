<%@ Page Inherits="Util_ProcessGraphic" EnableViewState="false" %><form id="form1" runat="server"></form>
