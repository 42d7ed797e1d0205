<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<%@ Register TagPrefix="wm" TagName="CostNewSchedules" Src="CostNewSchedules.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Cost Schedules</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Cost Schedules</h1>
		<wm:CostNewSchedules id="CostNewSchedules1" runat="server"></wm:CostNewSchedules>
		<p>
			<welririx:button id="AddButton" runat="server" buttontext="Add Selected" rule="RuleAddSelectedSchedules"></welririx:button>
			<welririx:button id="AddAllButton" runat="server" buttontext="Add All" rule="RuleAddAllSchedules"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
		</p>
	</form>
</body>
</html>
