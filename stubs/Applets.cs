// Stand-in for the framework's web applets (Welririx.UI.Web): the base classes that the
// module's applets derive from, with their context, state, preferences, component list,
// control values, messages and views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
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
		public Hashtable ControlValues { get; internal set; } = new Hashtable();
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

		internal IEnumerable Components
		{
			get { return m_Components.Values; }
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
		internal VisualApplet Parent { get; set; }
		internal EventDelegate Callback { get; set; }

		string IVisualApplet.AppletID
		{
			get { return VContext.InstanceId; }
		}

		#region Template methods

		/// <summary>
		/// Puts the applet's components back as new ones are: no values, no children.
		/// </summary>
		protected internal virtual Result SetDefaultValues()
		{
			Result result = Result.Success;
			foreach (object component in CompList.Components)
			{
				if (component is Component) result += ((Component)component).Clear();
				else if (component is ComponentCollection) result += ((ComponentCollection)component).Clear();
			}
			return result;
		}

		protected internal virtual void CleanUpStateSettings()
		{
		}

		protected internal virtual string PageUrl
		{
			get { return null; }
		}

		/// <summary>
		/// Shows the applet: the applet opens its page, window or search page.
		/// </summary>
		public virtual Result InitView()
		{
			return Result.Success;
		}

		protected internal virtual Result InitialLoad()
		{
			return Result.Success;
		}

		/// <summary>
		/// Deletes the components of the grid's deleted rows, from the database and the collection.
		/// </summary>
		protected internal virtual Result DeleteGridRows(GridState gs)
		{
			Result result = Result.Success;
			ComponentCollection collection = GetComponentProperty(gs.Bind) as ComponentCollection;
			foreach (object key in gs.DeletedKeys)
			{
				Component component = gs.Component(key);
				if (component == null) continue;
				result += component.Delete();
				if (collection != null) collection.Remove(component);
			}
			gs.Refresh(true);
			return result;
		}

		/// <summary>
		/// Updates the components of the grid's edited rows.
		/// </summary>
		protected internal virtual Result UpdateGridRows(GridState gs)
		{
			Result result = Result.Success;
			foreach (GridState.GridRow row in gs.UpdatedRows)
			{
				row.Apply();
				result += ((Component)row.Component).Update();
			}
			gs.AcceptEdits();
			return result;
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
		/// The key of the control value for that id: the id itself, else the key that ends with it;
		/// null where the page posted no such value.
		/// </summary>
		public string GetDecoratedName(string id)
		{
			if (VContext.ControlValues.ContainsKey(id)) return id;
			return VContext.ControlValues.Keys.Cast<string>().FirstOrDefault(k => k.EndsWith(id));
		}

		private string KeyContaining(string idPart)
		{
			return VContext.ControlValues.Keys.Cast<string>().FirstOrDefault(k => k.Contains(idPart)) ?? idPart;
		}

		public object GetControlValue(string id)
		{
			return VContext.ControlValues[GetDecoratedName(id) ?? id];
		}

		/// <summary>
		/// Sets the control's value and, where the control is bound, its property.
		/// </summary>
		public Result SetControlValue(string id, object value)
		{
			Host.SetValue(this, GetDecoratedName(id) ?? Host.Key(Host.TopOf(this), id), value);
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
			Host.SetValue(this, KeyContaining(idPart), value);
			return Result.Success;
		}

		/// <summary>
		/// The control of the current page whose key is the id or ends with it.
		/// </summary>
		internal System.Web.UI.Control LiveControl(string id)
		{
			Frame frame = Host.TopOf(this);
			System.Web.UI.Control control;
			return frame != null && frame.Controls.TryGetValue(Host.Key(frame, id), out control) ? control : null;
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
			return Host.Bound(this, bindPath);
		}

		#endregion

		#region Views

		public string PagePath
		{
			get { return ""; }
		}

		public Page Page
		{
			get { return VContext.Page; }
		}

		/// <summary>
		/// The view holds no unsaved changes.
		/// </summary>
		public bool IsClean { get; set; }

		public Result SetViewPage(string url)
		{
			Host.Replace(this, url);
			return Result.Success;
		}

		public void SetViewTabTitle(string title)
		{
			VContext.Recorded.Add("title: " + title);
		}

		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			Host.Push(this, url, "modal", title);
			return Result.Success;
		}

		/// <summary>
		/// Closes the modal page, then calls the applet's method with the arguments.
		/// </summary>
		public Result CloseModalView(string callbackMethodName, params object[] args)
		{
			Host.CloseModal(this);
			Host.Later(this, () => (Result)Host.Invoke(this, callbackMethodName, args));
			return Result.Success;
		}

		/// <summary>
		/// Opens a child applet over this one; its results go to the callback when it closes.
		/// </summary>
		public Result CallChildApplet(string appletClassName, EventDelegate callback, params object[] args)
		{
			return Host.Begin(Host.Create(appletClassName, this, callback), args ?? new object[0]);
		}

		/// <summary>
		/// Sets a validation message on each required control of the page that is empty.
		/// </summary>
		public bool ValidatePageControls()
		{
			bool valid = true;
			Frame frame = Host.TopOf(this);
			foreach (KeyValuePair<string, System.Web.UI.Control> control in frame == null ? new Dictionary<string, System.Web.UI.Control>() : frame.Controls)
			{
				IFrameworkControl framework = (IFrameworkControl)control.Value;
				object value = VContext.ControlValues[control.Key];
				if (framework.Required && control.Value.Visible && (value == null || value.ToString().Trim().Length == 0))
				{
					SetValidationMessage(control.Key, "A value is required.");
					valid = false;
				}
			}
			return valid;
		}

		public Result EnableControl(string controlId, bool enabled)
		{
			System.Web.UI.WebControls.WebControl control = LiveControl(controlId) as System.Web.UI.WebControls.WebControl;
			if (control == null)
			{
				return Result.NoDataFound;
			}
			control.Enabled = enabled;
			return Result.Success;
		}

		public object FindControl(string id)
		{
			return LiveControl(id) ?? (Page == null ? null : Host.Find(Page, id));
		}

		public static object FindControlChild(Page page, string id)
		{
			return Host.Find(page, id);
		}

		public object GetByID(string id)
		{
			return FindControl(id);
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
		private string m_CompListId;

		/// <summary>
		/// Shows the record with that key.
		/// </summary>
		public virtual Result InitView(object key)
		{
			Result result = InitInfoViewer(key, null);
			return result.IsSuccess ? InitView() : result;
		}

		/// <summary>
		/// Another record is shown: the view, grids too, takes it anew after the click. (The
		/// framework's own list of records is not here: the key comes with the click.)
		/// </summary>
		public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Host.TopOf(this).Reload = true;
			return Result.Success;
		}

		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Host.TopOf(this).Reload = true;
			return Result.Success;
		}

		public Result OpenWindow(string url, int width, int height)
		{
			Host.Push(this, url, "window", null);
			return Result.Success;
		}

		/// <summary>
		/// Notes which component of the list holds the record shown.
		/// </summary>
		public Result InitInfoViewer(object key, string compListId)
		{
			m_CompListId = compListId;
			return Result.Success;
		}

		public void SetControlAttributeContaining(string idPart, string attribute, object value)
		{
			Frame frame = Host.TopOf(this);
			System.Web.UI.Control control = frame == null ? null : frame.Controls.Where(c => c.Key.Contains(idPart)).Select(c => c.Value).FirstOrDefault();
			if (control != null && attribute == "IsVisible")
			{
				control.Visible = (bool)value;
			}
		}

		/// <summary>
		/// Drops the edits: the record is loaded again.
		/// </summary>
		public Result DefaultClearRule()
		{
			Component component = m_CompListId == null ? null : CompList.GetByID(m_CompListId) as Component;
			return component == null ? Result.Success : component.LoadByKey();
		}

		/// <summary>
		/// Loads a view into the tab page that fired the rule; the key is the record the rule is for.
		/// </summary>
		public Result FillTab(string sourceId, string key, string ascxPath)
		{
			TabPage tab = LiveControl(sourceId ?? "") as TabPage;
			return tab == null ? Result.NoDataFound : tab.LoadContent(ascxPath);
		}
	}
}
