<%@ Page Inherits="Console.xdoc" ValidateRequest="false" %>
