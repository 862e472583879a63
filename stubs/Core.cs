// Stand-in for the application framework's core (Welririx.Core): results, the server
// application (component factory, module path, local strings) and value conversions.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Welririx.Core
{
	public enum ResultSeverity { Warning = 1, Error = 2 }

	/// <summary>
	/// Outcome of a framework call: a success (code 0), "no data found" (a success, code 100),
	/// a warning or an error.
	/// </summary>
	public class Result
	{
		private const int NO_DATA_FOUND = 100;

		private readonly int m_Code;
		private readonly ResultSeverity m_Severity;
		private readonly string m_Description;

		public Result(int code, ResultSeverity severity, string description)
			: this(code, severity, description, null)
		{
		}

		public Result(int code, ResultSeverity severity, string description, Exception inner)
		{
			m_Code = code;
			m_Severity = severity;
			m_Description = inner == null ? description : description + ": " + inner.Message;
		}

		public static Result Success
		{
			get { return new Result(0, 0, ""); }
		}

		public static Result NoDataFound
		{
			get { return new Result(NO_DATA_FOUND, 0, "No data found"); }
		}

		public int Code { get { return m_Code; } }
		public string Description { get { return m_Description; } }
		public bool HasFailed { get { return m_Severity == ResultSeverity.Error; } }
		public bool IsSuccess { get { return !HasFailed; } }
		public bool IsNoDataFound { get { return IsSuccess && m_Code == NO_DATA_FOUND; } }

		private int Rank
		{
			get { return (int)m_Severity * 2 + (m_Code == 0 ? 0 : 1); }
		}

		/// <summary>
		/// The worse of the two results wins; of two alike, the first.
		/// </summary>
		public static Result operator +(Result left, Result right)
		{
			if (left == null) return right;
			if (right == null) return left;
			return right.Rank > left.Rank ? right : left;
		}

		public static bool operator ==(Result left, Result right)
		{
			if (ReferenceEquals(left, right)) return true;
			if (ReferenceEquals(left, null) || ReferenceEquals(right, null)) return false;
			return left.m_Code == right.m_Code && left.m_Severity == right.m_Severity;
		}

		public static bool operator !=(Result left, Result right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			return this == obj as Result;
		}

		public override int GetHashCode()
		{
			return m_Code * 4 + (int)m_Severity;
		}

		public override string ToString()
		{
			return IsSuccess && m_Code == 0 ? "Success" : m_Severity + " " + m_Code + ": " + m_Description;
		}
	}

	/// <summary>
	/// An exception that carries a failed Result.
	/// </summary>
	public class ResultException : Exception
	{
		private readonly Result m_Result;

		public ResultException(Result result)
			: base(result.Description)
		{
			m_Result = result;
		}

		public Result Result { get { return m_Result; } }
	}

	/// <summary>
	/// The application: where the module is installed, the component factory and the strings.
	/// </summary>
	public static class ServerApplication
	{
		private static readonly LocalStrings m_Strings = new LocalStrings();

		/// <summary>
		/// The folder of the built module (the framework's own assembly sits beside it).
		/// </summary>
		public static string Path
		{
			get { return System.IO.Path.GetDirectoryName(new Uri(typeof(ServerApplication).Assembly.CodeBase).LocalPath); }
		}

		public static LocalStrings Strings
		{
			get { return m_Strings; }
		}

		/// <summary>
		/// Creates a business component by its class name, for the given user.
		/// </summary>
		public static object NewComponent(string className, object parent, User user)
		{
			Type type = FindType(className);
			if (type == null)
			{
				throw new ResultException(new Result(1001, ResultSeverity.Error, "Unknown component " + className));
			}
			return Activator.CreateInstance(type);
		}

		/// <summary>
		/// A class of the application's assemblies (those beside the module too) by full name.
		/// </summary>
		internal static Type FindType(string className)
		{
			foreach (string file in Directory.GetFiles(Path, "Welririx.*.dll"))
			{
				AssemblyName name = AssemblyName.GetAssemblyName(file);
				if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == name.Name)) Assembly.Load(name);
			}
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);
		}

		public static Welririx.Core.Data.SchemaLoader GetSchemaLoader(object provider)
		{
			return new Welririx.Core.Data.SchemaLoader();
		}
	}

	/// <summary>
	/// The applets' own strings: the resource LocalStrings beside the applet's class.
	/// </summary>
	public class LocalStrings
	{
		public Result LoadLocalString(ref string text, object applet, string key)
		{
			string value = Find(applet, key);
			if (value == null)
			{
				return new Result(1002, ResultSeverity.Error, "No local string " + key);
			}
			text = value;
			return Result.Success;
		}

		public string LoadLocalString(string key, object applet)
		{
			return Find(applet, key) ?? key;
		}

		private static string Find(object applet, string key)
		{
			Type type = applet.GetType();
			return new ResourceManager(type.Namespace + ".LocalStrings", type.Assembly).GetString(key);
		}
	}

	/// <summary>
	/// The signed-in user. The licence service behind it is not here, so it refuses every licence.
	/// </summary>
	public class User
	{
		private readonly Employee m_Employee;

		public User(string employeeId)
		{
			m_Employee = new Employee(employeeId);
		}

		public Employee Employee { get { return m_Employee; } }

		public bool HasLicense(string product)
		{
			return false;
		}

		public bool HasPurchasedServerLicense(string product)
		{
			return false;
		}

		/// <summary>
		/// The database the user works in.
		/// </summary>
		public object GetProvider()
		{
			return Welririx.Core.Data.Database.Path;
		}
	}

	public class Employee
	{
		private readonly string m_EmployeeID;

		public Employee(string employeeId)
		{
			m_EmployeeID = employeeId;
		}

		public string EmployeeID { get { return m_EmployeeID; } }

		public override string ToString()
		{
			return m_EmployeeID;
		}
	}

	public static class Converter
	{
		/// <summary>
		/// A number or numeric text as an int; null, DBNull and other text are 0.
		/// </summary>
		public static int CastToInt(this object value)
		{
			if (value == null || value is DBNull) return 0;
			int number;
			string text = value as string;
			if (text != null) return int.TryParse(text.Trim(), out number) ? number : 0;
			return Convert.ToInt32(value);
		}
	}

	public static class StringExtensions
	{
		public static bool IsNullOrWhitespace(string value)
		{
			return value == null || value.Trim().Length == 0;
		}
	}
}
