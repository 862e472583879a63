// Stand-in for the framework's business-component base (Welririx.Core.Business): a collection
// of business components.
using System;
using System.Collections;

namespace Welririx.Core.Business
{
	public class ComponentCollection : IEnumerable
	{
		protected readonly ArrayList m_Items = new ArrayList();

		/// <summary>
		/// When set, the children are saved under their parent's key.
		/// </summary>
		public bool UseParentLineage { get; set; }

		public int Count
		{
			get { return m_Items.Count; }
		}

		public object this[int index]
		{
			get { return m_Items[index]; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		public void RemoveAt(int index)
		{
			m_Items.RemoveAt(index);
		}

		public Result Remove(object component)
		{
			if (!m_Items.Contains(component))
			{
				return Result.NoDataFound;
			}
			m_Items.Remove(component);
			return Result.Success;
		}

		public void BeginTransaction(string name)
		{
			throw new NotImplementedException();
		}

		public void CommitTransaction(string name)
		{
			throw new NotImplementedException();
		}

		public void RollBackTransaction(string name)
		{
			throw new NotImplementedException();
		}
	}
}
