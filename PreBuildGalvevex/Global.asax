<%@ Application Codebehind="src/Global.asax.cs" Inherits="PreBuildGalvevex.MvcApplication" Language="C#" %>
