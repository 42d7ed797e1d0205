using System;

namespace Welririx.Core
{
	/// <summary>
	/// What every context an applet runs in tells: the id the applet instance is kept under
	/// (callers make per-instance session keys from it). The applets' VisualContext derives from it.
	/// </summary>
	public abstract class Context
	{
		/// <summary>The id of the applet instance (its AppletID).</summary>
		public abstract string InstanceId { get; }
	}
}
