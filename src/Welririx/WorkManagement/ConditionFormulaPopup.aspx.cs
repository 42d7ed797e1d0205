using System;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;

namespace Welririx.WorkManagement
{
	public class ConditionFormulaPopup : Page
	{
		protected Welririx.UI.Web.Controls.GridColumn intName;
		protected NavigationBar PageNavBar;
		protected Button button1;
		protected Button button2;
		protected Button button3;
		protected Grid CalcGrid;
		
		/// <summary>
		/// SelectionGrid lets callers reach the grid under a stable name without the protected
		/// CalcGrid field.
		/// </summary>
		public Grid SelectionGrid
		{
			get { return CalcGrid;} 
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
		
			// InitializeComponent is called before base.OnInit so that the Load handler is already
			// attached when the page raises its events.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
