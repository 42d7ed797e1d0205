using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.Core;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>Asset types, asset IDs, equipment usage and asset group lists.</summary>
	public class AssetTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public AssetTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		[Fact]
		public void FormattedIdShowsTheSecondId()
		{
			Asset asset = new Asset { ID = "MH-1" };
			Assert.Equal("MH-1", asset.GetFormattedAssetID());
			asset.ID2 = "B";
			Assert.Equal("MH-1 / B", asset.GetFormattedAssetID());
		}

		[Fact]
		public void InspectionMonikersComeFromTheAssetTypeRow()
		{
			AssetType type = new AssetType { Description = m_Db.Prefix, InspectionMoniker = "Welririx.AssetManagement.AssetInspection" };
			((IAssetTypeBase)type).AssetType = 9000 + new System.Random().Next(999);
			m_Db.Add(type);
			int code = ((IAssetTypeBase)type).AssetType;
			Assert.Equal("Welririx.AssetManagement.AssetInspection", BaseClassUtil.GetAssetInspectionTableMoniker(code, "S"));
			Assert.Equal("Welririx.AssetManagement.AssetInspectionCollection", BaseClassUtil.GetAssetInspectionTableMoniker(code, "C"));
			Assert.Null(BaseClassUtil.GetAssetInspectionTypeTableMoniker(code, "S"));
			Assert.Equal("Water", BaseClassUtil.GetProductFamilyFromTable("WaterMain"));
			Assert.Null(BaseClassUtil.GetProductFamilyFromTable("NoSuchAsset"));
		}

		[Fact]
		public void EquipmentUpdateRecordsAReadingOnlyWhenUsageChanged()
		{
			Vehicle v = m_Db.Add(new Vehicle { ID = m_Db.Prefix + "V", TotalUsage = 100 });
			Vehicle read = new Vehicle { AssetKey = v.AssetKey };
			Assert.True(read.LoadByKey().IsSuccess);
			Assert.True(read.Update(new System.DateTime(2026, 1, 5)).IsSuccess);
			UsageReading reading = new UsageReading();
			reading.Asset.AssetKey = v.AssetKey;
			Assert.True(reading.Load().IsNoDataFound);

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
			m_Db.Add(new Vehicle { AssetKey = asset.AssetKey, ID = asset.ID, TotalUsage = 50 });

			Asset read = new Asset { AssetKey = asset.AssetKey };
			Assert.True(read.LoadByKey().IsSuccess);
			Assert.Equal(50.0, read.Detail.GetProperty<double>("TotalUsage"));
			Assert.IsType<Vehicle>(read.Detail.Component);
		}

		[Fact]
		public void AssetListFindsAndRemovesByItemOrAssetKey()
		{
			AssetGroupItemCollection list = new AssetGroupItemCollection();
			AssetGroupItem first = new AssetGroupItem { GroupItemKey = 7 };
			first.Asset.AssetKey = 70;
			AssetGroupItem second = new AssetGroupItem { GroupItemKey = 8 };
			second.Asset.AssetKey = 80;
			list.Add(first);
			list.Add(second);

			Welririx.Core.Business.IComponent found;
			Assert.True(((IAssetGroupItemCollection)list).FindByKey(80, out found).IsSuccess);
			Assert.Same(second, found);
			Assert.True(list.RemoveByKey(7).IsSuccess);
			Assert.True(list.RemoveByKey(7).IsNoDataFound);
			Assert.True(list.RemoveByKey(80).IsSuccess);
			Assert.Equal(0, list.Count);
		}
	}
}
