// Stand-in for the framework's events and page commands (Welririx.UI.Web.Events): the callbacks
// that a closing child applet calls, and the commands an applet sends to its page.
namespace Welririx.UI.Web.Events
{
	using Welririx.Core;

	public delegate Result EventDelegate(object[] args);

	/// <summary>
	/// A method of an applet, named by the applet's class and the method's name.
	/// </summary>
	public class VisualDelegate
	{
		public readonly object Target;
		public readonly string AppletClassName;
		public readonly string MethodName;

		public VisualDelegate(object target, string appletClassName, string methodName)
		{
			Target = target;
			AppletClassName = appletClassName;
			MethodName = methodName;
		}
	}

	public class CmdSetInternalButtonDisabled
	{
		public readonly string ButtonId;
		public readonly bool Disabled;

		public CmdSetInternalButtonDisabled(string buttonId, bool disabled)
		{
			ButtonId = buttonId;
			Disabled = disabled;
		}

		public override string ToString()
		{
			return "SetInternalButtonDisabled " + ButtonId + " " + Disabled;
		}
	}

	public class CmdSetValidationMsg
	{
		public readonly string ControlId;
		public readonly string Message;

		public CmdSetValidationMsg(string controlId, string message)
		{
			ControlId = controlId;
			Message = message;
		}

		public override string ToString()
		{
			return "SetValidationMsg " + ControlId + ": " + Message;
		}
	}

	public class CmdUpdateRecordSuccess
	{
		public override string ToString()
		{
			return "UpdateRecordSuccess";
		}
	}

	public class CmdShowMessageBox
	{
		public enum MessageBoxType { Warning }
	}
}
