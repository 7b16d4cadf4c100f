/*
 * Attribute that limits a string field to three owner-assignment codes, each with a display label.
 * The nested BQL constant classes let queries compare a field against each code.
 */
using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
    public class TALNEMEXOwnerAssignCd : PXStringListAttribute
    {
        /// <summary>
        /// The collections plugin writes this value into any owner-assignment field of a plan that
        /// is still unset.
        /// </summary>
        public const string RunAsUser = "RAU";
        public const string DefaultCollector = "DEFT";
        public const string SpecificCollector = "COLL";
        public TALNEMEXOwnerAssignCd() : base(
            new string[] { RunAsUser, DefaultCollector, SpecificCollector },
            new string[] { "Run As User", "Default Collector", "Specific Collector" })
        { }

        public class runAsUser : BqlString.Constant<runAsUser>
        {
            public runAsUser() : base(RunAsUser) { }
        }

        public class defaultCollector : BqlString.Constant<defaultCollector>
        {
            public defaultCollector() : base(DefaultCollector) { }
        }

        public class specificCollector : BqlString.Constant<specificCollector>
        {
            public specificCollector() : base(SpecificCollector) { }
        }
    }
}
