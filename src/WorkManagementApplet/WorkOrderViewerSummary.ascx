<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grouparea id="gaSummary" runat="server" datamember="WorkOrder"></welririx:grouparea>
