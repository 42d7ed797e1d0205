using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core.Business;

namespace Welririx.Core.Calendar
{
	/// <summary>An applet that fills a calendar: a count per day (summary) and the items of each day (detail).</summary>
	public interface ICalendarPopulator
	{
		/// <summary>Adds one summary item per day of the range.</summary>
		Result GetSummaryCalendarItems(ISummaryCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);

		/// <summary>Adds the items of the range.</summary>
		Result GetDetailCalendarItems(IDetailCalendarItemCollection items, string[] employeeIds, bool showCompleted, bool showUnassigned);

		/// <summary>Moves an item to another employee and start date; the moved item is added to <paramref name="items"/>.</summary>
		Result OnRescheduleItem(string key, string employeeId, DateTime startDate, IDetailCalendarItemCollection items);
	}

	/// <summary>One day's summary text.</summary>
	[Serializable]
	public class SummaryCalendarItem
	{
		/// <summary>The text shown on a day.</summary>
		public SummaryCalendarItem(DateTime date, string text)
		{
			Date = date;
			Text = text;
		}

		/// <summary>The day.</summary>
		public DateTime Date { get; private set; }
		/// <summary>The text.</summary>
		public string Text { get; private set; }
	}

	/// <summary>An item of the calendar (a schedule, a work order) with its times, employee and texts.</summary>
	[Serializable]
	public class DetailCalendarItem
	{
		/// <summary>An item without a component.</summary>
		public DetailCalendarItem(string key, DateTime start, DateTime end, string category, string employeeId, string description)
			: this(key, start, end, category, employeeId, description, null)
		{
		}

		/// <summary>An item of a component (opened when the item is chosen).</summary>
		public DetailCalendarItem(string key, DateTime start, DateTime end, string category, string employeeId, string description, IComponent component)
		{
			Key = key;
			Start = start;
			End = end;
			Category = category;
			EmployeeID = employeeId;
			Description = description;
			Component = component;
			MapComponents = new List<IComponent>();
			if (component != null) MapComponents.Add(component);
		}

		/// <summary>The key (e.g. a work order number).</summary>
		public string Key { get; private set; }
		/// <summary>Start.</summary>
		public DateTime Start { get; private set; }
		/// <summary>End.</summary>
		public DateTime End { get; private set; }
		/// <summary>The category (the kind of item).</summary>
		public string Category { get; private set; }
		/// <summary>The employee.</summary>
		public string EmployeeID { get; private set; }
		/// <summary>The text shown.</summary>
		public string Description { get; private set; }
		/// <summary>The component of the item.</summary>
		public IComponent Component { get; private set; }
		/// <summary>The components behind the item (e.g. the work orders of a group project).</summary>
		public List<IComponent> MapComponents { get; private set; }
		/// <summary>Whether this item may be moved to another day or employee, whatever its category allows.</summary>
		public bool CanReschedule { get; set; }
	}

	/// <summary>The summary items of a date range.</summary>
	public interface ISummaryCalendarItemCollection : IEnumerable
	{
		/// <summary>First day of the range.</summary>
		DateTime BeginRange { get; }
		/// <summary>Last day of the range.</summary>
		DateTime EndRange { get; }
		/// <summary>Adds an item.</summary>
		void Add(SummaryCalendarItem item);
	}

	/// <summary>The detail items of a date range.</summary>
	public interface IDetailCalendarItemCollection : IEnumerable
	{
		/// <summary>First day of the range.</summary>
		DateTime BeginRange { get; }
		/// <summary>Last day of the range.</summary>
		DateTime EndRange { get; }
		/// <summary>Adds an item.</summary>
		void Add(DetailCalendarItem item);
		/// <summary>Whether items of a category may be dragged to another day or employee.</summary>
		void SetCanReschedule(bool canReschedule, string category);
	}

	/// <summary>Summary items of a range.</summary>
	[Serializable]
	public class SummaryCalendarItemCollection : ISummaryCalendarItemCollection
	{
		private readonly List<SummaryCalendarItem> m_Items = new List<SummaryCalendarItem>();

		/// <summary>An empty collection for a range.</summary>
		public SummaryCalendarItemCollection(DateTime begin, DateTime end)
		{
			BeginRange = begin;
			EndRange = end;
		}

		/// <summary>First day.</summary>
		public DateTime BeginRange { get; private set; }
		/// <summary>Last day.</summary>
		public DateTime EndRange { get; private set; }
		/// <summary>Adds an item.</summary>
		public void Add(SummaryCalendarItem item) { m_Items.Add(item); }
		/// <summary>Number of items.</summary>
		public int Count { get { return m_Items.Count; } }
		/// <summary>Enumerates the items.</summary>
		public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
	}

	/// <summary>Detail items of a range, with the categories that may be rescheduled.</summary>
	[Serializable]
	public class DetailCalendarItemCollection : IDetailCalendarItemCollection
	{
		private readonly List<DetailCalendarItem> m_Items = new List<DetailCalendarItem>();
		private readonly Dictionary<string, bool> m_Reschedule = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

		/// <summary>An empty collection for a range.</summary>
		public DetailCalendarItemCollection(DateTime begin, DateTime end)
		{
			BeginRange = begin;
			EndRange = end;
		}

		/// <summary>First day.</summary>
		public DateTime BeginRange { get; private set; }
		/// <summary>Last day.</summary>
		public DateTime EndRange { get; private set; }
		/// <summary>Adds an item.</summary>
		public void Add(DetailCalendarItem item) { m_Items.Add(item); }
		/// <summary>Sets whether items of a category may be rescheduled.</summary>
		public void SetCanReschedule(bool canReschedule, string category) { m_Reschedule[category ?? ""] = canReschedule; }
		/// <summary>True when items of the category may be rescheduled (default false).</summary>
		public bool CanReschedule(string category)
		{
			bool b;
			return m_Reschedule.TryGetValue(category ?? "", out b) && b;
		}
		/// <summary>Number of items.</summary>
		public int Count { get { return m_Items.Count; } }
		/// <summary>Enumerates the items.</summary>
		public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
	}
}
