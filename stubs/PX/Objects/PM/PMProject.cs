// Stand-in for the ERP host: projects (only what the add-on reads). Not the host's code.
using System;
using PX.Data;

namespace PX.Objects.PM
{
	[Serializable]
	[PXCacheName("Project")]
	public class PMProject : IBqlTable
	{
		#region ContractID
		public abstract class contractID : PX.Data.BQL.BqlInt.Field<contractID> { }
		[PXDBIdentity]
		public virtual int? ContractID { get; set; }
		#endregion
		#region ContractCD
		public abstract class contractCD : PX.Data.BQL.BqlString.Field<contractCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Project ID")]
		public virtual string ContractCD { get; set; }
		#endregion
		#region IsActive
		public abstract class isActive : PX.Data.BQL.BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
		#region VisibleInAR
		public abstract class visibleInAR : PX.Data.BQL.BqlBool.Field<visibleInAR> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Visible in AR")]
		public virtual bool? VisibleInAR { get; set; }
		#endregion
	}

	/// <summary>A project ID field (an int holding PMProject.ContractID).</summary>
	public class ProjectBaseAttribute : PXDBIntAttribute
	{
		/// <summary>
		/// Enabled is only stored in this stub and the field is a plain int with no project
		/// selector, unlike the host's project field attribute.
		/// </summary>
		public bool Enabled { get; set; } = true;
	}
}
