<%@ Page Language="C#" %>
<%@ Register TagPrefix="bc" Namespace="BraraTia.BarCode" Assembly="BraraTia.BarCode" %>
<!DOCTYPE html>
<html>
<head><title>BraraTia.BarCode</title></head>
<body>
  <p><bc:BarCodeImage ID="Ean13" runat="server" BarCodeType="EAN13_5" Data="590123412345" AddOnData="12345" ImageFormat="Png" BarWidth="2" BarCodeHeight="100" /></p>
  <p><bc:BarCodeImage ID="Code128" runat="server" BarCodeType="CODE128B" Data="Hello, World" ImageFormat="Gif" BarWidth="2" /></p>
  <p><bc:BarCodeImage ID="Code39" runat="server" BarCodeType="CODE39" Data="BRARATIA" TextPosition="Above" ForeColor="Navy" ImageFormat="Bmp" BarWidth="2" BarCodeHeight="60" /></p>
</body>
</html>
