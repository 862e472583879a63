// Stand-in for the application framework's web host (Welririx.UI.Web): it opens applets by class
// name, keeps the stack of views (an applet's page, the modal pages and windows over it, the
// child applets over their parents), runs each applet method inside a request for the current
// page (real System.Web pages built from the views' markup), binds page controls to component
// properties, and records what the user would see. The runner drives it through the commands of
// this class, from the application's own AppDomain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Hosting;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A view: an applet's page, or a modal page or window over it.
	/// </summary>
	internal class Frame
	{
		public VisualApplet Applet;
		public string Url;
		public string Kind;
		public string Title;
		public bool Loaded;
		public bool Rendered;
		public bool Reload;
		public string Html = "";
		public Hashtable Values = new Hashtable();
		public readonly Dictionary<string, System.Web.UI.Control> Controls = new Dictionary<string, System.Web.UI.Control>();
		public readonly Dictionary<string, string> Contents = new Dictionary<string, string>();
		public readonly Dictionary<string, object[]> States = new Dictionary<string, object[]>();
	}

	public class Host : MarshalByRefObject
	{
		internal static readonly List<Frame> Frames = new List<Frame>();
		internal static readonly List<string> Recorded = new List<string>();
		private static readonly Queue<KeyValuePair<VisualApplet, Func<Result>>> s_Queue = new Queue<KeyValuePair<VisualApplet, Func<Result>>>();
		private static readonly Hashtable s_Session = new Hashtable();
		private static readonly Dictionary<string, IDictionary> s_Preferences = new Dictionary<string, IDictionary>();
		private static readonly User s_User = new User(Environment.GetEnvironmentVariable("PARTCATALOG_USER") ?? "ADMIN");
		private static Func<Result> s_Action;

		/// <summary>
		/// The view being requested.
		/// </summary>
		internal static Frame Current { get; private set; }

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Starts the host over a site folder (the views at its root, the assemblies in its bin).
		/// </summary>
		public static Host Start(string siteDir)
		{
			return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", siteDir);
		}

		#region Commands

		/// <summary>
		/// Opens an applet as the application's menu does.
		/// </summary>
		public string Open(string className, object[] args)
		{
			return Command(() =>
			{
				Frames.Clear();
				s_Queue.Clear();
				VisualApplet applet = Create(className, null, null);
				return Begin(applet, args);
			});
		}

		/// <summary>
		/// Types into a control of the current view.
		/// </summary>
		public string Set(string control, string text)
		{
			return Command(() =>
			{
				Frame top = Top;
				string key = Key(top, control);
				top.Values[key] = top.Values[key] is bool ? (object)bool.Parse(text) : text;
				return Result.Success;
			});
		}

		/// <summary>
		/// Presses the button or link that fires an applet method.
		/// </summary>
		public string Click(string method, object[] args)
		{
			return Command(() =>
			{
				Frame top = Top;
				top.Applet.VContext.SourceID = top.Controls.Where(c => c.Value is IFrameworkControl && ((IFrameworkControl)c.Value).Method == method).Select(c => c.Key).FirstOrDefault();
				return Run(top, () => (Result)Invoke(top.Applet, method, args));
			});
		}

		public string Select(string grid, int[] rows)
		{
			return Command(() =>
			{
				GridState state = Grid(grid);
				List<GridState.GridRow> selected = rows.Select(r => state.Rows[r - 1]).ToList();
				state.SelectedRows.Clear();
				state.SelectedRows.AddRange(selected);
				return Result.Success;
			});
		}

		/// <summary>
		/// Edits a cell of a grid row; the framework then has the applet update the grid's rows.
		/// </summary>
		public string Edit(string grid, int row, string column, string text)
		{
			return Command(() =>
			{
				Frame top = Top;
				GridState state = Grid(grid);
				GridState.GridRow edited = state.Rows[row - 1];
				edited.Cells.Set(column, text);
				if (!state.UpdatedRows.Contains(edited)) state.UpdatedRows.Add(edited);
				string method = ((Controls.Grid)top.Controls[state.ID]).UpdateMethod;
				top.Applet.VContext.SourceID = state.ID;
				return Run(top, () => method == null ? top.Applet.UpdateGridRows(state) : (Result)Invoke(top.Applet, method, new object[0]));
			});
		}

		/// <summary>
		/// Deletes a grid row; the framework then has the applet delete the grid's rows.
		/// </summary>
		public string Delete(string grid, int row)
		{
			return Command(() =>
			{
				Frame top = Top;
				GridState state = Grid(grid);
				state.Delete(state.Rows[row - 1]);
				string method = ((Controls.Grid)top.Controls[state.ID]).DeleteMethod;
				return Run(top, () => method == null ? top.Applet.DeleteGridRows(state) : (Result)Invoke(top.Applet, method, new object[0]));
			});
		}

		/// <summary>
		/// Does what the close box of the window on top does: closes that window or modal page, or
		/// the applet whose last view it is, as when the applet closes itself with no results.
		/// </summary>
		public string CloseTop()
		{
			return Command(() => Top == null ? Result.Success : Close(Top.Applet, new object[0]));
		}

		/// <summary>
		/// The current view's control values and grid rows.
		/// </summary>
		public string Show()
		{
			StringBuilder text = new StringBuilder(View());
			Frame top = Top;
			if (top != null)
			{
				foreach (string key in top.Values.Keys.Cast<string>().OrderBy(k => k))
				{
					GridState grid = top.Values[key] as GridState;
					if (grid == null)
					{
						text.AppendLine("  " + key + " = " + top.Values[key]);
						continue;
					}
					text.AppendLine("  " + key + ": " + grid.Rows.Count + " rows");
					for (int i = 0; i < grid.Rows.Count; i++)
					{
						text.AppendLine("    " + (i + 1) + (grid.SelectedRows.Contains(grid.Rows[i]) ? "*" : "") + ": " + grid.Rows[i]);
					}
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// The current view's page, rendered anew.
		/// </summary>
		public string Html()
		{
			Frame top = Top;
			if (top == null) return "";
			Request(top, null);
			Recorded.Clear();
			return top.Html;
		}

		private string Command(Func<Result> command)
		{
			Recorded.Clear();
			Result result = Guard(command);
			Settle();
			string text = View() + string.Concat(Recorded.Select(r => r + Environment.NewLine));
			if (result != null && result.HasFailed) text += "result: " + result + Environment.NewLine;
			return text;
		}

		private static string View()
		{
			return "view: " + (Frames.Count == 0 ? "(none)" : string.Join(" > ", Frames.Select(f => (f.Kind == "page" ? f.Applet.GetType().Name + " " : f.Kind + " ")
				+ f.Url.TrimStart('/') + (f.Contents.ContainsKey(Welririx.Search.SearchApplet.LOOKUP) ? " [" + f.Contents[Welririx.Search.SearchApplet.LOOKUP].TrimStart('/') + "]" : "")))) + Environment.NewLine;
		}

		private static GridState Grid(string grid)
		{
			Frame top = Top;
			GridState state = top.Values[Key(top, grid)] as GridState;
			if (state == null) throw new ArgumentException("No grid " + grid + " on this view");
			return state;
		}

		#endregion

		#region Applets and views

		internal static Frame Top
		{
			get { return Frames.LastOrDefault(); }
		}

		internal static Frame TopOf(VisualApplet applet)
		{
			return Frames.LastOrDefault(f => f.Applet == applet);
		}

		internal static VisualApplet Create(string className, VisualApplet parent, EventDelegate callback)
		{
			Type type = ServerApplication.FindType(className);
			if (type == null) throw new ArgumentException("No applet " + className);
			VisualApplet applet = (VisualApplet)Activator.CreateInstance(type);
			applet.CurrentUser = s_User;
			applet.CompList = new ComponentList(s_User);
			applet.VContext = new ViewContext { InstanceId = Guid.NewGuid().ToString("N"), Moniker = new Moniker(type.FullName), Session = s_Session, Recorded = Recorded };
			if (!s_Preferences.ContainsKey(className)) s_Preferences[className] = new Hashtable();
			applet.Preferences = s_Preferences[className];
			applet.Parent = parent;
			applet.Callback = callback;
			return applet;
		}

		/// <summary>
		/// Sets the applet's defaults and calls the InitView that takes the arguments; an applet
		/// whose InitView opened no view shows nothing.
		/// </summary>
		internal static Result Begin(VisualApplet applet, object[] args)
		{
			Result result = applet.SetDefaultValues();
			return result + (Result)Invoke(applet, "InitView", args);
		}

		internal static Frame Push(VisualApplet applet, string url, string kind, string title)
		{
			Frame frame = new Frame { Applet = applet, Url = url, Kind = kind, Title = title };
			Frames.Add(frame);
			return frame;
		}

		/// <summary>
		/// Shows a new page as the applet's own page.
		/// </summary>
		internal static Frame Replace(VisualApplet applet, string url)
		{
			Frame old = Frames.FirstOrDefault(f => f.Applet == applet && f.Kind == "page");
			if (old == null) return Push(applet, url, "page", null);
			Frame frame = new Frame { Applet = applet, Url = url, Kind = "page" };
			Frames[Frames.IndexOf(old)] = frame;
			return frame;
		}

		/// <summary>
		/// Closes the applet's modal page or window on top, if it has one.
		/// </summary>
		internal static bool CloseModal(VisualApplet applet)
		{
			Frame top = TopOf(applet);
			if (top == null || top.Kind == "page" || Frames.Count(f => f.Applet == applet) == 1) return false;
			Frames.Remove(top);
			return true;
		}

		/// <summary>
		/// Closes an applet (its own modal page first, if one is open); a closed child hands the
		/// results to its parent's callback.
		/// </summary>
		internal static Result Close(VisualApplet applet, object[] results)
		{
			if (CloseModal(applet)) return Result.Success;
			Frames.RemoveAll(f => f.Applet == applet);
			applet.CleanUpStateSettings();
			if (applet.Parent != null && applet.Callback != null)
			{
				Later(applet.Parent, () => applet.Callback(results));
			}
			return Result.Success;
		}

		/// <summary>
		/// Runs an applet method after the current request, in a request for the applet's current
		/// page.
		/// </summary>
		internal static void Later(VisualApplet applet, Func<Result> action)
		{
			s_Queue.Enqueue(new KeyValuePair<VisualApplet, Func<Result>>(applet, action));
		}

		private static Result Run(Frame frame, Func<Result> action)
		{
			Result result = null;
			Request(frame, () => result = action());
			return result;
		}

		private static void Settle()
		{
			for (int i = 0; i < 50; i++)
			{
				if (s_Queue.Count > 0)
				{
					KeyValuePair<VisualApplet, Func<Result>> next = s_Queue.Dequeue();
					Frame frame = TopOf(next.Key);
					Result result = frame != null ? Run(frame, next.Value) : Guard(next.Value);
					if (result != null && result.HasFailed) Recorded.Add("result: " + result);
					continue;
				}
				Frame top = Top;
				if (top == null || top.Loaded) break;
				Request(top, null);
			}
		}

		/// <summary>
		/// Calls the public method of that name that takes the arguments: one with as many
		/// parameters first, of those one whose types take them as they are; values are converted.
		/// </summary>
		internal static object Invoke(object target, string method, object[] args)
		{
			MethodInfo info = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.Name == method)
				.OrderBy(m => m.GetParameters().Length == args.Length ? 0 : 1)
				.ThenBy(m => m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok) ? 0 : 1)
				.FirstOrDefault(m => m.GetParameters().Length == args.Length || IsParams(m));
			if (info == null) throw new MissingMethodException(target.GetType().Name, method);
			object[] actual = IsParams(info) && !(args.Length == 1 && args[0] is object[]) ? new object[] { args }
				: args.Zip(info.GetParameters(), (a, p) => a == null || p.ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, p.ParameterType)).ToArray();
			object result = Unwrap(() => info.Invoke(target, actual));
			return result as Result ?? Result.Success;
		}

		private static bool IsParams(MethodInfo method)
		{
			ParameterInfo[] parameters = method.GetParameters();
			return parameters.Length == 1 && parameters[0].IsDefined(typeof(ParamArrayAttribute), false);
		}

		private static object Unwrap(Func<object> call)
		{
			try
			{
				return call();
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Runs an action; an exception that escapes it is shown in an error box.
		/// </summary>
		internal static Result Guard(Func<Result> action)
		{
			try
			{
				return action();
			}
			catch (Exception e)
			{
				Recorded.Add("error: " + e.Message);
				return new Result(1000, ResultSeverity.Error, e.Message);
			}
		}

		#endregion

		#region Requests and binding

		/// <summary>
		/// Requests a view's page; the action runs in it, as a postback's event does.
		/// </summary>
		private static void Request(Frame frame, Action action)
		{
			int query = frame.Url.IndexOf('?');
			string page = (query < 0 ? frame.Url : frame.Url.Substring(0, query)).TrimStart('/');
			StringWriter writer = new StringWriter();
			Frame outer = Current;
			Func<Result> outerAction = s_Action;
			Current = frame;
			frame.Rendered = false;
			s_Action = action == null ? null : (Func<Result>)(() => { action(); return Result.Success; });
			try
			{
				HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query < 0 ? "" : frame.Url.Substring(query + 1), writer));
			}
			finally
			{
				Current = outer;
				s_Action = outerAction;
			}
			frame.Html = writer.ToString();
			if (!frame.Rendered)
			{
				frame.Loaded = true;
				Recorded.Add("error: the page " + page + " could not be shown: " + ErrorMessage(frame.Html));
			}
		}

		private static string ErrorMessage(string html)
		{
			const string MESSAGE = "<h2 class=\"exceptionMessage\">";
			int start = html.IndexOf(MESSAGE);
			return start < 0 ? html.Split('\n')[0] : HttpUtility.HtmlDecode(html.Substring(start + MESSAGE.Length, Math.Max(0, html.IndexOf("</h2>", start) - start - MESSAGE.Length)));
		}

		/// <summary>
		/// Called when a framework page loads: binds the page to its applet, runs InitialLoad on
		/// the page's first load and the pending action, and binds back. An edit box with no value
		/// posts none until the page is first posted back; then an empty one holds "".
		/// </summary>
		internal static void PageLoaded(Controls.Page page)
		{
			Frame frame = Current;
			if (frame == null) return;
			VisualApplet applet = frame.Applet;
			applet.VContext.Page = page;
			applet.VContext.ControlValues = frame.Values;
			frame.Controls.Clear();
			foreach (KeyValuePair<string, string> content in frame.Contents.ToList())
			{
				System.Web.UI.Control container = Find(page, content.Key);
				if (container != null && container.Controls.Count == 0) container.Controls.Add(page.LoadControl(content.Value));
			}
			Walk(frame, page);
			if (!frame.Loaded)
			{
				frame.Loaded = true;
				Guard(() => applet.InitialLoad());
				Walk(frame, page);
				BindOut(frame, true);
			}
			if (s_Action != null)
			{
				foreach (string key in frame.Controls.Where(c => c.Value is Controls.EditBox || c.Value is Controls.HTMLComments).Select(c => c.Key).Where(k => frame.Values[k] == null).ToList())
				{
					frame.Values[key] = "";
				}
				BindIn(frame);
				Guard(s_Action);
				s_Action = null;
				Walk(frame, page);
				BindOut(frame, frame.Reload);
				frame.Reload = false;
			}
		}

		/// <summary>
		/// Called when a framework page has rendered: keeps its controls' enabled and visible states
		/// and drop-down items for the view's next request, as a page's view state does.
		/// </summary>
		internal static void PageRendered()
		{
			Frame frame = Current;
			if (frame == null) return;
			frame.Rendered = true;
			foreach (KeyValuePair<string, System.Web.UI.Control> control in frame.Controls)
			{
				System.Web.UI.WebControls.WebControl web = control.Value as System.Web.UI.WebControls.WebControl;
				Controls.DropDownBox dropDown = control.Value as Controls.DropDownBox;
				frame.States[control.Key] = new object[] { web == null || web.Enabled, control.Value.Visible, dropDown == null ? null : dropDown.ItemsState };
			}
		}

		internal static System.Web.UI.Control Find(System.Web.UI.Control root, string id)
		{
			if (root.ID == id) return root;
			foreach (System.Web.UI.Control child in root.Controls)
			{
				System.Web.UI.Control found = Find(child, id);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// The key of a control's value: its id; a lookup's edit boxes in the search page are
		/// SearchEdit_id.
		/// </summary>
		internal static string KeyOf(System.Web.UI.Control control)
		{
			for (System.Web.UI.Control parent = control.Parent; parent != null; parent = parent.Parent)
			{
				if (parent.ID == Welririx.Search.SearchApplet.LOOKUP && control is Controls.EditBox) return "SearchEdit_" + control.ID;
			}
			return control.ID;
		}

		/// <summary>
		/// The key of the view's control or value that is the id or ends with it.
		/// </summary>
		internal static string Key(Frame frame, string id)
		{
			IEnumerable<string> keys = frame == null ? new string[0] : frame.Values.Keys.Cast<string>().Concat(frame.Controls.Keys);
			return keys.FirstOrDefault(k => k == id) ?? keys.FirstOrDefault(k => k.EndsWith(id)) ?? id;
		}

		/// <summary>
		/// Registers the page's framework controls with the view; a control seen for the first
		/// time gets its bound property's value, or its markup's.
		/// </summary>
		private static void Walk(Frame frame, System.Web.UI.Control root)
		{
			foreach (System.Web.UI.Control control in root.Controls)
			{
				IFrameworkControl framework = control as IFrameworkControl;
				if (framework != null && control.ID != null)
				{
					string key = KeyOf(control);
					bool seen = frame.Controls.ContainsKey(key);
					frame.Controls[key] = control;
					object[] state;
					if (!seen && frame.States.TryGetValue(key, out state))
					{
						if (control is System.Web.UI.WebControls.WebControl) ((System.Web.UI.WebControls.WebControl)control).Enabled = (bool)state[0];
						control.Visible = (bool)state[1];
						if (state[2] != null) ((Controls.DropDownBox)control).ItemsState = (object[])state[2];
					}
					if (framework.HasValue && !frame.Values.ContainsKey(key))
					{
						Controls.Grid grid = control as Controls.Grid;
						object value = framework.Bind != null && grid == null ? Bound(frame.Applet, framework.Bind) ?? framework.MarkupValue : framework.MarkupValue;
						if (value != null || !(control is Controls.EditBox || control is Controls.HTMLComments)) frame.Values[key] = value;
						if (grid != null && grid.Bind != null) FillGrid(frame, grid, (GridState)frame.Values[key]);
					}
				}
				Walk(frame, control);
			}
		}

		private static void BindIn(Frame frame)
		{
			foreach (KeyValuePair<string, System.Web.UI.Control> control in frame.Controls)
			{
				IFrameworkControl framework = (IFrameworkControl)control.Value;
				if (framework.Bind != null && framework.IsInput)
				{
					SetBound(frame.Applet, framework.Bind, frame.Values[control.Key]);
				}
			}
		}

		private static void BindOut(Frame frame, bool grids)
		{
			foreach (KeyValuePair<string, System.Web.UI.Control> control in frame.Controls)
			{
				IFrameworkControl framework = (IFrameworkControl)control.Value;
				if (framework.Bind == null) continue;
				Controls.Grid grid = control.Value as Controls.Grid;
				if (grid == null)
				{
					object value = Bound(frame.Applet, framework.Bind);
					if (value != null) frame.Values[control.Key] = value;
				}
				else if (grids)
				{
					FillGrid(frame, grid, (GridState)frame.Values[control.Key]);
				}
			}
		}

		/// <summary>
		/// Shows a bound grid's collection; the grid takes it anew on each refresh.
		/// </summary>
		private static void FillGrid(Frame frame, Controls.Grid grid, GridState state)
		{
			VisualApplet applet = frame.Applet;
			string bind = grid.Bind;
			state.Fill(grid, () => Bound(applet, bind) as IEnumerable);
		}

		/// <summary>
		/// Sets a control's value; a bound control's property takes it too.
		/// </summary>
		internal static void SetValue(VisualApplet applet, string key, object value)
		{
			applet.VContext.ControlValues[key] = value;
			Frame frame = Frames.LastOrDefault(f => f.Applet == applet && f.Values == applet.VContext.ControlValues);
			System.Web.UI.Control control;
			if (frame != null && frame.Controls.TryGetValue(key, out control) && ((IFrameworkControl)control).Bind != null && ((IFrameworkControl)control).IsInput)
			{
				SetBound(applet, ((IFrameworkControl)control).Bind, value);
			}
		}

		internal static PropertyInfo Property(Type type, string name)
		{
			return type.GetProperty(name) ?? type.GetInterfaces().Select(i => i.GetProperty(name)).FirstOrDefault(p => p != null);
		}

		/// <summary>
		/// The value a bind path names: a component of the applet's list, then its properties.
		/// </summary>
		internal static object Bound(object root, string path)
		{
			string[] steps = path.Split('.');
			object value = root is VisualApplet ? ((VisualApplet)root).CompList.GetByID(steps[0]) : root;
			for (int i = root is VisualApplet ? 1 : 0; i < steps.Length && value != null; i++)
			{
				PropertyInfo property = Property(value.GetType(), steps[i]);
				if (property == null)
				{
					Core.Business.Component component = value as Core.Business.Component;
					return component == null || i < steps.Length - 1 ? null : component[steps[i]];
				}
				value = property.GetValue(value, null);
			}
			return value;
		}

		/// <summary>
		/// Sets the property a bind path names, converting the value to its type.
		/// </summary>
		internal static void SetBound(object root, string path, object value)
		{
			int dot = path.LastIndexOf('.');
			object owner = dot < 0 ? root : Bound(root, path.Substring(0, dot));
			PropertyInfo property = owner == null ? null : Property(owner.GetType(), path.Substring(dot + 1));
			if (property == null || !property.CanWrite) return;
			try
			{
				Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
				string text = value as string;
				object converted = value == null || type.IsInstanceOfType(value) ? value
					: text != null && text.Trim().Length == 0 ? (type.IsValueType ? Activator.CreateInstance(type) : null)
					: Convert.ChangeType(value, type);
				property.SetValue(owner, converted, null);
			}
			catch (FormatException)
			{
			}
		}

		#endregion
	}
}
