<%@ Page Inherits="Console._Default" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Frameset//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd">
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>工作流控制台</title></head>
<frameset rows="60,*">
  <frame name="topFrm" src="top.aspx" scrolling="no" />
  <frameset cols="120,200,*">
    <frame name="leftFrm" src="left.aspx" />
    <frame name="menuFrm" src="ManuTree.aspx" />
    <frame name="mainFrm" />
  </frameset>
</frameset>
</html>
