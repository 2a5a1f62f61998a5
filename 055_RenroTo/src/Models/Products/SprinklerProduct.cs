/*
 * Handles sprinklers. After a read it updates dimensions and rebuilds a fixed two-entry
 * installation list. On creation it writes installation codes derived from model connection points
 * into the InstallationDef attribute. Before saving it updates Qmodel parameters and writes one
 * connection size into the connection-ports attribute.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;
using Qdraw;
using System;
using System.Collections.Generic;
using System.Linq;
using DataContracts.QAA;
using eaid = DataContracts.QAA;

namespace RenroTo.Models.Products
{
    public class SprinklerProduct : Product
    { 
        /// <summary>
        /// Null until ProductUpdateAfterRead runs, and replaced with a new list on each call.
        /// </summary>
        public List<InstallationDef> InstallationDefList { get; set; }

        public override void ProductUpdateAfterRead(uint classId, QbaseHandlers.QbaseController qbaseController,
             bool isCreateMissingQmodelParams = true)
        {
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);
            // The list always holds exactly two entries, Ceiling/Up and Wall/Back, whatever the
            // model contains.
            InstallationDefList = new List<InstallationDef>();
            var tempInstallationDef = new InstallationDef
            {
                Location = "Ceiling",

                DuctDirection = "Up"
            };
            InstallationDefList.Add(tempInstallationDef);

            tempInstallationDef = new InstallationDef
            {
                Location = "Wall",

                DuctDirection = "Back"
            };


            InstallationDefList.Add(tempInstallationDef);

            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate,
            QbaseHandlers.QbaseController qbaseController)
        {
            // The iterator never returns null, so only the empty case returns early. Count()
            // enumerates the sequence and SetInstallationDefinitions enumerates it again, so the
            // connection points are fetched twice.
            var modelsAllowedInstallations = GetModelsAllowedInstallations();
            if (modelsAllowedInstallations == null || modelsAllowedInstallations.Count() == 0) return;

            SetInstallationDefinitions(modelsAllowedInstallations);
        }

        /// <summary>
        /// A lazy iterator that yields one code per connection point with id 111, 112 or 113; other
        /// ids yield nothing. A null from GetConnectionPointsFromModel becomes an empty array. For
        /// example, points with ids 113 then 111 yield "FD", "CU".
        /// </summary>
        public IEnumerable<string> GetModelsAllowedInstallations()
        {
            //get all connections Points which are related to installation
            var connectionPoints = GetConnectionPointsFromModel(111, 113) ?? new CQmdConnectionPoint[0];

            //Create list of models which connections point to there
            foreach (var in_connection in connectionPoints)
            {
                switch (in_connection.connectionId())
                {
                    case 111:
                        yield return "CU";
                        break;
                    case 112:
                        yield return "WB";
                        break;
                    case 113:
                        yield return "FD";
                        break;
                }
            }
        }

        public void SetInstallationDefinitions(IEnumerable<string> defs)
        {
            // The codes are joined with commas, for example "CU,FD". An empty sequence would give
            // an empty string.
            var strDefs = string.Join(",", defs);
            Attributes["InstallationDef"].SetValue<string>(strDefs);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // Qmodel parameters are updated first, then the port size attribute, and the base save
            // handling runs last.
            UpdateQmodelParamsFromDimensions();
            UpdateDForDiameter();
            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            if(exclude.Equals(string.Empty))
            {
                if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC141,MRV141");
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<SprinklerProduct>(selectedAttributes, cloneClassID, selectedDatasets);

        }

        /// <summary>
        /// Reads the three sizes of port 481 and stores only the second as a one-element list. For
        /// example, sizes 50, 25, 0 give [25]. Nothing is written when the port or the attribute is
        /// missing.
        /// </summary>
        private void UpdateDForDiameter()
        {
            var connectionPort = GetConnectionPortsWithCurrentDimensions();
            if (connectionPort !=null)
            {
                var port = connectionPort.FirstOrDefault(cp => cp.connectionId() == 481);
                if (port != null)
                {
                    // The zero values are needed because ref arguments must be definitely assigned
                    // before the call.
                    short cs1 = 0, cs2 = 0, cs3 = 0;
                    port.getConnectionSize(ref cs1, ref cs2, ref cs3);
                    var diameterD = CommonUtils.GetName<Sac.Connections.CoolingCoilConnections, short>(eaid.Sac.Connections.CoolingCoilConnections.KC_CONNECTION_PORTS);
                    ProductAttribute productAttribute;
                    TryGetAttribute(diameterD, out productAttribute);
                    var list = new List<short> {cs2};

                    if (productAttribute != null)
                    {
                        productAttribute.SetValue(list);
                        this.SetAttribute<List<short>>(diameterD, productAttribute);
                    }
                }
            }
            else
            {
                // A null port collection is reported as a fatal error through a new ErrorHandler
                // instead of an exception.
                var errorHandler = new ErrorHandler();
                errorHandler.AddFatalError(new PException("Connection ports not found")); 
            }
        }
    }
}
