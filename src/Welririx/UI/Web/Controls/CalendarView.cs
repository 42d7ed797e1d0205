#region Using
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Calendar;
#endregion

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The month of a calendar applet (ICalendarPopulator) for some employees, a row a week from
	/// Monday: each day with the applet's summary texts and its detail items. An item's key links
	/// to the applet's zoom rule (OnZoom, with the key); an item the applet lets be rescheduled
	/// (DetailCalendarItem.CanReschedule, or the collection's SetCanReschedule for its category)
	/// has a start box and a Move button, which give the applet's OnRescheduleItem the new start.
	/// Attributes: ZoomRule, ShowCompleted, ShowUnassigned; Populator, EmployeeIDs and Month are set by code.
	/// </summary>
	public class CalendarView : WelririxControl, IPostBackEventHandler
	{
		#region Constants
		/// <summary>The format of the start boxes.</summary>
		public const string StartFormat = "yyyy-MM-dd HH:mm";
		#endregion

		#region Fields
		private string m_ZoomRule = "OnZoom";
		#endregion

		#region Constructors
		/// <summary>Creates the calendar rendering as a div.</summary>
		public CalendarView() : base(HtmlTextWriterTag.Div)
		{
			Month = DateTime.Today;
		}
		#endregion

		#region Properties
		/// <summary>The applet that gives the items.</summary>
		public ICalendarPopulator Populator { get; set; }

		/// <summary>The employees whose items are shown.</summary>
		public string[] EmployeeIDs { get; set; }

		/// <summary>A day of the month shown.</summary>
		public DateTime Month { get; set; }

		/// <summary>True to show completed items too.</summary>
		public bool ShowCompleted { get; set; }

		/// <summary>True to show unassigned items too.</summary>
		public bool ShowUnassigned { get; set; }

		/// <summary>The applet rule a click on an item's key runs, with the key (OnZoom).</summary>
		public string ZoomRule
		{
			get { return m_ZoomRule; }
			set { m_ZoomRule = value ?? ""; }
		}

		/// <summary>The first day of the month shown.</summary>
		public DateTime FirstDay
		{
			get { return new DateTime(Month.Year, Month.Month, 1); }
		}
		#endregion

		#region Events
		/// <summary>
		/// "zoom:key" runs the zoom rule with the key; "move:key|employee" reads the item's start box
		/// and asks the applet to reschedule the item there. A failure shows on the page.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			string arg = eventArgument ?? "";
			if (arg.StartsWith("zoom:", StringComparison.Ordinal))
			{
				FireRule(ZoomRule, arg.Substring(5));
				return;
			}
			if (!arg.StartsWith("move:", StringComparison.Ordinal) || Populator == null)
			{
				return;
			}
			string[] parts = arg.Substring(5).Split('|');
			string key = parts[0];
			string employee = parts.Length > 1 ? parts[1] : "";
			string posted = Page == null ? null : Page.Request.Form[StartBoxName(key)];
			DateTime start;
			if (!ParseStart(posted, out start))
			{
				Message("The new start of " + key + " is not a date (" + StartFormat + ").");
				return;
			}
			Result result;
			try
			{
				result = Populator.OnRescheduleItem(key, employee, start, new DetailCalendarItemCollection(start.Date, start.Date.AddDays(1)));
			}
			catch (Exception ex)
			{
				result = Result.FromException(Populator, ex);
			}
			if (!result.IsSuccess)
			{
				Message(result.Description);
			}
		}

		/// <summary>Reads a start in StartFormat, else in the culture's date format.</summary>
		public static bool ParseStart(string text, out DateTime start)
		{
			text = (text ?? "").Trim();
			return DateTime.TryParseExact(text, StartFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
				|| DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out start);
		}

		private void Message(string text)
		{
			Welririx.UI.Web.Controls.Page page = WelririxPage;
			if (page != null)
			{
				page.AddMessage(text);
			}
		}

		private string StartBoxName(string key)
		{
			return UniqueID + "$start$" + key;
		}
		#endregion

		#region Rendering
		/// <summary>Asks the applet for the month's summary and detail items and writes the month.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			DateTime first = FirstDay;
			DateTime next = first.AddMonths(1);
			SummaryCalendarItemCollection summary = new SummaryCalendarItemCollection(first, next);
			DetailCalendarItemCollection details = new DetailCalendarItemCollection(first, next);
			if (Populator != null)
			{
				string[] employees = EmployeeIDs ?? new string[0];
				Result result;
				try
				{
					result = Populator.GetSummaryCalendarItems(summary, employees, ShowCompleted, ShowUnassigned);
					result += Populator.GetDetailCalendarItems(details, employees, ShowCompleted, ShowUnassigned);
				}
				catch (Exception ex)
				{
					result = Result.FromException(Populator, ex);
				}
				if (!result.IsSuccess)
				{
					writer.Write("<div class=\"wx-message\">" + HttpUtility.HtmlEncode(result.Description) + "</div>");
				}
			}
			Dictionary<DateTime, List<string>> texts = new Dictionary<DateTime, List<string>>();
			foreach (SummaryCalendarItem item in summary)
			{
				DayList(texts, item.Date).Add("<b>" + HttpUtility.HtmlEncode(item.Text) + "</b>");
			}
			foreach (DetailCalendarItem item in details)
			{
				DayList(texts, item.Start).Add(ItemHtml(item, item.CanReschedule || details.CanReschedule(item.Category)));
			}
			writer.Write("<table class=\"wx-calendar\" border=\"1\" cellspacing=\"0\"><caption>");
			writer.Write(HttpUtility.HtmlEncode(first.ToString("MMMM yyyy", CultureInfo.CurrentCulture)));
			writer.Write("</caption><tr>");
			int offset = ((int)first.DayOfWeek + 6) % 7;
			for (int i = 0; i < offset; i++)
			{
				writer.Write("<td></td>");
			}
			for (DateTime d = first; d < next; d = d.AddDays(1))
			{
				if (d > first && d.DayOfWeek == DayOfWeek.Monday)
				{
					writer.Write("</tr><tr>");
				}
				writer.Write("<td valign=\"top\"><div class=\"wx-day\">" + d.Day + "</div>");
				List<string> day;
				if (texts.TryGetValue(d, out day))
				{
					foreach (string text in day)
					{
						writer.Write("<div>" + text + "</div>");
					}
				}
				writer.Write("</td>");
			}
			writer.Write("</tr></table>");
		}

		private static List<string> DayList(Dictionary<DateTime, List<string>> texts, DateTime when)
		{
			List<string> list;
			if (!texts.TryGetValue(when.Date, out list))
			{
				list = new List<string>();
				texts[when.Date] = list;
			}
			return list;
		}

		private string ItemHtml(DetailCalendarItem item, bool canReschedule)
		{
			string key = item.Key ?? "";
			string html = "<span class=\"wx-calendar-item\">";
			html += ZoomRule.Length > 0
				? "<a href=\"" + HttpUtility.HtmlAttributeEncode(PostBackHref("zoom:" + key)) + "\">" + HttpUtility.HtmlEncode(key) + "</a>"
				: HttpUtility.HtmlEncode(key);
			html += " " + HttpUtility.HtmlEncode(item.Description ?? "");
			if (canReschedule)
			{
				string move = "move:" + key + "|" + (item.EmployeeID ?? "");
				html += " <input type=\"text\" size=\"16\" name=\"" + HttpUtility.HtmlAttributeEncode(StartBoxName(key)) + "\" value=\""
					+ HttpUtility.HtmlAttributeEncode(item.Start.ToString(StartFormat, CultureInfo.InvariantCulture)) + "\" />"
					+ "<input type=\"button\" value=\"Move\" onclick=\"" + HttpUtility.HtmlAttributeEncode(Page == null ? "" : Page.ClientScript.GetPostBackEventReference(this, move)) + "\" />";
			}
			return html + "</span>";
		}
		#endregion
	}
}
