<%@ Application Inherits="FileUploadSwitcher.Global" Language="C#" %>
