<%@ Page language="c#" Codebehind="CommitPlan.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CommitPlan" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Commit Resource Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Commit Resource Plan</h1>
		<welririx:label id="Label1" runat="server" text="The planned costs are kept as they are on the commit date."></welririx:label>
		<welririx:editbox id="ebCommittedDate" runat="server" bind="" datafieldtype="Date" isnewline="true" labelcaption="Commit Date" labelwidth="120px"></welririx:editbox>
		<welririx:button id="button1" runat="server" buttontext="Commit" rule="SaveDate"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
