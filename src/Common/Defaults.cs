/*
 * Constant IDs for the two numbering sequences, and DefaultInvoice.
 */
namespace Alvinix.CM.Common
{
    public static class Defaults
    {
        public const string CollectionPlanSeq = "COLLECTION";
        public const string PromiseSeq = "PROMISE";
        public const string DefaultInvoice = "AR610500";
    }
}
