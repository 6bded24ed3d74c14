<%@ Application Codebehind="Global.asax.cs" Inherits="SyvoZa.MvcApplication" Language="C#" %>
