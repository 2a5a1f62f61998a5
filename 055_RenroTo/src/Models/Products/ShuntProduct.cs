/*
 * Models a shunt product that keeps a list of pipe connection records, each linking a connection
 * ID to function and sub-item IDs plus a DN size. On creation it seeds four default records if
 * none are stored. On read it first loads dimensions from model parameters, and on save it first
 * pushes dimensions into them. In both cases it then copies each connection port's DN into the
 * record with the same connection ID before the base processing runs.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
namespace RenroTo.Models.Products
{
	public class ShuntProduct : Product
	{
		public override void HandleExcludeApplication(string exclude = "")
		{
			// Only an empty exclude is replaced by a default chosen from IsLodOnly; any other
			// value passes through.
			if (exclude.Equals(string.Empty))
			{
				if (base.IsLodOnly)
				{
					base.HandleExcludeApplication("MC182,MRV182");
					return;
				}
				base.HandleExcludeApplication("MRV182,MC151");
				return;
			}
			else
			{
				base.HandleExcludeApplication(exclude);
			}
		}
		public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
		{
			// Dimensions are restored from model parameters before the DN update, since that
			// update queries ports using current dimensions.
			base.UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
			this.UpdateDNForPipeConnectionInfo();
			base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
		}
		public override void ProductUpdateBeforeSave(bool updateVersion = true)
		{
			this.UpdateQmodelParamsFromDimensions();
			this.UpdateDNForPipeConnectionInfo();
			base.ProductUpdateBeforeSave(updateVersion);
		}
		public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
		{
			// Records are seeded only when none are stored, so existing connection data is kept;
			// connections 301 and 302 share sub-item 101, and 303 and 304 share sub-item 201.
			if (base.Attributes["qpdPipeConnectionInfo"].GetValue<object[]>() == null)
			{
				QpdPipeConnectionInfo qpdPipeConnectionInfo = new QpdPipeConnectionInfo
				{
					connId = 301,
					functionId = 10,
					subItemId = 101
				};
				QpdPipeConnectionInfo qpdPipeConnectionInfo2 = new QpdPipeConnectionInfo
				{
					connId = 302,
					functionId = 11,
					subItemId = 101
				};
				QpdPipeConnectionInfo qpdPipeConnectionInfo3 = new QpdPipeConnectionInfo
				{
					connId = 303,
					functionId = 20,
					subItemId = 201
				};
				QpdPipeConnectionInfo qpdPipeConnectionInfo4 = new QpdPipeConnectionInfo
				{
					connId = 304,
					functionId = 21,
					subItemId = 201
				};
				object[] value = new object[]
				{
					qpdPipeConnectionInfo,
					qpdPipeConnectionInfo2,
					qpdPipeConnectionInfo3,
					qpdPipeConnectionInfo4
				};
				ProductAttribute productAttribute = new ProductAttribute();
				productAttribute.SetValue<object[]>(value);
				base.SetAttribute<object[]>(new ao<short>(1695).GetName<ao<short>>(), productAttribute);
			}
		}
		/// <summary>
		/// Returns without change when Dimensions is null or no record array is stored.
		/// </summary>
		public void UpdateDNForPipeConnectionInfo()
		{
			if (this.Dimensions == null)
			{
				return;
			}
			ProductAttribute attribute;
			base.TryGetAttribute(new ao<short>(1695).GetName<ao<short>>(), out attribute);
			System.Collections.Generic.List<QpdPipeConnectionInfo> list = new System.Collections.Generic.List<QpdPipeConnectionInfo>();
			object[] value = attribute.GetValue<object[]>();
			if (value != null)
			{
				foreach (object item in value)
				{
					// Elements that are not QpdPipeConnectionInfo become null entries in the list.
					list.Add(item as QpdPipeConnectionInfo);
				}
				Qdraw.CQmdConnectionPort[] connectionPortsWithCurrentDimensions = base.GetConnectionPortsWithCurrentDimensions();
				if (connectionPortsWithCurrentDimensions != null)
				{
					Qdraw.CQmdConnectionPort[] array = connectionPortsWithCurrentDimensions;
					for (int i = 0; i < array.Length; i++)
					{
						Qdraw.CQmdConnectionPort cQmdConnectionPort = array[i];
						short num = 0;
						short dn = 0;
						short num2 = 0;
						// Of the three sizes returned, only the second is used, as the DN.
						cQmdConnectionPort.getConnectionSize(ref num, ref dn, ref num2);
						foreach (QpdPipeConnectionInfo qpdPipeConnectionInfo in list)
						{
							// Each record whose connId equals the port's ID takes that DN; e.g. a
							// port 303 reporting 25 sets dn to 25 on record 303, while records
							// without a matching port keep their previous DN.
							if (qpdPipeConnectionInfo.connId == cQmdConnectionPort.connectionId())
							{
								qpdPipeConnectionInfo.dn = dn;
							}
						}
					}
					// An empty record list is not written back.
					if (list.Count <= 0)
					{
						return;
					}
					ProductAttribute connectionInfoAttribute = attribute;
					object[] value2 = list.ToArray();
					connectionInfoAttribute.SetValue<object[]>(value2);
					base.SetAttribute<object[]>(new ao<short>(1695).GetName<ao<short>>(), attribute);
					return;
				}
				else
				{
					// Without ports a fatal error is reported and the stored records stay
					// unchanged.
					ErrorHandler errorHandler = new ErrorHandler();
					errorHandler.AddFatalError(new PException("Connection ports not found"));
				}
			}
		}
		/// <summary>
		/// Always clones as ShuntProduct, whatever cloneClassID is.
		/// </summary>
		public override Product Clone<T>(System.Collections.Generic.Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, System.Collections.Generic.List<Dataset> selectedDatasets = null)
		{
			return base.Clone<ShuntProduct>(selectedAttributes, cloneClassID, selectedDatasets);
		}
	}
}
