<%@ Application Inherits="ProjectXEDWeb.MvcApplication" Language="C#" %>
