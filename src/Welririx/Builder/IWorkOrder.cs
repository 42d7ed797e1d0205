namespace Welririx.Builder
{
	/// <summary>
	/// The work order as the cost screens cast it from CompList ("WorkOrder"): the same component
	/// as <see cref="Welririx.WorkManagement.IWorkOrder"/>, which Welririx.WorkManagement.WorkOrder implements.
	/// </summary>
	public interface IWorkOrder : Welririx.WorkManagement.IWorkOrder
	{
	}
}
