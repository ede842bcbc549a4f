<%@ Page Language="C#" %>
<%@ Register TagPrefix="Lorlevo" Namespace="Lorlevo.MOSS2007.Features" Assembly="Lorlevo.MOSS2007.Features, Version=1.0.0.0, Culture=neutral, PublicKeyToken=084af6aa35f428fe" %>
<html>
<head>
<title>Scanner Settings</title>
<script type="text/javascript">
// ScanConfig calls these from its check boxes and its Save button.
function ws_autonameclick(box) { }
function ws_showsettingsclick(box) { }
function wsnum_save() { }
</script>
</head>
<body>
<form runat="server">
<Lorlevo:ScanConfig ID="ScanConfig" runat="server" />
</form>
</body>
</html>
