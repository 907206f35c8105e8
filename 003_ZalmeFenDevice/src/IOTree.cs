/*
 * Resolves a hierarchy of string keys to values held in a dictionary, by name, by child position
 * one or two levels down, or by walking nodes. Positional lookups and walks default or skip nodes
 * whose key is null or missing.
 */
using System.Linq;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
namespace ZalmeFen.Device
{
	public class IOTree<T>: IEnumerable<T>, IEnumerable, IEnumerable<IEnumerable<T>> {
		public
		IOTree(IHierarchical<string> strTree, Dictionary<string, T> cmdDict_)
			{ ioStrTree = strTree; cmdDict = cmdDict_; }

		/// <summary>
		/// Unlike the positional indexers, a missing name throws KeyNotFoundException.
		/// </summary>
		public T this[string name]   { get { return cmdDict[name]; } }

		public T
		this[int i1   ]   { get { 
			T ret;
			// An index past the last child makes ElementAtOrDefault return null, so the result is
			// default(T).
			return	(ioStrTree.Height > 1)
				&&	(ioStrTree.Children.ElementAtOrDefault(i1)?.Current) is {} str
				&&	cmdDict.TryGetValue(str, out ret)
				?	ret
				:	default(T);
		} }

		public T
		this[int i1,int i2]   { get { 
			T ret;
			return	(ioStrTree.Height > 2)
				&&	(ioStrTree.Children.ElementAtOrDefault(i1)?
							.Children?.ElementAtOrDefault(i2)?.Current) is {} str
				&&	cmdDict.TryGetValue(str, out ret)
				?	ret
				:	default(T);
		} }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public IEnumerator<T> GetEnumerator() { 
			return EnumTree(ioStrTree).GetEnumerator (); }

		public
		IEnumerable<T>
		EnumTree(IHierarchical<string> tree)
		{ 
			foreach (IHierarchical<string> node in tree.Descendants)
			{ 
				T result;
				if (node.Current != null && cmdDict.TryGetValue (node.Current, out result))
					yield return result;
			}
		}

		Dictionary<string, T>	cmdDict;
		IHierarchical<string>	ioStrTree;

		IEnumerator<IEnumerable<T>>	
		IEnumerable<IEnumerable<T>>.GetEnumerator() {
			// Each child may yield two sequences: its own value alone, then the mapped values of
			// its descendants.
			foreach (IHierarchical<string> node in ioStrTree.Children) {
				T v = default(T);
				if (node.Current != null && cmdDict.TryGetValue (node.Current, out v))
					yield return Enumerable.Repeat(v, 1);
				yield return	EnumTree (node); 
			}
		}
	}
}
