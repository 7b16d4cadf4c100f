using System;
using PX.Data;

namespace CollectionsManagement.Tests
{
	/// <summary>Each test starts on an empty database, signed in as one user on a fixed business date.</summary>
	public abstract class TestBase
	{
		protected static readonly Guid UserID = Guid.NewGuid();

		protected TestBase()
		{
			PXHost.Reset();
			PXHost.Accessinfo.ScreenID = null;
			PXHost.Accessinfo.UserID = UserID;
			PXHost.Accessinfo.UserName = "admin";
			PXHost.Accessinfo.BusinessDate = new DateTime(2025, 3, 14);
		}
	}
}
