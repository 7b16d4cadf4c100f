// Stand-in for the ERP host: host namespaces the add-on imports without using a type of them. Not the host's code.
namespace PX.Objects.AR.MigrationMode { internal static class NamespaceMarker { } }
namespace PX.Objects.CA { internal static class NamespaceMarker { } }
namespace PX.Objects.CM { internal static class NamespaceMarker { } }
namespace PX.Objects.CM.Extensions { internal static class NamespaceMarker { } }
namespace PX.Objects.CR.Extensions { internal static class NamespaceMarker { } }
namespace PX.Objects.CR.MassProcess { internal static class NamespaceMarker { } }
namespace PX.Objects.CT { internal static class NamespaceMarker { } }
namespace PX.Objects.FA { internal static class NamespaceMarker { } }
namespace PX.Objects.GL.FinPeriods { internal static class NamespaceMarker { } }
namespace PX.Objects.IN { internal static class NamespaceMarker { } }
namespace PX.TM { internal static class NamespaceMarker { } }
