using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A viewer of one record (work order, activity, group project...) with tabs, an edit button and
	/// previous / next buttons over the list of keys it was opened with.
	/// </summary>
	public abstract class InfoViewerApplet : ChildVisualApplet
	{
		#region Fields
		private readonly ArrayList m_RecordKeys = new ArrayList();
		private int m_RecordIndex = -1;
		#endregion

		#region Records
		/// <summary>
		/// Records the key of the record shown and the CompList id of its component (the screen's
		/// primary component, which DefaultUpdateRule saves); the key joins the records previous /
		/// next move over.
		/// </summary>
		public virtual Result InitInfoViewer(object key, string componentName)
		{
			SaveStateValue("InfoViewerKey", key);
			PrimaryComponentID = componentName;
			int index = m_RecordKeys.IndexOf(key);
			if (index >= 0)
			{
				m_RecordIndex = index;
			}
			else
			{
				m_RecordKeys.Add(key);
				m_RecordIndex = m_RecordKeys.Count - 1;
			}
			return Result.Success;
		}
		#endregion

		#region Buttons
		/// <summary>Shows the next record of the list (InitView with its key); NoDataFound at the end.</summary>
		public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			return MoveTo(m_RecordIndex + 1);
		}

		/// <summary>Shows the previous record of the list; NoDataFound at the start.</summary>
		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			return MoveTo(m_RecordIndex - 1);
		}

		/// <summary>Puts the viewer in edit mode for the part named by the id (state "InfoEditID").</summary>
		public virtual Result InfoEditButtonClicked(string editID)
		{
			SaveStateValue("InfoEditID", editID);
			return Result.Success;
		}

		/// <summary>
		/// Deletes the attachment whose key is the first value from the Attachments collection of the
		/// primary component.
		/// </summary>
		public virtual Result DeleteAttachment(params object[] vals)
		{
			if (vals == null || vals.Length == 0)
			{
				return Result.Failure("No attachment named");
			}
			object primary = PrimaryComponentID == null ? null : CompList.GetByID(PrimaryComponentID);
			IComponentCollection attachments = Member(primary, "Attachments") as IComponentCollection;
			if (attachments == null)
			{
				return Result.Failure("The record has no attachments");
			}
			IComponent item;
			Result result = attachments.FindByKey(vals[0], out item);
			if (!result.IsSuccess || item == null)
			{
				return Result.NoDataFound;
			}
			result = item.Delete();
			if (result.IsSuccess)
			{
				result += attachments.Remove(item);
			}
			return result;
		}

		private Result MoveTo(int index)
		{
			if (index < 0 || index >= m_RecordKeys.Count)
			{
				return Result.NoDataFound;
			}
			m_RecordIndex = index;
			return InitView(m_RecordKeys[index]);
		}
		#endregion
	}
}
