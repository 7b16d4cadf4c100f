/*
 * Maintains reason code records through one view with save and cancel actions.
 */
using PX.Data;

namespace Alvinix.CM
{
    public class TALNEMEXReasonCodeEntry : PXGraph<TALNEMEXReasonCodeEntry>
    {
        public PXSelect<TALNEMEXReasonCodes> ReasonCodes;
        public PXSave<TALNEMEXReasonCodes> Save;
        public PXCancel<TALNEMEXReasonCodes> Cancel;
    }
}
