<%@ Control language="c#" Codebehind="ScheduleViewer.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ScheduleViewer" %>
<welririx:workorderscheduleviewer id="SchedViewer" runat="server"></welririx:workorderscheduleviewer>
