// STAND-IN for the formulas that the event maintenance module compiles from the code its editor
// (CodeEventApplet) holds: the two code classes that the formulas seeded in src/App_Data/seed.sql name.
// Each answers its question about the work order it is given (Welririx.Core.IEventCode).
#region Using
using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.WorkManagement;
#endregion

namespace Welririx.EventMaintenance.Formulas
{
	/// <summary>True when the work order (the first argument) is assigned to somebody.</summary>
	public class WorkOrderIsAssigned : IEventCode
	{
		/// <summary>Sets <paramref name="value"/> to the work order's IsAssigned.</summary>
		public Result Invoke(IAccessUser user, ref object value, object[] args)
		{
			IWorkOrder workOrder = args != null && args.Length > 0 ? args[0] as IWorkOrder : null;
			if (workOrder == null)
				return new Result("WorkOrderIsAssigned", 5003, ResultSeverity.Error, "The formula needs a work order");
			value = workOrder.IsAssigned;
			return Result.Success;
		}
	}

	/// <summary>True when the work order (the first argument) is not completed.</summary>
	public class WorkOrderIsOpen : IEventCode
	{
		/// <summary>Sets <paramref name="value"/> to true while the work order is open.</summary>
		public Result Invoke(IAccessUser user, ref object value, object[] args)
		{
			IWorkOrder workOrder = args != null && args.Length > 0 ? args[0] as IWorkOrder : null;
			if (workOrder == null)
				return new Result("WorkOrderIsOpen", 5003, ResultSeverity.Error, "The formula needs a work order");
			value = !workOrder.IsCompleted;
			return Result.Success;
		}
	}
}
