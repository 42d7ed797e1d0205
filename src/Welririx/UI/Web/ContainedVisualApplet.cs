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

		/// <summary>
		/// Opens the view inside the anchor (AddChildAppletEx) with the arguments: the first is the
		/// key. The InitViewEx overload that takes (key, anchor id, every argument) runs when the
		/// class has one (e.g. (key, id, workOrder) for a single work order argument), else the one
		/// that takes (key, anchor id, the other arguments), else InitViewEx(key, id).
		/// </summary>
		internal override Result InitContained(object[] args, string anchorID)
		{
			object key = args != null && args.Length > 0 ? args[0] : null;
			if (args != null && args.Length > 0)
			{
				object[] withAll = new object[args.Length + 2];
				withAll[0] = key;
				withAll[1] = anchorID;
				Array.Copy(args, 0, withAll, 2, args.Length);
				if (HasInitViewEx(withAll))
				{
					return Execute("InitViewEx", withAll);
				}
				if (args.Length > 1)
				{
					object[] withRest = new object[args.Length + 1];
					withRest[0] = key;
					withRest[1] = anchorID;
					Array.Copy(args, 1, withRest, 2, args.Length - 1);
					if (HasInitViewEx(withRest))
					{
						return Execute("InitViewEx", withRest);
					}
				}
			}
			return InitViewEx(key, anchorID);
		}

		private bool HasInitViewEx(object[] args)
		{
			System.Reflection.MethodInfo method;
			object[] callArgs;
			return FindMethod(GetType(), "InitViewEx", args, out method, out callArgs) && method.GetParameters().Length == args.Length;
		}

		private Result OpenInAnchor(string id)
		{
			SetAnchor(id);
			return OpenWindow(PageUrl);
		}
	}
}
