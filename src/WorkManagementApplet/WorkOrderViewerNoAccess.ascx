<%@ Control language="c#" Codebehind="WorkOrderViewerNoAccess.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewerNoAccess" %>
<p>You do not have access to view this work order.</p>
