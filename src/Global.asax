<%@ Application Inherits="MelteRo.MvcApplication" Language="C#" %>
