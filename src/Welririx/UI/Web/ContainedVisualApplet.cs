using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet shown inside another page at an anchor (a container), such as a costs grid inside
	/// a viewer or a dashboard item on the start page.
	/// </summary>
	public abstract class ContainedVisualApplet : VisualApplet
	{
		/// <summary>Loads the component the contained view shows (the key is in state "ContainedKey").</summary>
		protected virtual Result LoadPrimaryComponent()
		{
			return Result.Success;
		}

		/// <summary>Opens the view inside the anchor with the id: keeps the key, loads the primary component and shows PageUrl there.</summary>
		public virtual Result InitViewEx(object key, string id)
		{
			SaveStateValue("ContainedKey", key);
			Result result = LoadPrimaryComponent();
			if (result.IsSuccess)
			{
				result += OpenInAnchor(id);
			}
			return result;
		}

		/// <summary>Opens the view inside the container.</summary>
		public virtual Result InitViewEx(object key, UserControlContainer ucc)
		{
			return InitViewEx(key, ucc == null ? null : ucc.ID);
		}

		/// <summary>Opens the view inside the anchor (AddChildAppletEx): InitViewEx(key, id) with the first argument as key.</summary>
		internal override Result InitContained(object[] args, string anchorID)
		{
			object key = args != null && args.Length > 0 ? args[0] : null;
			object[] more = args != null && args.Length > 1 ? args : null;
			if (more != null)
			{
				object[] withId = new object[args.Length + 1];
				withId[0] = key;
				withId[1] = anchorID;
				Array.Copy(args, 1, withId, 2, args.Length - 1);
				System.Reflection.MethodInfo method;
				object[] callArgs;
				if (FindMethod(GetType(), "InitViewEx", withId, out method, out callArgs) && method.GetParameters().Length == withId.Length)
				{
					return Execute("InitViewEx", withId);
				}
			}
			return InitViewEx(key, anchorID);
		}

		private Result OpenInAnchor(string id)
		{
			SetAnchor(id);
			return OpenWindow(PageUrl);
		}
	}
}
