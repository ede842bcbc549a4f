<%@ Page Language="C#" %><%-- Stand-in of the server's own site settings page, where Save and Cancel lead. --%><html><body><h1>Site Settings</h1></body></html>
