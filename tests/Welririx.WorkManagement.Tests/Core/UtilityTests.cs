using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Xunit;

namespace Welririx.WorkManagement.Tests.Core
{
	/// <summary>Monikers, enumeration text, and the pagers' tables.</summary>
	public class UtilityTests
	{
		[Fact]
		public void MonikerAndEnumerationTextAreParsed()
		{
			Assert.Equal("Welririx.WorkManagement", Moniker.GetFamilyName("Welririx.WorkManagement.StatusCheck"));
			Assert.Equal("StatusCheck", Moniker.GetCompName("Welririx.WorkManagement.StatusCheck"));
			Assert.Equal("WelririxEvent", Moniker.GetCompID("WelririxEvent"));
			Assert.Equal("Core", Moniker.GetPackage("WelririxEvent"));
			Assert.Equal(Concatinator.Or, EnumerationUtil.GetValue<Concatinator>("1"));
			Assert.Equal(Concatinator.Or, EnumerationUtil.GetValue<Concatinator>("or"));
			Assert.Throws<ArgumentException>(() => EnumerationUtil.GetValue<Concatinator>("maybe"));
		}

		[Fact]
		public void DataSetPagerHandsOutPagers()
		{
			DataSetPager set = new DataSetPager();
			System.Data.DataTable plain = new System.Data.DataTable("Plain");
			plain.Columns.Add("A");
			plain.Rows.Add("x");
			((System.Data.DataSet)set).Tables.Add(plain);
			DataTablePager pager = set.Tables[0];
			Assert.Equal("x", pager.Rows[0]["A"]);
			DataTablePager copy = pager.Copy();
			copy.DataTable.Rows.Add("y");
			Assert.Equal(2, copy.Rows.Count);
			Assert.Equal(1, set.Tables["Plain"].Rows.Count);
		}
	}
}
