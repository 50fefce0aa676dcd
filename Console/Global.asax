<%@ Application Inherits="Console.Global" Language="C#" %>
