using Alvinix.CM;

namespace Collections.Common
{
    /// <summary>
    /// Activity classes; the values are those of TALNEMEXActivityClass.
    /// </summary>
    public enum TALNEMEXActClass
    {
        Tasks = TALNEMEXActivityClass.CollectionsTask,
        Calls = TALNEMEXActivityClass.CollectionsPhone,
        Activities = TALNEMEXActivityClass.CollectionsActivity,
        Emails = TALNEMEXActivityClass.CollectionsEmail,
        Faxes = TALNEMEXActivityClass.CollectionsFax
    }

    /// <summary>
    /// Phone type codes of the PhoneTypes list shown on TALNEMEXCustomerInfo.
    /// </summary>
    public static class TALNEMEXPhoneType
    {
        public const string Business = "B1";
        public const string Cell = "C";
        public const string Home = "H1";
        public const string BusinessFax = "BF";
    }

    /// <summary>
    /// Customer level codes of the CWCMPCustomerLevel list.
    /// </summary>
    public static class TALNEMEXCustLevel
    {
        public const string Parent = CWCMPCustomerLevel.Parent;
        public const string Child = CWCMPCustomerLevel.Child;
        public const string None = CWCMPCustomerLevel.None;
    }
}
