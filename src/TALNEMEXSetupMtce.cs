/*
 * Edits the collections setup record with save and cancel, and checks that aging buckets 2 to 4
 * are each greater than the bucket before them.
 */
using PX.Data;


namespace Alvinix.CM
{
    public class TALNEMEXSetupMtce : PXGraph<TALNEMEXSetupMtce>
    {        
        public PXSave<TALNEMEXSetup> Save;
        public PXCancel<TALNEMEXSetup> Cancel;
        public PXSelect<TALNEMEXSetup> SetupRecord;

        public virtual void TALNEMEXSetup_Aging2_FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
        {
            if (e.Row == null)
                return;

            TALNEMEXSetup talnemexSetupRow = (TALNEMEXSetup)e.Row;
            // A cleared field (null) compares false and passes, like a null prior bucket.
            int? aging2Value = (int?)e.NewValue;
            int? aging1Value = talnemexSetupRow.Aging1;

            // Zero always passes. With Aging1 at 30, entering 30 for Aging2 fails, while 45 or 0
            // passes.
            if (aging2Value <= aging1Value && aging2Value != 0)
                throw new PXSetPropertyException("Aging Buckets must have value greater than prior bucket.");
        }

        public virtual void TALNEMEXSetup_Aging3_FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
        {
            if (e.Row == null)
                return;

            TALNEMEXSetup talnemexSetupRow = (TALNEMEXSetup)e.Row;
            int? aging3Value = (int?)e.NewValue;
            // Each handler compares only the edited field with the one before it, so changing
            // Aging2 does not re-check the value already in Aging3.
            int? aging2Value = talnemexSetupRow.Aging2;

            if (aging3Value <= aging2Value && aging3Value != 0)
                throw new PXSetPropertyException("Aging Buckets must have value greater than prior bucket.");
        }

        public virtual void TALNEMEXSetup_Aging4_FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
        {
            if (e.Row == null)
                return;

            TALNEMEXSetup talnemexSetupRow = (TALNEMEXSetup)e.Row;
            int? aging4Value = (int?)e.NewValue;
            int? aging3Value = talnemexSetupRow.Aging3;

            // The same rule applies as for the earlier buckets: Aging4 must be greater than Aging3
            // unless it is 0.
            if (aging4Value <= aging3Value && aging4Value != 0)
                throw new PXSetPropertyException("Aging Buckets must have value greater than prior bucket.");
        }
    }
}
