// Stand-in for the framework's web applets (Welririx.UI.Web): the base classes that the
// module's applets derive from, with their context, state, preferences, component list,
// control values, messages and views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	public enum PageValidationMode { None }

	public interface IVisualApplet
	{
		string AppletID { get; }
	}

	public class Moniker
	{
		public Moniker(string monikerName)
		{
			MonikerName = monikerName;
		}

		public string MonikerName { get; private set; }
	}

	/// <summary>
	/// What the host tells an applet about its view: its instance, its page, the page's control
	/// values (keyed by control id), the session; and what the applet showed the user.
	/// </summary>
	public class ViewContext
	{
		public string InstanceId { get; set; }
		public Moniker Moniker { get; set; }
		public Page Page { get; set; }
		public string SourceID { get; set; }
		public Hashtable ControlValues { get; } = new Hashtable();
		public Hashtable Session { get; set; } = new Hashtable();

		/// <summary>
		/// Message boxes, error boxes, validation messages and page commands, in order.
		/// </summary>
		public List<string> Recorded { get; set; } = new List<string>();
	}

	/// <summary>
	/// The business components of an applet, by id.
	/// </summary>
	public class ComponentList
	{
		private readonly Hashtable m_Components = new Hashtable();
		private readonly User m_User;

		public ComponentList(User user)
		{
			m_User = user;
		}

		public void Add(object component, string id)
		{
			m_Components[id] = component;
		}

		/// <summary>
		/// Creates the component of that class and adds it.
		/// </summary>
		public void Add(string componentClassName, string id)
		{
			m_Components[id] = ServerApplication.NewComponent(componentClassName, null, m_User);
		}

		public object GetByID(string id)
		{
			return m_Components[id];
		}

		public T GetById<T>(string id)
		{
			return (T)m_Components[id];
		}

		public void RemoveByID(string id)
		{
			m_Components.Remove(id);
		}

		public Result Clear()
		{
			m_Components.Clear();
			return Result.Success;
		}
	}

	public class VisualApplet : IVisualApplet
	{
		private readonly Hashtable m_State = new Hashtable();

		public VisualApplet()
		{
			CurrentUser = new User(Environment.UserName);
			CompList = new ComponentList(CurrentUser);
			VContext = new ViewContext { InstanceId = Guid.NewGuid().ToString("N"), Moniker = new Moniker(GetType().FullName) };
			Preferences = new Hashtable();
		}

		public User CurrentUser { get; set; }
		public ComponentList CompList { get; set; }
		public ViewContext VContext { get; set; }
		public IDictionary Preferences { get; set; }
		public PageValidationMode PageValidationMode { get; set; }

		string IVisualApplet.AppletID
		{
			get { return VContext.InstanceId; }
		}

		#region Template methods

		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		protected virtual void CleanUpStateSettings()
		{
		}

		protected virtual string PageUrl
		{
			get { throw new NotImplementedException(); }
		}

		public virtual Result InitView()
		{
			throw new NotImplementedException();
		}

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected virtual Result DeleteGridRows(GridState gs)
		{
			throw new NotImplementedException();
		}

		protected virtual Result UpdateGridRows(GridState gs)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region State

		public void SaveStateValue(string key, object value)
		{
			m_State[key] = value;
		}

		public object GetStateValue(string key)
		{
			return m_State[key];
		}

		public void ClearStateValue(string key)
		{
			m_State.Remove(key);
		}

		#endregion

		#region Control values

		/// <summary>
		/// The key of the control value for that id: the id itself, else the key that ends with it.
		/// </summary>
		public string GetDecoratedName(string id)
		{
			if (VContext.ControlValues.ContainsKey(id)) return id;
			return VContext.ControlValues.Keys.Cast<string>().FirstOrDefault(k => k.EndsWith(id)) ?? id;
		}

		private string KeyContaining(string idPart)
		{
			return VContext.ControlValues.Keys.Cast<string>().FirstOrDefault(k => k.Contains(idPart)) ?? idPart;
		}

		public object GetControlValue(string id)
		{
			return VContext.ControlValues[GetDecoratedName(id)];
		}

		public Result SetControlValue(string id, object value)
		{
			VContext.ControlValues[GetDecoratedName(id)] = value;
			return Result.Success;
		}

		public object GetControlValueContaining(string idPart)
		{
			return VContext.ControlValues[KeyContaining(idPart)];
		}

		public T GetControlValContaining<T>(string idPart)
		{
			return (T)GetControlValueContaining(idPart);
		}

		public Result SetControlValueContaining(string idPart, object value)
		{
			VContext.ControlValues[KeyContaining(idPart)] = value;
			return Result.Success;
		}

		#endregion

		#region Messages and strings

		public Result OpenMessageBox(string message)
		{
			VContext.Recorded.Add("message: " + message);
			return Result.Success;
		}

		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type)
		{
			VContext.Recorded.Add(type.ToString().ToLower() + ": " + message);
			return Result.Success;
		}

		public void OpenErrorBox(Exception e)
		{
			VContext.Recorded.Add("error: " + e.Message);
		}

		public void SetValidationMessage(string controlId, string message)
		{
			VContext.Recorded.Add("validation " + controlId + ": " + message);
		}

		public Result LoadLocalString(ref string text, string key)
		{
			return ServerApplication.Strings.LoadLocalString(ref text, this, key);
		}

		public string LoadLocalString(string key)
		{
			return ServerApplication.Strings.LoadLocalString(key, this);
		}

		#endregion

		#region Components

		public object NewComponent(string className)
		{
			return ServerApplication.NewComponent(className, null, CurrentUser);
		}

		/// <summary>
		/// The component of an interface IName is the class Name in the interface's namespace.
		/// </summary>
		public T NewComponent<T>()
		{
			return (T)NewComponent(typeof(T).Namespace + "." + typeof(T).Name.Substring(1));
		}

		/// <summary>
		/// Creates the component and adds it to the component list under that name.
		/// </summary>
		public T NewComponent<T>(string appletId, string name)
		{
			T component = NewComponent<T>();
			CompList.Add(component, name);
			return component;
		}

		public object GetComponentProperty(string bindPath)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region Views

		public string PagePath
		{
			get { throw new NotImplementedException(); }
		}

		public Page Page
		{
			get { return VContext.Page; }
		}

		public bool IsClean
		{
			set { throw new NotImplementedException(); }
		}

		public Result SetViewPage(string url)
		{
			throw new NotImplementedException();
		}

		public void SetViewTabTitle(string title)
		{
			throw new NotImplementedException();
		}

		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			throw new NotImplementedException();
		}

		public Result CloseModalView(string callbackMethodName, params object[] args)
		{
			throw new NotImplementedException();
		}

		public Result CallChildApplet(string appletClassName, EventDelegate callback, params object[] args)
		{
			throw new NotImplementedException();
		}

		public bool ValidatePageControls()
		{
			throw new NotImplementedException();
		}

		public Result EnableControl(string controlId, bool enabled)
		{
			throw new NotImplementedException();
		}

		public object FindControl(string id)
		{
			throw new NotImplementedException();
		}

		public static object FindControlChild(Page page, string id)
		{
			throw new NotImplementedException();
		}

		public object GetByID(string id)
		{
			throw new NotImplementedException();
		}

		#endregion
	}

	/// <summary>
	/// An applet that another applet opens over itself.
	/// </summary>
	public class ChildVisualApplet : VisualApplet
	{
	}

	/// <summary>
	/// An applet that shows one record in tabs, with next and previous buttons.
	/// </summary>
	public class InfoViewerApplet : VisualApplet
	{
		public virtual Result InitView(object key)
		{
			throw new NotImplementedException();
		}

		public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			throw new NotImplementedException();
		}

		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			throw new NotImplementedException();
		}

		public Result OpenWindow(string url, int width, int height)
		{
			throw new NotImplementedException();
		}

		public Result InitInfoViewer(object key, string compListId)
		{
			throw new NotImplementedException();
		}

		public void SetControlAttributeContaining(string idPart, string attribute, object value)
		{
			throw new NotImplementedException();
		}

		public Result DefaultClearRule()
		{
			throw new NotImplementedException();
		}

		public Result FillTab(string sourceId, string key, string ascxPath)
		{
			throw new NotImplementedException();
		}
	}
}
