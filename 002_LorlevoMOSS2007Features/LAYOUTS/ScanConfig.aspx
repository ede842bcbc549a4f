<%@ Page Language="C#" %>
<%@ Register TagPrefix="Lorlevo" Namespace="Lorlevo.MOSS2007.Features" Assembly="Lorlevo.MOSS2007.Features" %>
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
