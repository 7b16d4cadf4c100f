/*
 * Maintains collector records and their customer links; the link view shows only rows whose user
 * ID equals the current collector's, so changing Current changes which links appear.
 */
using Alvinix.Utilities.Licensing.Acumatica;
using PX.Data;

namespace Alvinix.CM
{
    /// <summary>
    /// Used for Collector Maintenance
    /// </summary>
    public class TALNEMEXCollectorMaint : PXGraph<TALNEMEXCollectorMaint, TALNEMEXCollectors>
    {
        #region Selects
        public PXSelect<TALNEMEXCollectors> Collectors;
        [PXImport(typeof(TALNEMEXCollectors))]
        public PXSelect<TALNEMEXCollectorCustomer, Where<TALNEMEXCollectorCustomer.userID, Equal<Current<TALNEMEXCollectors.userID>>>> CollectorCustomers;
        #endregion
    }
}
