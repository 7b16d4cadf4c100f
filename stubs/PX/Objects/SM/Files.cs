// Stand-in for the ERP host: stored files (name, versions and bytes in the in-memory database). Not the host's code.
using System;
using PX.Data;

namespace PX.SM
{
	/// <summary>What SaveFile does when a file of the same name exists.</summary>
	public enum FileExistsAction
	{
		ThrowException,
		CreateVersion
	}

	/// <summary>A file to save: its name and bytes; UID is set once it is saved.</summary>
	public class FileInfo
	{
		public FileInfo(string name, string comment, byte[] binData)
		{
			Name = name;
			BinData = binData;
		}

		public Guid? UID { get; set; }
		public string Name { get; }
		public byte[] BinData { get; }
	}

	[Serializable]
	[PXCacheName("File")]
	public class UploadFile : IBqlTable
	{
		#region FileID
		public abstract class fileID : PX.Data.BQL.BqlGuid.Field<fileID> { }
		[PXDBGuid(true, IsKey = true)]
		public virtual Guid? FileID { get; set; }
		#endregion
		#region Name
		public abstract class name : PX.Data.BQL.BqlString.Field<name> { }
		[PXDBString(255, IsUnicode = true)]
		[PXDefault]
		[PXUIField(DisplayName = "File Name")]
		public virtual string Name { get; set; }
		#endregion
		#region LastRevisionID
		[PXDBInt]
		[PXUIField(DisplayName = "Version")]
		public virtual int? LastRevisionID { get; set; }
		#endregion
	}

	/// <summary>One version of a file with its bytes.</summary>
	[Serializable]
	[PXCacheName("File Version")]
	public class UploadFileRevision : IBqlTable
	{
		#region FileID
		public abstract class fileID : PX.Data.BQL.BqlGuid.Field<fileID> { }
		[PXDBGuid(false, IsKey = true)]
		public virtual Guid? FileID { get; set; }
		#endregion
		#region FileRevisionID
		public abstract class fileRevisionID : PX.Data.BQL.BqlInt.Field<fileRevisionID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? FileRevisionID { get; set; }
		#endregion
		#region Size
		[PXDBInt]
		[PXUIField(DisplayName = "Size")]
		public virtual int? Size { get; set; }
		#endregion
		#region Data
		[PXDBBinary]
		public virtual byte[] Data { get; set; }
		#endregion
	}

	/// <summary>Saves files. A file of an existing name gets a new version under the same file ID.</summary>
	public class UploadFileMaintenance : PXGraph<UploadFileMaintenance>
	{
		public PXSelect<UploadFile> Files;
		public PXSelect<UploadFileRevision> Revisions;

		public bool SaveFile(FileInfo file, FileExistsAction existsAction)
		{
			UploadFile head = PXSelect<UploadFile, Where<UploadFile.name, Equal<Required<UploadFile.name>>>>.Select(this, file.Name);
			if (head != null && existsAction != FileExistsAction.CreateVersion)
				throw new PXException("The file {0} already exists.", file.Name);
			if (head == null)
			{
				head = Files.Insert(new UploadFile { FileID = file.UID, Name = file.Name, LastRevisionID = 1 });
			}
			else
			{
				head.LastRevisionID = (head.LastRevisionID ?? 0) + 1;
				head = Files.Update(head);
			}
			Revisions.Insert(new UploadFileRevision
			{
				FileID = head.FileID,
				FileRevisionID = head.LastRevisionID,
				Size = file.BinData?.Length ?? 0,
				Data = file.BinData
			});
			Persist();
			file.UID = head.FileID;
			return true;
		}
	}
}
