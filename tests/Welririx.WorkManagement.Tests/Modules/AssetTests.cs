/*
 * Checks two asset behaviours: Vehicle.Update adds a usage reading only when TotalUsage changed,
 * and an Asset's Detail loads the component named by its type's ComponentMoniker for the same
 * AssetKey.
 */
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.Core;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>Equipment usage and the asset detail of the asset type.</summary>
	public class AssetTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public AssetTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		[Fact]
		public void EquipmentUpdateRecordsAReadingOnlyWhenUsageChanged()
		{
			Vehicle v = m_Db.Add(new Vehicle { ID = m_Db.Prefix + "V", TotalUsage = 100 });
			Vehicle read = new Vehicle { AssetKey = v.AssetKey };
			Assert.True(read.LoadByKey().IsSuccess);
			// An update with unchanged usage at 100 writes no reading.
			Assert.True(read.Update(new System.DateTime(2026, 1, 5)).IsSuccess);
			UsageReading reading = new UsageReading();
			reading.Asset.AssetKey = v.AssetKey;
			Assert.True(reading.Load().IsNoDataFound);

			// Changing usage from 100 to 112 records one reading of 112, dated with the date
			// passed to Update.
			read.TotalUsage = 112;
			Assert.True(read.Update(new System.DateTime(2026, 1, 6)).IsSuccess);
			Assert.True(reading.Load().IsSuccess);
			m_Db.Track(reading);
			Assert.Equal(112, reading.Reading);
			Assert.Equal(new System.DateTime(2026, 1, 6), reading.ReadingDate);
		}

		[Fact]
		public void DetailIsTheAssetInTheComponentOfItsType()
		{
			AssetType type = new AssetType { Description = m_Db.Prefix + "Vehicles", ComponentMoniker = "Welririx.AssetManagement.Fleet.Vehicle" };
			((IAssetTypeBase)type).AssetType = 8000 + new System.Random().Next(999);
			m_Db.Add(type);
			Asset asset = new Asset { ID = m_Db.Prefix + "T" };
			asset.AssetType = type;
			m_Db.Add(asset);
			// The detail row shares the asset's key, which is how Detail finds it.
			m_Db.Add(new Vehicle { AssetKey = asset.AssetKey, ID = asset.ID, TotalUsage = 50 });

			Asset read = new Asset { AssetKey = asset.AssetKey };
			Assert.True(read.LoadByKey().IsSuccess);
			Assert.Equal(50.0, read.Detail.GetProperty<double>("TotalUsage"));
			Assert.IsType<Vehicle>(read.Detail.Component);
		}
	}
}
