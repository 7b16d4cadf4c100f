/*
 * Attribute that limits a string field to the codes P and C, labelled "Parent" and "Current
 * Customer", with BQL constants for each code.
 */
using PX.Data;
using PX.Data.BQL;

namespace Alvinix.CM
{
    public class TALNEMEXParentChildContactType : PXStringListAttribute
    {
        public const string Parent = "P";
        public const string Child = "C";
        public TALNEMEXParentChildContactType() : base(
            new string[] { Parent, Child },
            new string[] { "Parent", "Current Customer" })
        { }

        public class parent : BqlString.Constant<parent>
        {
            public parent() : base(Parent) { }
        }

        public class child : BqlString.Constant<child>
        {
            public child() : base(Child) { }
        }
    }
}
