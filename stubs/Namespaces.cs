// Namespaces of the framework and the other modules that the module imports and uses nothing
// from; a namespace exists only where a type is declared in it.
namespace ServerControls { internal class Namespace { } }
namespace Welririx.Core.AccessControl { internal class Namespace { } }
namespace Welririx.Core.ComponentRepository { internal class Namespace { } }
namespace Welririx.Core.Exceptions { internal class Namespace { } }
namespace Welririx.Core.Security { internal class Namespace { } }
namespace Welririx.Core.Session { internal class Namespace { } }
namespace Welririx.Core.UserActions { internal class Namespace { } }
namespace Welririx.Resources { internal class Namespace { } }
namespace Welririx.Models { internal class Namespace { } }
namespace Welririx.Asset.Business { internal class Namespace { } }
namespace Welririx.Asset.Models { internal class Namespace { } }
namespace Welririx.Vehicle.Business { internal class Namespace { } }
namespace Welririx.Inventory.BusinessRules { internal class Namespace { } }
