using System;

namespace Welririx.Core.Business
{
	/// <summary>Codes the component engine and components give their results.</summary>
	public static class BusinessMap
	{
		/// <summary>Result codes of the component engine that callers test for.</summary>
		public enum ERROR_CODE
		{
			/// <summary>
			/// An add, update or delete was refused because of a rule that ties rows together
			/// (the row is still referenced, or a unique value is taken): a PostgreSQL integrity
			/// constraint violation, or a component's own check before a delete.
			/// </summary>
			ConstraintViolation = 2060
		}
	}
}
