/*
 * Maintains promise records with the standard record actions. The promise checker also uses this
 * graph to save its results. Event handlers keep RefNbr consistent with the type and customer, and
 * lock closed promises.
 */
using System;
using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
    public class TALNEMEXPromiseEntry : PXGraph<TALNEMEXPromiseEntry, TALNEMEXPromises>
    {
        public PXSelect<TALNEMEXPromises> Promises;

        public PXSetup<TALNEMEXSetup> SetupRecord;

        public TALNEMEXPromiseEntry()
        {
            var s = this.SetupRecord.Current;
        }

        protected virtual void _(Events.RowSelected<TALNEMEXPromises> args)
        {
            var row = args.Row;
            if (row == null)
                return;

            PXUIFieldAttribute.SetEnabled<TALNEMEXPromises.refNbr>(args.Cache, row, row.Type == "PI");

            // The Allow flags belong to the view, not the row, so both branches must set them;
            // otherwise a closed row would leave the next open row read-only.
            if (row.Status == "Closed")
            {
                Promises.AllowUpdate = false;
                Promises.AllowDelete = false;
            }
            else
            {
                Promises.AllowUpdate = true;
                Promises.AllowDelete = true;
            }
        }

        protected virtual void _(Events.FieldUpdated<TALNEMEXPromises.type> args)
        {
            var row = (TALNEMEXPromises)args.Row;
            if (row == null)
                return;

            // Switching to PM clears RefNbr, since the checker counts all of the customer's
            // payments for PM and ignores the reference.
            if ((string)args.NewValue == "PM")
            {
                this.Promises.Cache.SetValue<TALNEMEXPromises.refNbr>(row,"");
            }
        }

        protected virtual void _(Events.FieldUpdated<TALNEMEXPromises.customerID> args)
        {
            var row = (TALNEMEXPromises)args.Row;
            if (row == null)
                return;
            //reset refNbr
            if (row.CustomerID != (int?)args.OldValue)
            {
                this.Promises.Cache.SetValue<TALNEMEXPromises.refNbr>(row,"");
            }
        }

        /// <summary>
        /// Returns the given user when that user is a collector assigned to the customer. Otherwise
        /// it returns the user of the first assignment found for the customer, or null when the
        /// customer has none. No sort order is set.
        /// </summary>
        public Guid? GetCollectorFromUser(Guid? user, int? customerid)
        {
           TALNEMEXCollectors userIsCollector = PXSelect<TALNEMEXCollectors,
                Where<TALNEMEXCollectors.userID,
                    Equal<@P.AsGuid>>>
                .Select(this, user);
           if (userIsCollector != null)
                {
                // Seee is specific collector is assigned
                TALNEMEXCollectorCustomer customerAssigned = PXSelect<TALNEMEXCollectorCustomer,
                    Where<TALNEMEXCollectorCustomer.userID,
                    Equal<@P.AsGuid>,
                    And<TALNEMEXCollectorCustomer.customerID,
                    Equal<@P.AsInt>>>>
                    .Select(this, user, customerid);

                if (customerAssigned != null)
                    return user;
                }

            var firstAssignment = PXSelect<TALNEMEXCollectorCustomer,
                Where<TALNEMEXCollectorCustomer.customerID,
                    Equal<@P.AsInt>>>
                .Select(this, customerid).TopFirst;

            if (firstAssignment != null) 
                return firstAssignment.UserID;
            else
                return null;
        }
    }
}
