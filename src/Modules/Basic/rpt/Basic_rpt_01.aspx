<%@ Page Language="C#" Inherits="Modules_Basic_rpt_Basic_rpt_01" %>
<!DOCTYPE html>
<html>
<head><title>02-05-01 Patients by surgery</title></head>
<body>
  <div id="qrySGY_SURGERY" runat="server"></div>
  <div id="Basic_rpt_01" runat="server"></div>
</body>
</html>
